namespace HealthyPlusCore.Helpers;

/// <summary>
/// The configuration section "JWT": how manager tokens are signed and how long they live.
/// </summary>
public class JwtSettings
{
    public string Key { get; set; } = string.Empty;
    public string Issuer { get; set; } = string.Empty;
    public string Audience { get; set; } = string.Empty;
    public double DurationInMinutes { get; set; }
    public double RefreshTokenDurationInDays { get; set; }
}
