/*
 * Reads a clinic's modules as SP_GetMangerModule rows and saves a module selection. Save returns
 * an int rather than a view model.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicModuleService : IBaseService
    {
        Task<List<SP_GetMangerModule>> GetClinicModule(int clinicId);
        Task<int> Save(ClinicModuleViewModel model, string managerId);
    }
}
