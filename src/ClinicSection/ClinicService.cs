/*
 * Serves clinic records from HealthyPlusContext on top of BaseBusinessService. It adds a
 * lightweight id/name listing, a soft deactivation, a filtered and paged search, and a lookup of
 * clinics sharing a group. The inherited GetAll and Delete are overridden to throw, so callers
 * must use Search and Deactivate instead. Deactivate, Search and GetSisterClinic catch failures,
 * log them through the base LogError, and return null rather than rethrow. GetAllSimple has no
 * such handling.
 */
using HealthyPlusCore.Helpers;
using Microsoft.EntityFrameworkCore;
using System;
using System.Linq.Expressions;
using Microsoft.IdentityModel.Tokens;
using HealthyPlusModel.ClinicSection;
using ClinicMangerViewModel.ClinicSection;
using AutoMapper;
using Chronicle.Services;
using Microsoft.AspNetCore.Http;
using HealthyPlusModel;

namespace ClinicMangerService.ClinicSection
{
    public class ClinicService : BaseBusinessService<Clinic, ClinicViewModel>, IClinicService
    {
        public ClinicService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }



        public async Task<object> GetAllSimple()
        {
            // Projects only the id and name into an anonymous type with the properties clinicId
            // and name, and returns the list typed as object.
            var data = await db.Clinics.Select(s => new
            {
                clinicId = s.ClinicId,
                name = s.Name,
            }).ToListAsync();
            return data;
        }

        public async Task<bool?> Deactivate(int id, string managerId)
        {
            var data = await db.Clinics.Where(s => s.ClinicId == id).FirstOrDefaultAsync();
            // An unknown id returns false, which callers can tell apart from null, the value that
            // signals a failed save.
            if (data == null)
                return false;
            // The row is kept rather than removed: it is flagged inactive and stamped with the UTC
            // time and the acting manager's id.
            data.IsActive = false;
            data.DeactivateDate = DateTime.UtcNow;
            data.DeactivateId = managerId;
            try
            {
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                // The clinic id is logged as context, and null tells the caller that the save
                // itself failed.
                await LogError(ex, id);
                return null;
            }
        }

        public async Task<HealthyPlusCore.Models.SearchResponseViewModel?> Search(ClinicSearchModel model)
        {
            try
            {
                // SET TIME TO FULL DATE
                model.ContractDateFrom = DateTimeHelper.ChangeTime(model.ContractDateFrom, 0, 0, 0);
                // The To bounds get hour 23, minute 59, second 59 and the From bounds get
                // midnight, so a range whose From and To fall on one day still spans that whole
                // day.
                model.ContractDateTo = DateTimeHelper.ChangeTime(model.ContractDateTo, 23, 59, 59);
                model.RenewDateFrom = DateTimeHelper.ChangeTime(model.RenewDateFrom, 0, 0, 0);
                model.RenewDateTo = DateTimeHelper.ChangeTime(model.RenewDateTo, 23, 59, 59);

                // Each filter is skipped when its model field is null or empty, so an empty model
                // matches every clinic. Results are ordered by RenewDate, newest first.
                var query = db.Clinics.Where(s =>
                    (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name)) &&
                    (string.IsNullOrEmpty(model.Email) || s.Email.Contains(model.Email)) &&
                    (model.IsActive == null || s.IsActive == model.IsActive) &&
                    (model.ContractDateFrom == null || s.ContractDate >= model.ContractDateFrom) &&
                    (model.ContractDateTo == null || s.ContractDate <= model.ContractDateTo) &&
                    (model.RenewDateFrom == null || s.RenewDate >= model.RenewDateFrom) &&
                    (model.RenewDateTo == null || s.RenewDate <= model.RenewDateTo)
                ).OrderByDescending(s => s.RenewDate);

                // Total is counted before Skip/Take, so it reflects all matches. For example, Skip
                // 20 and Take 10 with 45 matches gives Total 45 and 10 mapped rows.
                var obj = new HealthyPlusCore.Models.SearchResponseViewModel();
                // CALCULATE TOTAL COUNT
                obj.Total = await query.CountAsync();
                // GET PAGED DATA
                obj.Data = Mapper.Map<List<ClinicViewModel>>(await query.Skip(model.Skip).Take(model.Take).ToListAsync());
                return obj;

            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                return null;
            }
        }

        /// <summary>
        /// Throws on every call, which leaves Deactivate as the removal path this class offers.
        /// </summary>
        public override Task<bool> Delete(int id, string managerId)
        {
            throw new Exception("you're not allowed to call this function");
        }
        public override Task<List<ClinicViewModel>> GetAll(string mangerId)
        {
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<List<object>> GetSisterClinic(int clinicId, string managerId)
        {
            try
            {
                var clinic = await db.Clinics.FirstOrDefaultAsync(c => c.ClinicId == clinicId);
                // A missing clinic, or one with no group, yields an empty list; null is returned
                // only after a caught failure.
                if (clinic == null || clinic.ClinicGroupId == null)
                    return new List<object>();
                // The requested clinic itself is excluded, so a group of three clinics returns two
                // entries.
                return await db.Clinics.Where(c => c.ClinicGroupId == clinic.ClinicGroupId && c.ClinicId != clinicId).Select(c => new
                {
                    clinicId = c.ClinicId,
                    name = c.Name,
                }).Cast<object>().ToListAsync();
            }
            catch (Exception ex)
            {

                await LogError(ex, clinicId);
                return null;
            }
        }
    }
}
