/*
 * Reads module rows for one role within one clinic and saves a role's module selection. The rows
 * use SP_GetUserModule, the same type as the per-user module contract.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicRoleModuleService : IBaseService
    {
        Task<List<SP_GetUserModule>> GetClinicRoleModule(int clinicId, int clinicRoleId);
        Task<int> Save(ClinicRoleModuleViewModel model, string managerId);
    }
}
