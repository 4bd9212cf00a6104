/*
 * Reads and saves permissions for one clinic user. It parallels the role permission contract but
 * is keyed by the string user id, and saving returns an int.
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
    public interface IClinicUserPermissionService : IBaseService
    {
        Task<List<ClinicUserPermissionViewModel>> GetClinicUserPermission(string clincUserId, string managerId);
        Task<int> Save(ClinicUserPermissionSaveViewModel model, string managerId);
    }


}
