/*
 * Generic CRUD for Medicine, plus refresh operations from DalilalDwaa data, either for one
 * medicine by id or key, or in bulk over a key range.
 */
using AutoMapper;
using ClinicMangerViewModel.MedicineSection;
using ClinicMangerService.MedicineSection.Helper;
using HealthyPlusModel.MedicineSection;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.MedicineSection
{
    public interface IMedicineService : IBaseBusinessService<Medicine, MedicineViewModel>
    {
        /// <summary>
        /// Returns a bare Task, so the bulk run reports no result to the caller.
        /// </summary>
        Task UpdateAllMedicine(string mangerId, bool skipIfFounded, int stratKey, int endKey);
        Task<MedicineViewModel> UpdateFromDalilalDwaaById(int id, string mangerId);
        Task<MedicineViewModel> UpdateFromDalilalDwaaByKey(int key, string mangerId);
    }
}
