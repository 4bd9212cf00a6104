/*
 * A town's id and name, tied to a state by StateId.
 */
namespace ClinicMangerViewModel.TuningSection;

public class TownViewModel
{
    public int TownId { get; set; }
    public int StateId { get; set; }
    public string Name { get; set; } = string.Empty;
}
