/*
 * One heard-about-us option's id and name.
 */
namespace ClinicMangerViewModel.TuningSection;

public class HeardAboutUsViewModel
{
    public int HeardAboutUsId { get; set; }
    public string Name { get; set; } = string.Empty;
}
