/*
 * A township's id and name, tied to a town by TownId.
 */
namespace ClinicMangerViewModel.TuningSection;

public class TownshipViewModel
{
    public int TownshipId { get; set; }
    public int TownId { get; set; }
    public string Name { get; set; } = string.Empty;
}
