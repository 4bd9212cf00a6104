/*
 * Each row holds one MedicalSpecialityEnum value for a clinic user, so several specialities mean
 * several rows.
 */
using HealthyPlusCore.Enums.Table;

namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserMedicalSpeciality
{
    public int ClinicUserMedicalSpecialityId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public MedicalSpecialityEnum MedicalSpeciality { get; set; }
    public ClinicUser ClinicUser { get; set; } = null!;
}
