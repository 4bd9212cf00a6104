/*
 * A per-user config record within one clinic, keyed by Code and TypeId. The record id and the Json
 * value may both be null.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserConfigViewModel
{
    public int? ClinicUserConfigId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicId { get; set; }
    public int Code { get; set; }
    public int TypeId { get; set; }
    public string? Json { get; set; }
}
