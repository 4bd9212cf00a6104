/*
 * Handles the mapping between medical specialities and operation types. It provides page models
 * for editing, built with the manager id, a flat list of link view models without one, and
 * Operation, which applies one page model and returns a bool.
 */
using ClinicMangerViewModel.MedicalOperationSection;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusModel.MedicalOperationSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.MedicalOperationSection
{
    public interface IMedicalOperationTypeMedicalSpecialityService : IBaseService
    {
        Task<List<MedicalOperationTypeMedicalSpecialityPageModel>> GetMedicalSpecialityWithMedicalOperationType(string mangerId);
        Task<List<MedicalOperationTypeMedicalSpecialityViewModel>> GetAll();
        Task<bool> Operation(MedicalOperationTypeMedicalSpecialityPageModel model, string mangerId);

    }
}
