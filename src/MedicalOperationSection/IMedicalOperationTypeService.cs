using HealthyPlusCore.Models.MedicalOperationSection;
using HealthyPlusModel.MedicalOperationSection;

namespace ClinicMangerService.MedicalOperationSection
{
    public interface IMedicalOperationTypeService : IBaseBusinessService<MedicalOperationType, MedicalOperationTypeViewModel>
    {
    }
}
