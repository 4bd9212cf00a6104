/*
 * Signs managers in and hands out tokens. A request either redeems a refresh token or gives a user
 * name and password, and both paths end in the Manger overload, which signs a JWT and stores a
 * fresh refresh token. All database work goes through IMangerService, while JwtSettings supplies
 * the issuer, audience, signing key and both lifetimes. A refresh token works only once, because
 * it is removed before the new pair is issued.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using ClinicMangerViewModel.MangerSection;
using HealthyPlusCore.Helpers;
using HealthyPlusCore.Models.Security;
using HealthyPlusModel.MangerSection;
using Microsoft.Extensions.Options;
using Microsoft.IdentityModel.Tokens;

namespace ClinicMangerService.MangerSection
{
    public class AuthenticateService : IAuthenticateService
    {
        private readonly IMangerService _mangerService;
        /// <summary>
        /// The settings are read once from IOptions at construction and kept for the life of this
        /// instance.
        /// </summary>
        private readonly JwtSettings _jwt;

        public AuthenticateService(IMangerService mangerService, IOptions<JwtSettings> jwt)
        {
            _mangerService = mangerService;
            _jwt = jwt.Value;
        }

        /// <summary>
        /// Signs in with a refresh token when the request carries one, which is then used up;
        /// otherwise with the user name and password.
        /// </summary>
        public async Task<IsAuthenticatedModel> IsAuthenticated(TokenRequest request)
        {
            // A non-empty RefreshToken takes precedence, and any user name and password in the
            // same request are then ignored.
            if (!string.IsNullOrEmpty(request.RefreshToken))
            {
                var refresh = await _mangerService.GetRefreshToken(request.RefreshToken);
                // Rejects a missing or expired token, and also one whose manager has since been
                // deleted or deactivated. This relies on GetRefreshToken including Manger, since
                // refresh.Manger is read here.
                if (refresh == null || refresh.ExpiryDate <= DateTime.UtcNow || refresh.Manger.IsDeleted || !refresh.Manger.IsActive)
                {
                    return new IsAuthenticatedModel { Message = "The refresh token is unknown or expired" };
                }
                // Removed before the new pair is issued, so the same token cannot be redeemed
                // twice.
                await _mangerService.RemoveRefreshToken(refresh.Token);
                return await IsAuthenticated(refresh.Manger);
            }

            // A null user name or password is turned into an empty string, so IsValidUser never
            // receives null.
            var valid = await _mangerService.IsValidUser(request.UserName ?? string.Empty, request.Password ?? string.Empty);
            if (!valid.IsValid || valid.Manger == null)
            {
                // The same message is returned whether the user name or the password was wrong.
                return new IsAuthenticatedModel { Message = "Wrong user name or password" };
            }
            return await IsAuthenticated(valid.Manger);
        }

        /// <summary>
        /// Issues a signed JWT naming the manager, and saves a new refresh token for it.
        /// </summary>
        public async Task<IsAuthenticatedModel> IsAuthenticated(Manger user)
        {
            // Example: DurationInMinutes 60 at 10:00 UTC gives 11:00 UTC. That value is used both
            // for the token's expiry and for ExpiresOn.
            var expires = DateTime.UtcNow.AddMinutes(_jwt.DurationInMinutes);
            // Claims: sub is the manager Id, unique_name is the user name, and jti is a fresh GUID
            // so every token differs. The token is signed with HMAC-SHA256 over the UTF-8 bytes of
            // the configured key.
            var token = new JwtSecurityToken(
                _jwt.Issuer,
                _jwt.Audience,
                [new Claim(JwtRegisteredClaimNames.Sub, user.Id), new Claim(JwtRegisteredClaimNames.UniqueName, user.UserName), new Claim(JwtRegisteredClaimNames.Jti, Guid.NewGuid().ToString())],
                expires: expires,
                signingCredentials: new SigningCredentials(new SymmetricSecurityKey(Encoding.UTF8.GetBytes(_jwt.Key)), SecurityAlgorithms.HmacSha256));
            // 64 random bytes give an 88-character Base64 token. Example:
            // RefreshTokenDurationInDays 7 makes it expire seven days from now.
            var refresh = new MangerRefreshToken
            {
                Token = Convert.ToBase64String(RandomNumberGenerator.GetBytes(64)),
                MangerId = user.Id,
                ExpiryDate = DateTime.UtcNow.AddDays(_jwt.RefreshTokenDurationInDays)
            };
            // SaveRefreshToken returns -1 on failure. In that case the JWT is dropped rather than
            // returned with a refresh token that was never stored.
            if (await _mangerService.SaveRefreshToken(refresh) < 0)
            {
                return new IsAuthenticatedModel { Message = "The sign-in could not be saved" };
            }
            // Returns the serialized JWT, its expiry time and the new refresh token value.
            return new IsAuthenticatedModel
            {
                IsAuthenticated = true,
                Token = new JwtSecurityTokenHandler().WriteToken(token),
                ExpiresOn = expires,
                RefreshToken = refresh.Token
            };
        }
    }
}
