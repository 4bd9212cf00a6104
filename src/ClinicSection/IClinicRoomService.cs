/*
 * Covers generic CRUD for ClinicRoom plus deactivation and a clinic listing. Unlike its sibling
 * contracts, the simple listing is keyed by a list of branch ids, not one clinic id.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicSection
{
    public interface IClinicRoomService : IBaseBusinessService<ClinicRoom, ClinicRoomViewModel>
    {
        Task<bool> Deactivate(int id, string managerId);
        Task<List<ClinicRoomViewModel>> GetByClinicId(int id); 
        Task<object> GetAllRoomByBranchSimple(List<int> branchList);
    }
}
