/*
 * State service over State and StateViewModel. States can only be read for one country at a time,
 * because the general listing is blocked, and they can be inserted in bulk, each stamped with its
 * creation time and creator.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
namespace ClinicMangerService.TuningSection
{
    public class StateService : BaseBusinessService<State, StateViewModel>, IStateService
    {
        public StateService(HealthyPlusContext db, IMapper mapper,
                 IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
            ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        public async Task<List<StateViewModel>> GetAllByCountryId(int countryId)
        {
            // Returns only the states of the given country, or an empty list when there are none.
            var data = await db.States.Where(s => s.CountryId == countryId).ToListAsync();
            return Mapper.Map<List<StateViewModel>>(data);
        }
        public override Task<List<StateViewModel>> GetAll(string mangerId)
        {
            // Every call throws, so GetAllByCountryId is the way to read states.
            throw new Exception("you're not allowed to call this function");
        }
        /// <summary>
        /// Each item is mapped and stamped with the current UTC time and the manager id, then all
        /// of them are added and saved in one SaveChangesAsync. If that save fails, none are stored
        /// and the method returns false; an empty list saves nothing and returns true.
        /// </summary>
        public async Task<bool> InsertList(List<StateViewModel> list, string managerId)
        {
            try
            {
                var mapped = new List<State>();
                foreach (var item in list)
                {
                    var model = Mapper.Map<State>(item);
                    model.CreatedDate = DateTime.UtcNow;
                    model.CreatedId = managerId;
                    mapped.Add(model);
                }
                await db.States.AddRangeAsync(mapped);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, list);
                return false;
            }
        }
    }
}
