/*
 * Permission rows to save and ids to delete; both lists are nullable.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicRolePermissionSaveViewModel
{
    public List<ClinicRolePermissionViewModel>? ClinicRolePermissions { get; set; }
    public List<int>? ClinicRolePermissions_Deleted { get; set; }
}
