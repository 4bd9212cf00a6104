/*
 * One surname option's id and name.
 */
namespace ClinicMangerViewModel.TuningSection;

public class SurnameViewModel
{
    public int SurnameId { get; set; }
    public string Name { get; set; } = string.Empty;
}
