/*
 * A clinic config record whose value is a JSON string; only ClinicConfigId is nullable.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicConfigViewModel
{
    public int? ClinicConfigId { get; set; }
    public int ClinicId { get; set; }
    public int Code { get; set; }
    public int TypeId { get; set; }
    public string Json { get; set; } = string.Empty;
}
