/*
 * Generic read-only listing that takes no manager id and, unlike the other base contracts, does
 * not extend IBaseService.
 */
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.Interface;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService
{
    public interface IBaseSystemLookupService<T1, T2>
    {
        Task<List<T2>> GetAll();

    }
}
