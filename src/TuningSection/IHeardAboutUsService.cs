using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService.TuningSection
{
    public interface IHeardAboutUsService : IBaseBusinessService<HeardAboutUs, HeardAboutUsViewModel>
    {
    }
}
