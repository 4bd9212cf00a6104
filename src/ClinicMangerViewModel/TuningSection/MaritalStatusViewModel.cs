/*
 * One marital status option's id and name.
 */
namespace ClinicMangerViewModel.TuningSection;

public class MaritalStatusViewModel
{
    public int MaritalStatusId { get; set; }
    public string Name { get; set; } = string.Empty;
}
