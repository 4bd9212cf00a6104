/*
 * Covers the clinic itself: generic CRUD for Clinic plus paged search, deactivation, a clinic-wide
 * simple listing and a sister-clinic lookup.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusCore.Models;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusModel.ClinicSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicService : IBaseBusinessService<Clinic, ClinicViewModel>
    {
        Task<SearchResponseViewModel> Search(ClinicSearchModel model);
        /// <summary>
        /// A nullable bool allows a third outcome besides true and false; its meaning rests with
        /// the implementation.
        /// </summary>
        Task<bool?> Deactivate(int id, string managerId);
        Task<object> GetAllSimple();
        Task<List<object>> GetSisterClinic(int clinicId, string managerId);
    }
}
