/*
 * Generic CRUD for ClinicRole plus a listing of roles by clinic. Unlike the other GetByClinicId
 * members, this listing also takes the manager id.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicRoleService : IBaseBusinessService<ClinicRole, ClinicRoleViewModel>
    {
        Task<List<ClinicRoleViewModel>> GetByClinicId(int clinicId,string managerId);
    }
}
