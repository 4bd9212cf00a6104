/*
 * Serves clinic branches through the generic base business service. Its unscoped GetAll and hard
 * Delete are replaced with members that always throw. It adds clinic-scoped reads that either
 * project to id and name pairs or map full entities to view models, and Deactivate, which flags a
 * branch as deleted and stamps who deleted it and when.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

public class ClinicBranchService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : BaseBusinessService<ClinicBranch, ClinicBranchViewModel>(db, mapper, errorLogger, httpContextAccessor, externalLogService), IClinicBranchService
{
    /// <summary>
    /// Returns an anonymous list of id and name pairs typed as object, so callers get only what the
    /// projection selects; an unknown clinic yields an empty list.
    /// </summary>
    public async Task<object> GetAllSimple(int clinicId)
    {
        var item = await db.ClinicBranches.Where(s => s.ClinicId == clinicId).Select(s =>
            new
            {
                s.ClinicBranchId,
                s.Name
            }).ToListAsync();
        return item;
    }

    /// <summary>
    /// Always throws, so branch lists must come through GetByClinicId or GetAllSimple, which are
    /// scoped to one clinic.
    /// </summary>
    public override Task<List<ClinicBranchViewModel>> GetAll(string mangerId)
    {
        throw new Exception("you're not allowed to call this function");
    }

    public override Task<bool> Delete(int id, string managerId)
    {
        throw new Exception("you're not allowed to call this function");
    }

    /// <summary>
    /// This is a soft delete: the row stays and is flagged with the UTC time and manager id. It
    /// returns false when no branch has the id, or when the lookup or the save throws, and the
    /// error is logged with the id.
    /// </summary>
    public async Task<bool> Deactivate(int id, string managerId)
    {
        try
        {
            var item = await db.ClinicBranches.Where(s => s.ClinicBranchId == id)
                .FirstOrDefaultAsync();
            if (item is null)
            {
                return false;
            }

            item.IsDeleted = true;
            item.DeletedDate = DateTime.UtcNow;
            item.ModifiedId = managerId;
            await db.SaveChangesAsync();
            return true;
        }
        catch (Exception e)
        {
            await LogError(e, id);
            return false;
        }
    }

    public async Task<List<ClinicBranchViewModel>> GetByClinicId(int id)
    {
        var data = await db.ClinicBranches.Where(x => x.ClinicId == id).ToListAsync();
        return Mapper.Map<List<ClinicBranchViewModel>>(data);
    }
}
