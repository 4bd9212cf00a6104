/*
 * One link row between a clinic role and a PartTypePermissionTypeId.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicRolePermission
{
    public int ClinicRolePermissionId { get; set; }
    public int ClinicRoleId { get; set; }
    public int PartTypePermissionTypeId { get; set; }
}
