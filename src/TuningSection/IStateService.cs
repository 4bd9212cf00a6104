/*
 * Generic CRUD for State, plus a bulk insert that reports one bool for the whole list and a
 * listing filtered by country id.
 */
using AutoMapper;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel.TuningSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.TuningSection
{
    public interface IStateService : IBaseBusinessService<State, StateViewModel>
    {
        Task<bool> InsertList(List<StateViewModel> list, string managerId);
        Task<List<StateViewModel>> GetAllByCountryId(int countryId);
    }
}
