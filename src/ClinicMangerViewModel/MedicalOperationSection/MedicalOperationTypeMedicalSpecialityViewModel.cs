/*
 * One row linking a medical speciality enum value to an operation type, held as a plain int id.
 */
using HealthyPlusCore.Enums.Table;

namespace ClinicMangerViewModel.MedicalOperationSection;

public class MedicalOperationTypeMedicalSpecialityViewModel
{
    public int MedicalOperationTypeMedicalSpecialityId { get; set; }
    public MedicalSpecialityEnum MedicalSpeciality { get; set; }
    public int MedicalOperationType { get; set; }
}
