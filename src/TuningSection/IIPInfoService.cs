/*
 * Looks up IPInfo for an address string, with the manager id.
 */
using HealthyPlusModel.TuningSection;
using System.Net.Http;
using System.Threading.Tasks;

namespace ClinicMangerService.TuningSection
{
    public interface IIPInfoService
    {
        Task<IPInfo> IPInfo(string ip, string mangerId);
    }
}
