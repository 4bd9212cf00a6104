namespace HealthyPlusModel.MangerSection;

/// <summary>
/// A refresh token issued to a manager at sign-in, good until ExpiryDate.
/// </summary>
public class MangerRefreshToken
{
    public int MangerRefreshTokenId { get; set; }
    public string Token { get; set; } = string.Empty;
    public string MangerId { get; set; } = string.Empty;
    public DateTime ExpiryDate { get; set; }
    public Manger Manger { get; set; } = null!;
}
