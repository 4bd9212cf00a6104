/*
 * Stores per-user configuration entries as JSON text, keyed by user, clinic and code. Save walks
 * the submitted list inside one transaction. An entry with empty Json and an id is deleted. An
 * entry with Json either updates the stored row with the same code and clinic or, if there is
 * none, is inserted with a newly issued code. After the commit, the user's full config list is
 * read back through GetClinicUserConfig, so callers see the stored state, including any new codes.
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
    public class ClinicUserConfigService : BaseBusinessService<ClinicUserConfig, ClinicUserConfigViewModel>
    , IClinicUserConfigService
    {
        public ClinicUserConfigService(
            HealthyPlusContext db,
            IMapper mapper,
            IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor,
            IExternalApiLoggingService externalLogService)
            : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }


        public async Task<List<ClinicUserConfigViewModel>> GetClinicUserConfig(string clinicUserId)
        {
            // Returns every config row of the user across all clinics; an unknown user id gives an
            // empty list.
            var result = await db.ClinicUserConfigs.Where(s => s.ClinicUserId == clinicUserId).ToListAsync();
            return Mapper.Map<List<ClinicUserConfigViewModel>>(result);
        }


        public async Task<List<ClinicUserConfigViewModel>> Save(List<ClinicUserConfigViewModel> list, string clinicUserId, string mangerId)
        {
            var transaction = db.Database.BeginTransaction();
            try
            {
                foreach (var item in list)
                {
                    // Empty or null Json means delete. An entry without an id, or whose id belongs
                    // to another user, is skipped.
                    if (string.IsNullOrEmpty(item.Json))
                    {
                        if (item.ClinicUserConfigId.HasValue)
                        {
                            var entity = await db.ClinicUserConfigs.FirstOrDefaultAsync(s => s.ClinicUserConfigId == item.ClinicUserConfigId && s.ClinicUserId == clinicUserId);
                            if (entity != null)
                            {
                                db.ClinicUserConfigs.Remove(entity);
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(item.Json))
                    {
                        // The lookup is by Code. A submitted entry whose code matches no stored
                        // row becomes an insert, and the inserted row takes its code from NextCode
                        // rather than the submitted one.
                        var old = await db.ClinicUserConfigs.FirstOrDefaultAsync(x => x.Code == item.Code && x.ClinicId == item.ClinicId && x.ClinicUserId == clinicUserId);
                        if (old == null)
                        {
                            db.ClinicUserConfigs.Add(new ClinicUserConfig
                            {
                                ClinicUserId = clinicUserId,
                                ClinicId = item.ClinicId,
                                Code = await NextCode<ClinicUserConfig>(item.ClinicId),
                                CreatedId = mangerId,
                                CreatedDate = DateTime.UtcNow,
                                TypeId = item.TypeId,
                                Json = item.Json
                            });
                        }
                        else
                        {
                            old.Json = item.Json;
                            old.ModifiedId = mangerId;
                            old.ModifiedDate = DateTime.UtcNow;

                        }
                    }
                    // Saving after each item writes its change before the next item is looked up;
                    // all of these writes still stay inside the one transaction.
                    await db.SaveChangesAsync();
                }

                await transaction.CommitAsync();
                return await GetClinicUserConfig(clinicUserId);
            }
            catch (Exception ex)
            {
                await LogError(ex, list);
                await transaction.RollbackAsync();
                // On failure every item's change is rolled back and null is returned, not an empty
                // list.
                return null;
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
