/*
 * Reads and bulk-inserts town records on top of the shared base service: towns are listed only per
 * state, the inherited unfiltered listing is blocked, and batches are mapped, stamped with creator
 * data and saved together, with failures logged and reported as false.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using Chronicle.Services;
using ClinicMangerService.TuningSection;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Security.Claims;

namespace ClinicMangerService.TuningSection
{
    public class TownService : BaseBusinessService<Town, TownViewModel>, ITownService
    {
        public TownService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {


        }

        /// <summary>
        /// Filters towns by StateId in the database and maps the rows to view models; a state with
        /// no towns yields an empty list.
        /// </summary>
        public async Task<List<TownViewModel>> GetAllByStateId(int stateId)
        {
            var list = await db.Towns.Where(s => s.StateId == stateId).ToListAsync();


            return Mapper.Map<List<TownViewModel>>(list);
        }

        public override Task<List<TownViewModel>> GetAll(string mangerId)
        {
            // Always throws, so callers must list towns through GetAllByStateId instead.
            throw new Exception("you're not allowed to call this function");
        }

        public async Task<bool> InsertList(List<TownViewModel> list, string managerId)
        {
            try
            {
                var newList = new List<Town>();

                foreach (var item in list)
                {
                    var town = Mapper.Map<Town>(item);
                    // Each entity gets the same creator id but its own UtcNow stamp, so times
                    // within one batch can differ slightly.
                    town.CreatedDate = DateTime.UtcNow;
                    town.CreatedId = managerId;
                    newList.Add(town);
                }

                // All towns are added before a single SaveChangesAsync call; an empty input list
                // saves nothing and still returns true.
                await db.Towns.AddRangeAsync(newList);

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
