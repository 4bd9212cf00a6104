/*
 * Backs AuthenticateService with manager lookups. It checks a user name and password, and stores,
 * finds and removes refresh tokens. SaveRefreshToken and RemoveRefreshToken return the number of
 * rows written, or -1 after logging an exception. IsValidUser and GetRefreshToken let exceptions
 * pass to the caller.
 */
using AutoMapper;
using Chronicle.Services;
using HealthyPlusCore.Helpers;
using HealthyPlusCore.Models.Security;
using HealthyPlusModel;
using HealthyPlusModel.MangerSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.MangerSection
{
    public class MangerService : BaseService, IMangerService
    {
        public MangerService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService) { }

        /// <summary>
        /// User names are stored lowercased, so the lookup lowercases too. A deleted or inactive
        /// manager, or one with no password, is never valid.
        /// </summary>
        public async Task<IsValidUserModel> IsValidUser(string username, string password)
        {
            // Example: input 'Admin' becomes 'admin', matching what Insert stores. Only active,
            // undeleted managers are considered.
            var user = await db.Mangers.FirstOrDefaultAsync(s => s.UserName == username.ToLower() && !s.IsDeleted && s.IsActive);
            // A missing user, an empty hash and a wrong password all give the same result: IsValid
            // false with no Manger.
            if (user == null || string.IsNullOrEmpty(user.PasswordHash) || !IdentityHelper.VerifyPassword(user.PasswordHash, password))
            {
                return new IsValidUserModel { IsValid = false };
            }
            return new IsValidUserModel { IsValid = true, Manger = user };
        }

        public async Task<int> SaveRefreshToken(MangerRefreshToken refresh)
        {
            try
            {
                await db.MangerRefreshTokens.AddAsync(refresh);
                // Returns the count of saved rows, which is 1 for one new token.
                return await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                await LogError(ex, refresh.MangerId);
                // A result of -1 makes AuthenticateService refuse the sign-in.
                return -1;
            }
        }

        /// <summary>
        /// The token comes with its manager.
        /// </summary>
        public async Task<MangerRefreshToken?> GetRefreshToken(string token)
        {
            // Include loads the Manger, whose IsDeleted and IsActive AuthenticateService reads.
            // Expired tokens are returned too, since the caller checks ExpiryDate.
            return await db.MangerRefreshTokens.Include(s => s.Manger).FirstOrDefaultAsync(s => s.Token == token);
        }

        public async Task<int> RemoveRefreshToken(string token)
        {
            try
            {
                // Removes every row with this token value. When none match, SaveChangesAsync
                // returns 0.
                db.MangerRefreshTokens.RemoveRange(await db.MangerRefreshTokens.Where(s => s.Token == token).ToListAsync());
                return await db.SaveChangesAsync();
            }
            catch (Exception ex)
            {
                // Logged without context.
                await LogError(ex);
                return -1;
            }
        }
    }
}
