/*
 * Maps part types to permission types, with the same shape as the speciality mapping contract:
 * page models per manager, one bool Operation per page model, and a flat listing.
 */
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.TuningSection
{
    public interface IPartTypePermissionTypeService : IBaseService
    {
        Task<List<PartTypePermissionTypePageModel>> GetPartTypeWithPermissions(string mangerId);
        Task<bool> Operation(PartTypePermissionTypePageModel model, string mangerId);
        Task<List<PartTypePermissionTypeViewModel>> GetAll();
    }
}
