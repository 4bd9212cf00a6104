/*
 * A single operation applies a clinic role described by ApplyClinicRoleViewModel, with the acting
 * manager id, and returns an int.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.ClinicUserSection
{
    public interface IClinicUserApplyRoleService : IBaseService
    {
        Task<int> ApplyRole(ApplyClinicRoleViewModel model, string managerId);
    }
}
