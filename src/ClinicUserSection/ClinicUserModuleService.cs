/*
 * Reads and edits which clinic modules a user may use. GetClinicUserModule calls the
 * SP_GetUserModule stored procedure for one clinic and user. Save makes the user's stored module
 * rows match the submitted id list: it deletes stored rows that are not listed, inserts listed ids
 * that are not stored, and leaves rows present in both untouched.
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
    public class ClinicUserModuleService : BaseService, IClinicUserModuleService
    {
        public ClinicUserModuleService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }


        public async Task<List<SP_GetUserModule>> GetClinicUserModule(int clinicId, string clincUserId)
        {
            // FromSqlRaw turns the {0} and {1} placeholders into database parameters, so the ids
            // are not pasted into the SQL text.
            var query = "EXECUTE dbo.SP_GetUserModule {0},{1}";
            return await db.SP_GetUserModule.FromSqlRaw(query, clinicId, clincUserId).ToListAsync();
        }


        public async Task<int> Save(ClinicUserModuleViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();
            try
            {
                var oldList = await db.ClinicUserClinicModules.Where(s => s.ClinicUserId == model.ClinicUserId).ToListAsync();
                foreach (var old in oldList)
                {
                    // FirstOrDefault on the int list yields 0 when the stored module is not in the
                    // request, and that 0 marks the row for removal.
                    var found = model.ClinicModules.Where(s => s == old.ClinicModuleId).FirstOrDefault();
                    if (found == 0)
                    {
                        db.ClinicUserClinicModules.Remove(old);
                    }
                }

                foreach (var item in model.ClinicModules)
                {
                    var found = oldList.Where(s => s.ClinicModuleId == item).FirstOrDefault();
                    if (found == null)
                    {
                        await db.ClinicUserClinicModules.AddAsync(new ClinicUserClinicModule
                        {
                            ClinicModuleId = item,
                            ClinicUserId = model.ClinicUserId,
                        });
                    }
                }
                // Returns the count of rows removed plus rows added, or -1 on failure. Example:
                // with stored {1,2} and requested {2,3}, module 1 is removed and module 3 is
                // added, so the result is 2.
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
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }

        }
    }
}
