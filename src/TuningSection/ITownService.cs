/*
 * Generic CRUD for Town, plus a bulk insert and a listing by state id, the same shape as the state
 * and township contracts.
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
    public interface ITownService : IBaseBusinessService<Town, TownViewModel>
    {
        Task<bool> InsertList(List<TownViewModel> list, string managerId);
        Task<List<TownViewModel>> GetAllByStateId(int stateId);
    }
}
