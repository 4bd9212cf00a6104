/*
 * Clinic group service: IBaseBusinessService over ClinicGroup and ClinicGroupViewModel.
 */
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicGroupService : IBaseBusinessService<ClinicGroup, ClinicGroupViewModel>
    {
    }
}
