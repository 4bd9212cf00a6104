/*
 * Links one clinic user, by string id, to one PartTypePermissionTypeId.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserPermissionViewModel
{
    public int ClinicUserPermissionId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int PartTypePermissionTypeId { get; set; }
}
