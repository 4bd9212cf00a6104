/*
 * A clinic role's id, clinic, name and active flag: ClinicRole without its audit fields.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicRoleViewModel
{
    public int ClinicRoleId { get; set; }
    public int ClinicId { get; set; }
    public string NameAr { get; set; } = string.Empty;
    public bool IsActive { get; set; }
}
