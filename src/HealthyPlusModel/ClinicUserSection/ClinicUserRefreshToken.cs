/*
 * A row keyed by its own id and tied to a clinic user id.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserRefreshToken
{
    public int ClinicUserRefreshTokenId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
}
