using ClinicMangerViewModel.MedicineSection;
using HealthyPlusCore.Helper;
using HealthyPlusCore.Repository.Interface;
using HealthyPlusModel.MedicineSection;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;
using static HealthyPlusCore.Helper.WelmelioConstant;

namespace ClinicMangerService.MedicineSection.Helper
{
    public interface IMedicineHelper
    {
        /// <summary>
        /// Fetches by key, passing the manager id along, and returns a DalilalDwaaModel.
        /// </summary>
        Task<DalilalDwaaModel> GetFromDalilalDwaa(int key, string mangerId);
    }
}
