using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.PatientSection.Lookup;

namespace ClinicMangerService.TuningSection
{
    public interface ISurnameService : IBaseBusinessService<Surname, SurnameViewModel>
    {
    }
}
