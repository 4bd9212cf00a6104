using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService.TuningSection
{
    public interface IModuleService : IBaseBusinessService<Module, ModuleViewModel>
    {
    }
}
