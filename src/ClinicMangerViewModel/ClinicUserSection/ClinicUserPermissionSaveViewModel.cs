/*
 * User permission rows to save and ids to delete; both lists are nullable.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserPermissionSaveViewModel
{
    public List<ClinicUserPermissionViewModel>? ClinicUserPermissions { get; set; }
    public List<int>? ClinicUserPermissions_Deleted { get; set; }
}
