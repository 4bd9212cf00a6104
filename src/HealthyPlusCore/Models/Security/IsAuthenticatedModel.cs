/*
 * A sign-in result: a success flag, plus a message, token, expiry time and refresh token that may
 * each be null.
 */
namespace HealthyPlusCore.Models.Security;

public class IsAuthenticatedModel
{
    public bool IsAuthenticated { get; set; }
    public string? Message { get; set; }
    public string? Token { get; set; }
    public DateTime? ExpiresOn { get; set; }
    public string? RefreshToken { get; set; }
}
