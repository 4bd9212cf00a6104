/*
 * NextCode returns an int for a clinic id and an entity type T. T must be a reference type that
 * implements IClinicInterface.
 */
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.Interface;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService
{
    public interface IBaseService
    {
        Task<int> NextCode<T>(int clinicId) where T : class, IClinicInterface;
    }

}
