/*
 * Reads the module rows of one clinic user within a clinic and saves a user's module selection.
 * The rows share SP_GetUserModule with the role contract.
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
    public interface IClinicUserModuleService : IBaseService
    {
        Task<List<SP_GetUserModule>> GetClinicUserModule(int clinicId, string clincUserId);
        Task<int> Save(ClinicUserModuleViewModel model, string managerId);
    }
}
