/*
 * Reads and saves a clinic's configuration entries. The contract extends only IBaseService, so it
 * has NextCode but none of the generic CRUD members.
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
    public interface IClinicConfigService : IBaseService
    {
        Task<List<ClinicConfigViewModel>> GetClinicConfig(int clinicId); 
        Task<List<ClinicConfigViewModel>> Save(List<ClinicConfigViewModel> list, int clinicId, string mangerId);
    }
}
