/*
 * Generic CRUD for Township, plus a list insert returning one bool and a listing filtered by town
 * id. It extends the country-to-state and state-to-town filters shown alongside.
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
    public interface ITownshipService : IBaseBusinessService<Township, TownshipViewModel>
    {
        Task<bool> InsertList(List<TownshipViewModel> list, string managerId);
        Task<List<TownshipViewModel>> GetAllByTownId(int townId);
    }
}
