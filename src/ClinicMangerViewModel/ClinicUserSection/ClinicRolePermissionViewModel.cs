/*
 * Links one clinic role to one PartTypePermissionTypeId, as ClinicRolePermission does.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicRolePermissionViewModel
{
    public int ClinicRolePermissionId { get; set; }
    public int ClinicRoleId { get; set; }
    public int PartTypePermissionTypeId { get; set; }
}
