/*
 * Lists and edits a clinic user's individual permission rows. Save works on two lists inside one
 * transaction. The first holds permissions to add; each is skipped when a row with its
 * ClinicUserPermissionId already exists. The second holds ids of rows to delete; each is skipped
 * when no such row is found. Save only adds or removes rows and never changes an existing one.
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
    public class ClinicUserPermissionService : BaseService, IClinicUserPermissionService
    {
        public ClinicUserPermissionService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        public async Task<List<ClinicUserPermissionViewModel>> GetClinicUserPermission(string clincUserId, string managerId)
        {
            // Rows come back in database order, with no sorting.
            var list = await this.db.ClinicUserPermissions.Where(s => s.ClinicUserId == clincUserId).ToListAsync();
            return Mapper.Map<List<ClinicUserPermissionViewModel>>(list);
        }

        public async Task<int> Save(ClinicUserPermissionSaveViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();
            try
            {
                var result = 0;
                if (model.ClinicUserPermissions != null && model.ClinicUserPermissions.Count > 0)
                {
                    foreach (var item in model.ClinicUserPermissions)
                    {
                        // Matching is by ClinicUserPermissionId. An item whose id matches no row
                        // is mapped to an entity and inserted, and an item whose id already exists
                        // is left as it is.
                        var old = await db.ClinicUserPermissions.FirstOrDefaultAsync(s => s.ClinicUserPermissionId == item.ClinicUserPermissionId);
                        if (old == null)
                        {
                            old = Mapper.Map<ClinicUserPermission>(item);
                            db.ClinicUserPermissions.Add(old);
                            // Each insert is saved at once, and its row count is added to result.
                            result += await db.SaveChangesAsync();
                        }
                    }
                }

                if (model.ClinicUserPermissions_Deleted != null && model.ClinicUserPermissions_Deleted.Count > 0)
                {
                    foreach (var item in model.ClinicUserPermissions_Deleted)
                    {
                        var deleted = await db.ClinicUserPermissions.FirstOrDefaultAsync(s => s.ClinicUserPermissionId == item);
                        if (deleted != null)
                        {
                            db.ClinicUserPermissions.Remove(deleted);
                        }
                    }
                }

                // This one save writes all the deletions. The result is inserts plus deletes: for
                // example, 2 new and 1 deleted gives 3. If both lists are null or empty the result
                // is 0, and any failure rolls everything back and gives -1.
                result += await db.SaveChangesAsync();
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
