/*
 * Reads PatientFileWorkerTokens for one clinic and soft-deletes single tokens, using the context,
 * mapper and error logger of the base business service. The inherited listing and hard delete are
 * overridden to throw, so callers go through the clinic-scoped reads and Deactivate.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.PatientSection;
using ClinicMangerViewModel.PatientSection;
using HealthyPlusModel;
using HealthyPlusModel.PatientSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;

namespace ClinicMangerService.PatientSection
{
    public class PatientFileWorkerTokenService : BaseBusinessService<PatientFileWorkerToken, PatientFileWorkerTokenViewModel>, IPatientFileWorkerTokenService
    {

        public PatientFileWorkerTokenService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        /// <summary>
        /// Returns every token with a matching ClinicId, mapped to view models; an unknown clinic
        /// gives an empty list.
        /// </summary>
        public async Task<List<PatientFileWorkerTokenViewModel>> GetByClinicId(int id)
        {
            var list= await db.PatientFileWorkerTokens.Where(x => x.ClinicId == id).ToListAsync();
            return Mapper.Map<List<PatientFileWorkerTokenViewModel>>(list);
        }
        /// <summary>
        /// Projects only the id and Name into anonymous objects, a lighter list than the view
        /// models.
        /// </summary>
        public async Task<object> GetAllSimple(int clinicId)
        {
            return await db.PatientFileWorkerTokens.Where(s => s.ClinicId == clinicId)
                .Select(s => new { s.PatientFileWorkerTokenId, s.Name }).ToListAsync();
        }
        /// <summary>
        /// Any call throws, which blocks the base listing keyed by manager id.
        /// </summary>
        public override Task<List<PatientFileWorkerTokenViewModel>> GetAll(string mangerId)
        {
            throw new Exception("you're not allowed to call this function");

        }
        public override Task<bool> Delete(int id, string managerId)
        {
            throw new Exception("you're not allowed to call this function");

        }
        public async Task<bool> Deactivate(int id , string managerId)
        {
            try
            {
                var token = await db.PatientFileWorkerTokens.Where(s => s.PatientFileWorkerTokenId == id).FirstOrDefaultAsync();
                if (token == null)
                    return false;
                // Soft delete: the row stays, flagged with the UTC time and the manager id, and
                // the next call saves it.
                token.IsDeleted = true;
                token.DeletedDate = DateTime.UtcNow;
                token.ModifiedId = managerId;
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                // A logged failure returns false, the same result as a missing token, so callers
                // cannot tell the two apart.
                await LogError(ex, id);
                return false;
            }
        }
    }
}
