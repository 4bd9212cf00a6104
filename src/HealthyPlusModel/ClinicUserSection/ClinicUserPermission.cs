/*
 * Grants a clinic user one permission through a PartTypePermissionType row id.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserPermission
{
    public int ClinicUserPermissionId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int PartTypePermissionTypeId { get; set; }
}
