/*
 * One medical speciality with the list of operation type ids tied to it.
 */
using HealthyPlusCore.Enums.Table;

namespace ClinicMangerViewModel.MedicalOperationSection;

public class MedicalOperationTypeMedicalSpecialityPageModel
{
    public MedicalSpecialityEnum MedicalSpeciality { get; set; }
    public List<int> MedicalOperationTypeList { get; set; } = new();
}
