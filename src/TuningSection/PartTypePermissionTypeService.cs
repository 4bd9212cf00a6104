/*
 * Keeps track of which permission types each part type allows, stored as PartTypePermissionType
 * pair rows. GetPartTypeWithPermissions makes one entry per PartTypeEnum value, in numeric order,
 * so part types that have no rows still appear with an empty list. Operation replaces the whole
 * permission set of one part type inside a transaction. GetAll returns the raw rows mapped to view
 * models.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusCore.Enums.Table;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.TuningSection
{
    public class PartTypePermissionTypeService : BaseService, IPartTypePermissionTypeService
    {
        public PartTypePermissionTypeService(HealthyPlusContext db, IMapper mapper,
               IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
           ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        public async Task<List<PartTypePermissionTypePageModel>> GetPartTypeWithPermissions(string mangerId)
        {
            List<PartTypePermissionType> permissions;
            try
            {
                // All rows are loaded once, untracked, and grouped in memory instead of being
                // queried per part type.
                permissions = await db.PartTypePermissionTypes
                      .AsNoTracking()
                       .ToListAsync();

                // For example, rows (A,3), (A,1) and (A,3) with enum values A and B give A → [1,
                // 3] and B → [].
                return Enum.GetValues(typeof(PartTypeEnum))
                    .Cast<PartTypeEnum>()
                    .OrderBy(x => (int)x).ToList()
                .Select(item => new PartTypePermissionTypePageModel
                {
                    PartTypeId = item,
                    PermissionTypeList = permissions
                        .Where(x => x.PartTypeId == item)
                        .Select(x => x.PermissionTypeId)
                        .Distinct()
                        .OrderBy(x => (int)x)
                        .ToList()
                }).ToList();
            }
            catch (Exception ex)
            {
                await LogError(ex, mangerId);
                // On error the caller gets an empty list instead of an exception.
                return new List<PartTypePermissionTypePageModel>();
            }

        }
        public async Task<bool> Operation(PartTypePermissionTypePageModel model, string mangerId)
        {
            // The transaction makes removals and additions commit or roll back together.
            using var transaction = db.Database.BeginTransaction();
            try
            {
                // Removes this part type's rows whose permission is not in the new list; an empty
                // list removes every row for the part type.
                var needRemove = await db.PartTypePermissionTypes
                    .Where(s => s.PartTypeId == model.PartTypeId && !model.PermissionTypeList.Contains(s.PermissionTypeId))
                    .ToListAsync();

                db.PartTypePermissionTypes.RemoveRange(needRemove);

                // Repeated entries in the list add only one row: the lookup below finds rows
                // already in the database, not ones added earlier in this loop, so each entry is
                // taken once.
                foreach (var item in model.PermissionTypeList.Distinct())
                {
                    // Pairs already stored are kept as they are. For example, stored {1, 2} with
                    // new list [2, 3] removes 1, keeps 2 and adds 3.
                    var existing = await db.PartTypePermissionTypes
                        .FirstOrDefaultAsync(s => s.PartTypeId == model.PartTypeId && s.PermissionTypeId == item);

                    if (existing == null)
                    {
                        db.PartTypePermissionTypes.Add(new PartTypePermissionType
                        {
                            PartTypeId = model.PartTypeId,
                            PermissionTypeId = item
                        });
                    }
                }


                // Changes are saved before the commit. Any failure rolls everything back and
                // returns false.
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
                return true;
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                await LogError(ex, model);
                return false;
            }
        }
        public async Task<List<PartTypePermissionTypeViewModel>> GetAll()
        {
            var data = await db.PartTypePermissionTypes.AsNoTracking().ToListAsync();
            return Mapper.Map<List<PartTypePermissionTypeViewModel>>(data);
        }
    }
}
