/*
 * Reads a clinic's roles for display. It loads every role row of one clinic, sorts them by NameAr
 * and maps them to view models through AutoMapper. Database or mapping failures are logged and
 * turned into an empty list, so callers cannot tell an error from a clinic that has no roles.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using Microsoft.AspNetCore.Http;
using Chronicle.Services;
using HealthyPlusModel;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public class ClinicRoleService : BaseBusinessService<ClinicRole, ClinicRoleViewModel>
    , IClinicRoleService
    {
        public ClinicRoleService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        public async Task<List<ClinicRoleViewModel>> GetByClinicId(int clinicId, string managerId)
        {
            try
            {

                var list = await this.db.ClinicRoles.Where(s => s.ClinicId == clinicId).OrderBy(s => s.NameAr).ToListAsync();
                return Mapper.Map<List<ClinicRoleViewModel>>(list);
            }
            catch (Exception ex)
            {
                // On any failure the clinic id goes to the error log, and an empty list is
                // returned instead of the exception.
                await LogError(ex, clinicId);
                return new List<ClinicRoleViewModel>();
            }
        }
    }
}
