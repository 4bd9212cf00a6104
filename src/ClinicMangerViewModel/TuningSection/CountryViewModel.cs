/*
 * A country's id and name.
 */
namespace ClinicMangerViewModel.TuningSection;

public class CountryViewModel
{
    public int CountryId { get; set; }
    public string Name { get; set; } = string.Empty;
}
