/*
 * A single lookup returns a DalilalDwaaModel for an int key, together with the acting manager id.
 */
using ClinicMangerViewModel.MedicineSection;
using HealthyPlusModel.MedicineSection;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.MedicineSection.Helper
{
    public interface IMedicineHelper
    {
        Task<DalilalDwaaModel> GetFromDalilalDwaa(int key, string mangerId);
    }
}
