/*
 * Manages clinic users: insert, edit, search, password update, activation changes, lookup and a
 * per-clinic doctor listing. It extends only IBaseService, and its GetById takes a string id where
 * the generic base uses int.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusCore.Models;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicUserService : IBaseService
    {
        Task<ClinicUserViewModel> Insert(ClinicUserViewModel model, string managerId);
        Task<ClinicUserViewModel> Edit(ClinicUserViewModel model, string managerId);
        Task<SearchResponseViewModel> Search(ClinicUserSearchModel model);
        Task<bool> UpdatePassword(UpdatePasswordViewModel model, string managerId);
        /// <summary>
        /// Kept apart from SetActiveStatus, which takes an explicit isActive flag.
        /// </summary>
        Task<bool> DeactiveClinicUser(string id, string managerId);
        Task<bool> SetActiveStatus(string id, bool isActive, string managerId);
        Task<ClinicUserViewModel> GetById(string id, string managerId);
        Task<object> GetActiveDoctorsByClinic(int clinicId);
    }
}
