/*
 * A role id and the complete ClinicModule id list that Save makes the role match.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicRoleModuleViewModel
{
    public int ClinicRoleId { get; set; }
    public List<int> ClinicModules { get; set; } = new();
}
