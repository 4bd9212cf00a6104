/*
 * Reads and flags clinic rooms on top of the generic BaseBusinessService for ClinicRoom and
 * ClinicRoomViewModel. The base Delete and GetAll are overridden to throw. Rooms are instead
 * marked deleted through Deactivate and listed by clinic or by branch. Deactivate changes the
 * tracked entity and saves, reporting the outcome as a bool.
 */
using Microsoft.AspNetCore.Http;
using Chronicle.Services;
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using System.Data;


using DateOnly = System.DateOnly;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

 public class ClinicRoomService : BaseBusinessService<ClinicRoom, ClinicRoomViewModel>, IClinicRoomService
    {
      
        public ClinicRoomService(HealthyPlusContext db,IMapper mapper, IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor
          ,IExternalApiLoggingService externalLogService)
            : base(db,mapper, errorLogger, httpContextAccessor,externalLogService) { }
         /// <summary>
         /// Every call throws, closing the base delete path; Deactivate flags the row instead.
         /// </summary>
         public override Task<bool> Delete(int id, string managerId)
        {
          throw new Exception("you're not allowed to call this function");
        }

    
        public override Task<List<ClinicRoomViewModel>> GetAll(string mangerId)
        {
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> Deactivate(int id, string managerId)
        {

            // An unknown id returns false before any change is saved.
            var item=await db.ClinicRooms.Where(s=> s.ClinicRoomId ==id).FirstOrDefaultAsync();
            if(item == null) {
            
              return false;
            
            }


            // The row is kept and marked deleted, with the UTC time and the manager id recorded.
            item.IsDeleted = true;
            item.DeletedDate = DateTime.UtcNow;
            item.ModifiedId = managerId;


            try
            {
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, id);
                return false;
            }

        }

        public async Task<List<ClinicRoomViewModel>> GetByClinicId(int id)
        {
            // AutoMapper maps the full entities to view models; a clinic with no rooms yields an
            // empty list.
            var data=await db.ClinicRooms.Where(x => x.ClinicId == id)
                                 .ToListAsync();
            return Mapper.Map<List<ClinicRoomViewModel>>(data);
        }
       /// <summary>
       /// Only the id and name are returned, as an anonymous list typed as object.
       /// branchList.Contains filters on ClinicBranchId, so an empty branch list gives an empty
       /// result.
       /// </summary>
       public async Task<object> GetAllRoomByBranchSimple(List<int> branchList)
        {
            return await db.ClinicRooms
                .Where(s => branchList.Contains(s.ClinicBranchId))
                .Select(s => new
                { ClinicRoomId = s.ClinicRoomId, Name = s.Name }
                )
                .ToListAsync();
        }
    }
