using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusCore.Helper;
using HealthyPlusCore.Repository.Interface;
using HealthyPlusCore.Service.SPService;
using HealthyPlusModel.ClinicSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;
using static HealthyPlusCore.Helper.WelmelioConstant;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicModuleService : IBaseService
    {
        /// <summary>
        /// Returns SP_GetMangerModule rows, not view models. Save returns an int rather than the
        /// saved model.
        /// </summary>
        Task<List<SP_GetMangerModule>> GetClinicModule(int clinicId);
        Task<int> Save(ClinicModuleViewModel model, string managerId);
    }
}
