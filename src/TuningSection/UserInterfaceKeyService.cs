/*
 * Exposes user interface keys (code, secret, name and linked clinic IDs) through the shared
 * business-service base, reading them with projections into view models and writing them inside
 * database transactions. Reads return the key with its clinic IDs flattened into ClinicList, and
 * each write ends by calling GetById so callers get the same shape back. Removal is a soft
 * deactivation that flags the row, while Edit clears that flag and reconciles the clinic link
 * table against the submitted list. Failures are logged and turned into null or false rather than
 * thrown to the caller.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClinicMangerService.TuningSection
{
    public class UserInterfaceKeyService : BaseBusinessService<UserInterfaceKey, UserInterfaceKeyViewModel>, IUserInterfaceKeyService
    {

        public UserInterfaceKeyService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }

        /// <summary>
        /// Returns null both when no key has this ID and when the query fails, so callers cannot
        /// tell the two apart; deactivated keys are still returned, with IsDeleted set.
        /// </summary>
        public override async Task<UserInterfaceKeyViewModel> GetById(int id, string managerId)
        {
            try
            {
                return await db.UserInterfaceKeys
              .Include(s => s.UserInterfaceKeyClinic)
              .Where(s => s.UserInterfaceKeyId == id)
              .Select(s => new UserInterfaceKeyViewModel
              {
                  UserInterfaceKeyId = s.UserInterfaceKeyId,
                  IsDeleted = s.IsDeleted,
                  DeletedDate = s.DeletedDate,
                  Code = s.Code,
                  Secret = s.Secret,
                  Name = s.Name,
                  ClinicList = s.UserInterfaceKeyClinic.Select(s => s.ClinicId).ToList(),
              })
              .FirstOrDefaultAsync();
            }
            catch (Exception ex)
            {
                await LogError(ex, id);
                return null;
            }
        }

        /// <summary>
        /// Returns at most the 500 most recently created keys, newest first, deactivated ones
        /// included; the manager ID is used only for error logging.
        /// </summary>
        public override async Task<List<UserInterfaceKeyViewModel>> GetAll(string mangerId)
        {
            try
            {
                return await db.UserInterfaceKeys

                    .Include(s => s.UserInterfaceKeyClinic)
                    .OrderByDescending(s => s.CreatedDate)
                    .Take(500)
                    .AsNoTracking()
                    .Select(s => new UserInterfaceKeyViewModel
                    {
                        UserInterfaceKeyId = s.UserInterfaceKeyId,
                        IsDeleted = s.IsDeleted,
                        DeletedDate = s.DeletedDate,
                        Code = s.Code,
                        Secret = s.Secret,
                        Name = s.Name,
                        ClinicList = s.UserInterfaceKeyClinic.Select(a => a.ClinicId).ToList(),
                    }).ToListAsync();
            }
            catch (Exception ex)
            {
                await LogError(ex, mangerId);
                return null;
            }
        }

        /// <summary>
        /// Hard deletion is blocked by throwing, so keys can only be retired through Deactivate.
        /// </summary>
        public override Task<bool> Delete(int id, string managerId)
        {
            throw new Exception("you're not allowed to call this function");
        }

        /// <summary>
        /// Soft-deletes by stamping IsDeleted, the UTC deletion time and the acting manager; a
        /// missing ID throws inside the try, is logged and yields false.
        /// </summary>
        public async Task<bool> Deactivate(int id, string managerId)
        {
            try
            {
                var data = await db.UserInterfaceKeys.Where(s => s.UserInterfaceKeyId == id).FirstOrDefaultAsync() ?? throw new Exception("User Interface Key Not Found");
                if (data == null)
                {
                    return false;
                }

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
        /// Everything is saved in one transaction, so a failure rolls back both the key and its
        /// clinic links and returns null.
        /// </summary>
        public override async Task<UserInterfaceKeyViewModel> Insert(UserInterfaceKeyViewModel model, string mangerId)
        {
            using var transaction = db.Database.BeginTransaction();

            try
            {
                var data = Mapper.Map<UserInterfaceKey>(model);
                data.CreatedDate = DateTime.UtcNow;
                data.CreatedId = mangerId;
                // Each link points at the new key through its navigation property, so the key's ID
                // does not need to be known before the single save assigns it.
                data.UserInterfaceKeyClinic = new List<UserInterfaceKeyClinic>();

                if (model.ClinicList != null && model.ClinicList.Count() > 0)
                {
                    foreach (var item in model.ClinicList)
                    {
                        data.UserInterfaceKeyClinic.Add(new UserInterfaceKeyClinic
                        {
                            ClinicId = item,
                            UserInterfaceKey = data
                        });
                    }
                }

                db.UserInterfaceKeys.Add(data);
                await db.SaveChangesAsync();

                await transaction.CommitAsync();
                // Runs after the commit, so the ID generated by the save is available and the
                // returned view model reflects stored data.
                return await GetById(data.UserInterfaceKeyId, mangerId);
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                await LogError(ex, model);
                return null;
            }
        }

        /// <summary>
        /// Without an ID there is no row to update, so null is returned before any transaction is
        /// opened.
        /// </summary>
        public override async Task<UserInterfaceKeyViewModel> Edit(UserInterfaceKeyViewModel model, string mangerId)
        {
            if (!model.UserInterfaceKeyId.HasValue)
            {
                return null;
            }

            using var transaction = db.Database.BeginTransaction();
            try
            {
                // Clearing these fields means any edit also reactivates a key that was
                // deactivated.
                model.IsDeleted = false;
                model.DeletedDate = null;
                // The base edit is told to skip ClinicList because the clinic links are synced by
                // hand in the steps below.
                skipedProperty.AddRange(new List<string>() { "ClinicList" });
                var tempData = await base.Edit(model, mangerId);

                // Ensure the edited entity has a valid ID
                if (tempData == null || !tempData.UserInterfaceKeyId.HasValue)
                {
                    throw new Exception("Error in Base Edit For UserInterfaceKey in Service");
                }

                // Add new records that don't already exist
                if (model.ClinicList != null && model.ClinicList.Count > 0)
                {
                    // Example: stored links {1, 2} and ClinicList {2, 3}; clinic 3 is added and
                    // saved here, and clinic 1 is removed in the next block.
                    foreach (var item in model.ClinicList)
                    {
                        var existingRecord = await db.UserInterfaceKeyClinics
                            .Where(s => s.ClinicId == item && s.UserInterfaceKeyId == model.UserInterfaceKeyId)
                            .FirstOrDefaultAsync();

                        if (existingRecord == null)
                        {
                            await db.UserInterfaceKeyClinics.AddAsync(new UserInterfaceKeyClinic
                            {
                                UserInterfaceKeyId = (int)model.UserInterfaceKeyId,
                                ClinicId = item,
                            });

                            await db.SaveChangesAsync();
                        }
                    }
                }

                // Remove records that are no longer in the ClinicList
                if (model.ClinicList != null && model.ClinicList.Count > 0)
                {
                    var recordsToRemove = await db.UserInterfaceKeyClinics
                        .Where(s => s.UserInterfaceKeyId == tempData.UserInterfaceKeyId && !model.ClinicList.Contains(s.ClinicId))
                        .ToListAsync();

                    db.UserInterfaceKeyClinics.RemoveRange(recordsToRemove);
                }

                // Persists the removals queued above; all the saves then become final together on
                // commit.
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
                return await GetById((int)model.UserInterfaceKeyId, mangerId);
            }
            catch (Exception ex)
            {
                // Rolls back the base edit and any links added before the failure, so the key is
                // left as it was.
                await transaction.RollbackAsync();
                await LogError(ex, model);
                return null;
            }
        }

    }
}
