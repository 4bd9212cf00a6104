using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusCore.Helper;
using HealthyPlusCore.Repository.Interface;
using HealthyPlusCore.Service.SPService;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;
using static HealthyPlusCore.Helper.WelmelioConstant;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicUserPermissionService : IBaseService
    {
        /// <summary>
        /// Keyed by a string user id. Save uses a separate save view model and returns an int.
        /// </summary>
        Task<List<ClinicUserPermissionViewModel>> GetClinicUserPermission(string clincUserId, string managerId);
        Task<int> Save(ClinicUserPermissionSaveViewModel model, string managerId);
    }


}
