/*
 * Pairs a MedicalSpecialityEnum value with the int MedicalOperationType, one row per pairing.
 */
using HealthyPlusCore.Enums.Table;

namespace HealthyPlusModel.MedicalOperationSection;

public class MedicalOperationTypeMedicalSpeciality
{
    public int MedicalOperationTypeMedicalSpecialityId { get; set; }
    public MedicalSpecialityEnum MedicalSpeciality { get; set; }
    public int MedicalOperationType { get; set; }
}
