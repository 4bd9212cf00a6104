/*
 * Serves clinic lockers through the generic base business service. Its unscoped GetAll and hard
 * Delete always throw. It adds clinic-scoped reads plus a soft delete that flags the locker and
 * stamps the manager and UTC time.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

public class ClinicLockerService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : BaseBusinessService<ClinicLocker, ClinicLockerViewModel>(db, mapper, errorLogger, httpContextAccessor, externalLogService), IClinicLockerService
{

    /// <summary>
    /// Projects each locker to its id and name only, returned as object; a clinic without lockers
    /// gives an empty list.
    /// </summary>
    public async Task<object> GetAllSimple( int clinicId)
    {
        var item = await db.ClinicLockers.Where(s => s.ClinicId == clinicId).Select(s =>
            new
            {
                s.ClinicLockerId,
                 s.Name,
            }).ToListAsync();
        return  item;
    }

    public override Task<bool> Delete(int id, string managerId)
    {
        throw new Exception("you're not allowed to call this function");
    }

    public override Task<List<ClinicLockerViewModel>> GetAll( string mangerId)
    {
        throw new Exception("you're not allowed to call this function");
    }
    /// <summary>
    /// Returns false for an unknown id. Only the save is inside the try, so an exception from the
    /// lookup propagates instead of being logged, while a failed save is logged with the id and
    /// returns false.
    /// </summary>
    public async Task<bool> Deactivate(int id, string managerId)
    {
        var item = await db.ClinicLockers.Where(s => s.ClinicLockerId == id)
            .FirstOrDefaultAsync();
        if (item is null)
        {
            return false;

        }
        item.IsDeleted = true;
        item.DeletedDate = DateTime.UtcNow;
        item.ModifiedId = managerId;
        try
        {
            await db.SaveChangesAsync();

            return true;
        }
        catch (Exception e)
        {
            await LogError(e, id);

            return false;
        }
    }

    public async Task<List<ClinicLockerViewModel>> GetByClinicId(int id)
    {
        var data= await db.ClinicLockers.Where(x=>x.ClinicId==id).ToListAsync();
        return Mapper.Map<List<ClinicLockerViewModel>>(data);
    }
}
