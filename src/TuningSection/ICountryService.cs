using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService.TuningSection
{
    public interface ICountryService : IBaseBusinessService<Country, CountryViewModel>
    {
    }
}
