/*
 * A worker token's fields for a clinic, with a name and soft-delete flag and date.
 */
namespace ClinicMangerViewModel.PatientSection;

public class PatientFileWorkerTokenViewModel
{
    public int PatientFileWorkerTokenId { get; set; }
    public int ClinicId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
