/*
 * A state's id and name, tied to a country by CountryId.
 */
namespace ClinicMangerViewModel.TuningSection;

public class StateViewModel
{
    public int StateId { get; set; }
    public int CountryId { get; set; }
    public string Name { get; set; } = string.Empty;
}
