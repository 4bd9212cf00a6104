/*
 * Assigns a role to a clinic user by copying the role's permission and module rows onto that user.
 * Inside one database transaction it checks that the user exists and that the role is active and
 * belongs to the user's clinic. It then deletes all of the user's current permission and module
 * rows, inserts one row per role permission and per role module, and sets the user's role id. All
 * of these changes are written by a single SaveChanges, so the old rows cannot be removed without
 * the new ones being added.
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
    public class ClinicUserApplyRoleService : BaseService, IClinicUserApplyRoleService
    {
        public ClinicUserApplyRoleService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        /// <summary>
        /// Returns the number of rows SaveChanges wrote, or -1 when the user or role is not found
        /// or anything throws. Example: a user with 3 permissions and no modules, given a different
        /// role with 2 permissions and 1 module, gets 3 deletes, 3 inserts and 1 update, so the
        /// result is 7.
        /// </summary>
        public async Task<int> ApplyRole(ApplyClinicRoleViewModel model, string managerId)
        {
            var transaction = db.Database.BeginTransaction();
            try
            {
                // update current user

                var clinicUser = await db.ClinicUsers.FirstOrDefaultAsync(s => s.Id == model.ClinicUserId);
                if (clinicUser == null)
                {
                    // The early -1 returns leave the transaction uncommitted; the finally block
                    // disposes it, which ends it without saving anything.
                    return -1;
                }

                var role = await this.db.ClinicRoles.FirstOrDefaultAsync(s => s.ClinicRoleId == model.ClinicRoleId && s.ClinicId == clinicUser.ClinicId && s.IsActive);
                if (role == null)
                {
                    return -1;
                }

                var rolePermissions = await this.db.ClinicRolePermissions.Where(s => s.ClinicRoleId == model.ClinicRoleId).ToListAsync();
                var roleModules = await this.db.ClinicRoleClinicModules.Where(s => s.ClinicRoleId == model.ClinicRoleId).ToListAsync();
                var oldPermission = await db.ClinicUserPermissions.Where(s => s.ClinicUserId == model.ClinicUserId).ToListAsync();
                db.ClinicUserPermissions.RemoveRange(oldPermission);
                foreach (var permission in rolePermissions)
                {
                    await this.db.ClinicUserPermissions.AddAsync(new ClinicUserPermission
                    {
                        ClinicUserId = model.ClinicUserId,
                        PartTypePermissionTypeId = permission.PartTypePermissionTypeId
                    });
                }

                var oldModules = await db.ClinicUserClinicModules.Where(s => s.ClinicUserId == model.ClinicUserId).ToListAsync();
                this.db.ClinicUserClinicModules.RemoveRange(oldModules);
                foreach (var roleModule in roleModules)
                {
                    await this.db.ClinicUserClinicModules.AddAsync(new ClinicUserClinicModule
                    {
                        ClinicUserId = model.ClinicUserId,
                        ClinicModuleId = roleModule.ClinicModuleId
                    });
                }


                clinicUser.ClinicRoleId = model.ClinicRoleId;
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
