/*
 * Belongs to one clinic through ClinicId, and carries a Code and an IsActive flag.
 */
namespace HealthyPlusModel.DoctorSection;

public class Doctor
{
    public int DoctorId { get; set; }
    public int ClinicId { get; set; }
    public string Name { get; set; } = string.Empty;
    public int Code { get; set; }
    public bool IsActive { get; set; }
}
