/*
 * Generic CRUD for ClinicStock with ClinicStockViewModel, plus deactivation by id and two lookups
 * scoped to one clinic id.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicStockService : IBaseBusinessService<ClinicStock, ClinicStockViewModel>
    {
        Task<bool> Deactivate(int id, string managerId);
        Task<List<ClinicStockViewModel>> GetByClinicId(int id);
        /// <summary>
        /// Untyped result, as in the other simple listings.
        /// </summary>
        Task<object> GetAllSimple(int clinicId);
    }
}
