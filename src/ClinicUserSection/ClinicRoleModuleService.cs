/*
 * Reads and rewrites the clinic modules a clinic role holds. GetClinicRoleModule runs
 * dbo.SP_GetRoleModule and maps its rows onto SP_GetUserModule. Save diffs the stored
 * ClinicRoleClinicModule rows against the wanted id list in one transaction: it removes unwanted
 * rows, adds missing ones and leaves matching rows untouched. Both methods work through the
 * context handed to BaseService.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using Microsoft.AspNetCore.Http;
using Chronicle.Services;
using HealthyPlusModel;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicUserSection
{
    public class ClinicRoleModuleService : BaseService, IClinicRoleModuleService
    {
        public ClinicRoleModuleService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        public async Task<List<SP_GetUserModule>> GetClinicRoleModule(int clinicId, int clinicRoleId)
        {
            // FromSqlRaw sends {0} and {1} as database parameters, in the order clinicId,
            // clinicRoleId, rather than splicing them into the text.
            var query = "EXECUTE dbo.SP_GetRoleModule {0},{1}";
            return await db.SP_GetUserModule.FromSqlRaw(query, clinicId, clinicRoleId).ToListAsync();
        }

        /// <summary>
        /// Makes the role's modules match model.ClinicModules. Returns the number of rows changed,
        /// or -1 after logging and rolling back on any failure.
        /// </summary>
        public async Task<int> Save(ClinicRoleModuleViewModel model, string managerId)
        {
            // Begun before the read. It is committed only after SaveChangesAsync succeeds and
            // rolled back in the catch.
            var transaction = db.Database.BeginTransaction();
            try
            {
                var oldList = await db.ClinicRoleClinicModules.Where(s => s.ClinicRoleId == model.ClinicRoleId).ToListAsync();
                foreach (var old in oldList)
                {
                    // FirstOrDefault over ints yields 0 when no id matches, so found == 0 marks an
                    // old row whose module is no longer wanted.
                    var found = model.ClinicModules.Where(s => s == old.ClinicModuleId).FirstOrDefault();
                    if (found == 0)
                    {
                        db.ClinicRoleClinicModules.Remove(old);
                    }
                }

                // With old rows for modules {3,5} and ClinicModules [5,7], row 3 is removed, a row
                // for 7 is added and 5 is left alone.
                foreach (var item in model.ClinicModules)
                {
                    var found = oldList.Where(s => s.ClinicModuleId == item).FirstOrDefault();
                    if (found == null)
                    {
                        await db.ClinicRoleClinicModules.AddAsync(new ClinicRoleClinicModule
                        {
                            ClinicModuleId = item,
                            ClinicRoleId = model.ClinicRoleId,
                        });
                    }
                }
                // Removes and adds are written in one call; the count is rows deleted plus rows
                // inserted, 2 in the example above.
                var result = await db.SaveChangesAsync();
                await transaction.CommitAsync();
                return result;
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                await transaction.RollbackAsync();
                return -1;
            }
            finally
            {
                transaction.Dispose();
            }
        }
    }
}
