/*
 * One link row between a clinic role and a ClinicModule.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicRoleClinicModule
{
    public int ClinicRoleClinicModuleId { get; set; }
    public int ClinicRoleId { get; set; }
    public int ClinicModuleId { get; set; }
}
