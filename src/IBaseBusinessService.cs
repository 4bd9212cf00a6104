/*
 * Generic CRUD contract for the entity services. T2 is the view model passed and returned. T1
 * appears in no member signature. Every member takes the acting manager id, and Insert and Edit
 * return the view model.
 */
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel.Interface;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ClinicMangerService
{
    public interface IBaseBusinessService<T1, T2> : IBaseService
    {
        Task<List<T2>> GetAll(string mangerId);
        Task<T2> GetById(int id, string managerId);
        Task<T2> Insert(T2 model, string managerId);
        Task<T2> Edit(T2 model, string managerId);
        Task<bool> Delete(int id, string managerId);  
    }
}
