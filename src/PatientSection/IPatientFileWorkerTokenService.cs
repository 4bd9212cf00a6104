/*
 * Generic CRUD for PatientFileWorkerToken with its view model. It adds the same clinic-scoped
 * listing, untyped simple listing and deactivation members as the branch, locker and stock
 * contracts.
 */
using AutoMapper;
using ClinicMangerViewModel.PatientSection;
using HealthyPlusModel.PatientSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.PatientSection
{
    public interface IPatientFileWorkerTokenService : IBaseBusinessService<PatientFileWorkerToken, PatientFileWorkerTokenViewModel>
    {
        Task<List<PatientFileWorkerTokenViewModel>> GetByClinicId(int id);
        Task<object> GetAllSimple(int clinicId);
        Task<bool> Deactivate(int id, string managerId);

    }
}
