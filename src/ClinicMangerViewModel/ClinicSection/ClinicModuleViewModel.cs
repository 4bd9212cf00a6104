/*
 * A clinic id and the ids of its modules, given as ModuleViewModel.ModuleId values.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicModuleViewModel
{
    public int ClinicId { get; set; }
    public List<int> Modules { get; set; } = new();
}
