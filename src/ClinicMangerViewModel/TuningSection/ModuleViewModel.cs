/*
 * A module's id and name; ParentId is nullable, so a module need not have a parent.
 */
namespace ClinicMangerViewModel.TuningSection;

public class ModuleViewModel
{
    public int ModuleId { get; set; }
    public int? ParentId { get; set; }
    public string Name { get; set; } = string.Empty;
}
