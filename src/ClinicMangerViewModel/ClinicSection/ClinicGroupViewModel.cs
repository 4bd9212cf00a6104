/*
 * A clinic group's id and name: ClinicGroup without its audit fields.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicGroupViewModel
{
    public int ClinicGroupId { get; set; }
    public string Name { get; set; } = string.Empty;
}
