/*
 * Pairs a clinic user id with a clinic module id. It has no deletion fields.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserClinicModule
{
    public int ClinicUserClinicModuleId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicModuleId { get; set; }
}
