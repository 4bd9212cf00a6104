/*
 * Generic CRUD for UserInterfaceKey plus deactivation by id, which is separate from the inherited
 * Delete and also returns bool.
 */
using AutoMapper;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.TuningSection
{
    public interface IUserInterfaceKeyService : IBaseBusinessService<UserInterfaceKey, UserInterfaceKeyViewModel>
    {
        Task<bool> Deactivate(int id, string managerId);

    }
}
