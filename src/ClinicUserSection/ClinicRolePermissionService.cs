/*
 * Reads and saves the permission rows that belong to a clinic role. Reads filter by role id and
 * map the rows to view models. A save runs in one transaction: it inserts items whose id has no
 * row yet and removes rows listed for deletion. It returns the count of written rows, or -1 after
 * logging and rolling back.
 */
using AutoMapper;
using Chronicle.Services;
using HealthyPlusModel;
using HealthyPlusModel.ClinicUserSection;
using ClinicMangerViewModel.ClinicUserSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public class ClinicRolePermissionService : BaseService, IClinicRolePermissionService
    {
        public ClinicRolePermissionService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        { }

        /// <summary>
        /// Returns every permission row for the role, or an empty list when there are none.
        /// </summary>
        public async Task<List<ClinicRolePermissionViewModel>> GetClinicRolePermission(int clinicRoleId, string managerId)
        {
            var list = await db.ClinicRolePermissions.Where(s => s.ClinicRoleId == clinicRoleId).ToListAsync();
            return Mapper.Map<List<ClinicRolePermissionViewModel>>(list);
        }

        public async Task<int> Save(ClinicRolePermissionSaveViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();
            try
            {
                int n = 0;
                if (model.ClinicRolePermissions != null && model.ClinicRolePermissions.Count > 0)
                {
                    foreach (var item in model.ClinicRolePermissions)
                    {
                        // An item whose id already matches a row is left unchanged, because only
                        // unmatched items are inserted.
                        var permission = await db.ClinicRolePermissions.FirstOrDefaultAsync(s => s.ClinicRolePermissionId == item.ClinicRolePermissionId);

                        if (permission == null)
                        {
                            permission = Mapper.Map<ClinicRolePermission>(item);
                            db.ClinicRolePermissions.Add(permission);
                            // Each insert is saved at once, so n grows by each row written.
                            n += await db.SaveChangesAsync();
                        }
                    }
                }
                if (model.ClinicRolePermissions_Deleted != null && model.ClinicRolePermissions_Deleted.Count > 0)
                {
                    foreach (var item in model.ClinicRolePermissions_Deleted)
                    {
                        // Ids with no matching row are skipped without error.
                        var permission = await db.ClinicRolePermissions.FirstOrDefaultAsync(s => s.ClinicRolePermissionId == item);
                        if (permission != null)
                        {
                            db.ClinicRolePermissions.Remove(permission);
                        }
                    }
                }
                // Writes the pending removals. For example, two inserts and three found deletions
                // give n = 1 + 1 + 3 = 5.
                n += await db.SaveChangesAsync();
                await transaction.CommitAsync();
                return n;
            }
            catch (Exception ex)
            {
                // Callers get -1 instead of the exception, and the transaction undoes any inserts
                // already saved.
                await LogError(ex, model);
                await transaction.RollbackAsync();
                return -1;
            }
            finally
            {
                transaction?.Dispose();
            }
        }
    }
}
