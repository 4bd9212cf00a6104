/*
 * Reads and saves configuration entries for one clinic user. It mirrors the clinic configuration
 * contract, but is keyed by a string user id instead of an int clinic id.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicUserConfigService : IBaseService
    {
        Task<List<ClinicUserConfigViewModel>> GetClinicUserConfig(string clinicUserId);
        Task<List<ClinicUserConfigViewModel>> Save(List<ClinicUserConfigViewModel> list, string clinicUserId, string mangerId);
    }
}
