/*
 * Gives ClinicLocker the same shape as the branch and stock contracts: generic CRUD with
 * ClinicLockerViewModel, plus deactivation and lookups scoped to one clinic.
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
    public interface IClinicLockerService : IBaseBusinessService<ClinicLocker, ClinicLockerViewModel>
    {
        /// <summary>
        /// Returns plain bool, unlike the clinic contract's nullable result.
        /// </summary>
        Task<bool> Deactivate(int id, string managerId);
        Task<List<ClinicLockerViewModel>> GetByClinicId(int id); 
        Task<object> GetAllSimple(int clinicId);
    }
}
