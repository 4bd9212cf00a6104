/*
 * Administers manager accounts: insert, edit, delete, lookup and search, plus credential and photo
 * changes. All ids are strings, and the contract extends no base service, so it has no NextCode.
 */
using AutoMapper;
using ClinicMangerViewModel.MangerSection;
using HealthyPlusCore.Models;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusCore.Models.Security;
using HealthyPlusModel.MangerSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace ClinicMangerService.MangerSection
{
    public interface IMangerManagementService
    {
        Task<MangerManagementViewModel> Insert(MangerManagementViewModel model, string mangerId);
        Task<MangerManagementViewModel> Edit(MangerManagementViewModel model, string mangerId);
        Task<bool> Delete(string id, string mangerId);
        Task<MangerManagementViewModel> GetById(string id, string mangerId);
        /// <summary>
        /// Unlike clinic user search, this search also takes the acting manager id beside the
        /// search model.
        /// </summary>
        Task<SearchResponseViewModel> Search(MangerSearchModel model, string mangerId);
        Task<bool> ChangePassword(ChangeMangerLoginCreditional model, string id);
        /// <summary>
        /// The second parameter here is named userId, not mangerId as in the members above.
        /// </summary>
        Task<bool> UpdatePhoto(UpdateUserPhotoModel model, string userId);
    }
}
