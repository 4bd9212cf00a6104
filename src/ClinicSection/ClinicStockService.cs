/*
 * Manages a clinic's stock records on top of BaseBusinessService. It lists stock either as id/name
 * pairs or as full view models, filtered by clinic id, and soft-deletes entries. The inherited
 * GetAll and Delete overrides throw, leaving Deactivate as the removal path. Unlike the clinic
 * Deactivate, a failure here is logged and reported as false, the same value returned for an
 * unknown id.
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

namespace ClinicMangerService.ClinicSection
{
    public class ClinicStockService : BaseBusinessService<ClinicStock, ClinicStockViewModel>, IClinicStockService
    {
        public ClinicStockService(HealthyPlusModel.HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }


        /// <summary>
        /// Lists all stock entries of the clinic, including any already flagged IsDeleted, since no
        /// deleted filter is applied.
        /// </summary>
        public async Task<object> GetAllSimple(int clinicId)
        {
            var data = await db.ClinicStocks.Where(s => s.ClinicId == clinicId).Select(s => new
            {
                clinicStockId = s.ClinicStockId,
                name = s.Name,
            }).ToListAsync();
            return data;
        }

        public override Task<List<ClinicStockViewModel>> GetAll(string mangerId)
        {
            throw new Exception("you're not allowed to call this function");
        }

        public override Task<bool> Delete(int id, string managerId)
        {
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> Deactivate(int id, string managerId)
        {

            try
            {
                var data = await db.ClinicStocks.Where(s => s.ClinicStockId == id).FirstOrDefaultAsync();
                if (data == null)
                    return false;
                // Flags the row as deleted instead of removing it, stamps the UTC time, and
                // records the manager in ModifiedId.
                data.IsDeleted = true;
                data.DeletedDate = DateTime.UtcNow;
                data.ModifiedId = managerId;
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, id);
                return false;
            }
        }

        /// <summary>
        /// Maps every stock row of the clinic, flagged ones included, to view models; an unknown
        /// clinic id gives an empty list.
        /// </summary>
        public async Task<List<ClinicStockViewModel>> GetByClinicId(int id)
        {
            var obj = await db.ClinicStocks.Where(x => x.ClinicId == id).ToListAsync();
            return Mapper.Map<List<ClinicStockViewModel>>(obj);
        }
    }
}
