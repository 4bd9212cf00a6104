/*
 * Reads and saves permissions for one clinic role. Reading takes the role id and the manager id,
 * and saving takes a separate save view model and returns an int.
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
    public interface IClinicRolePermissionService : IBaseService
    {
        Task<List<ClinicRolePermissionViewModel>> GetClinicRolePermission(int clinicRoleId, string managerId);
        Task<int> Save(ClinicRolePermissionSaveViewModel model, string managerId);
    }
}
