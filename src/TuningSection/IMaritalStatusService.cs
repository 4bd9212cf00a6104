using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService.TuningSection
{
    public interface IMaritalStatusService : IBaseBusinessService<MaritalStatus, MaritalStatusViewModel>
    {
    }
}
