/*
 * Reads and bulk-inserts township records on top of the shared base service: townships are listed
 * only per town, the inherited unfiltered listing is blocked, and batches are mapped, stamped with
 * creator data and saved together, with failures logged and reported as false.
 */
using AutoMapper;
using ClinicMangerService.TuningSection;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Chronicle.Services;   

namespace ClinicMangerService.TuningSection
{
    public class TownshipService : BaseBusinessService<Township, TownshipViewModel>, ITownshipService
    {
        public TownshipService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {


        }

        public async Task<List<TownshipViewModel>> GetAllByTownId(int townId)
        {
            // Filters townships by TownId in the database and maps the rows to view models; a town
            // with no townships yields an empty list.
            var list = await db.Townships.Where(s => s.TownId == townId).ToListAsync();


            return Mapper.Map<List<TownshipViewModel>>(list);
        }

        public override Task<List<TownshipViewModel>> GetAll(string mangerId)
        {
            // Always throws, so callers must list townships through GetAllByTownId instead.
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> InsertList(List<TownshipViewModel> list, string managerId)
        {
            try
            {
                var newList = new List<Township>();

                foreach (var item in list)
                {
                    var township = Mapper.Map<Township>(item);
                    // Each entity gets the same creator id but its own UtcNow stamp, so times
                    // within one batch can differ slightly.
                    township.CreatedDate = DateTime.UtcNow;
                    township.CreatedId = managerId;
                    newList.Add(township);
                }

                // All townships are added before a single SaveChangesAsync call; an empty input
                // list saves nothing and still returns true.
                await db.Townships.AddRangeAsync(newList);

                await db.SaveChangesAsync();

                return true;
            }
            catch (Exception exception)
            {
                // The exception is logged together with the input list and not rethrown.
                await LogError(exception, list);


                return false;
            }
        }
    }

}
