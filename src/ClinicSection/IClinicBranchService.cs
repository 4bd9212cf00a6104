/*
 * Exposes the inherited generic CRUD and NextCode members for ClinicBranch, plus deactivation by
 * id and two lookups keyed by a clinic id.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicBranchService : IBaseBusinessService<ClinicBranch, ClinicBranchViewModel>
    {
        Task<bool> Deactivate(int id, string managerId);
        Task<List<ClinicBranchViewModel>> GetByClinicId(int id); 
        /// <summary>
        /// The result is typed as object, so callers get no compile-time shape for the simple
        /// listing.
        /// </summary>
        Task<object> GetAllSimple(int clinicId);
    }
}
