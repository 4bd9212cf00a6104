/*
 * Validates manager credentials and persists refresh tokens: it saves a MangerRefreshToken,
 * fetches one by token string, and removes one by token string, reporting an int.
 */
using HealthyPlusCore.Models.Security;
using HealthyPlusModel.MangerSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Threading.Tasks;

namespace ClinicMangerService.MangerSection
{
    public interface IMangerService : IBaseService
    {
        Task<IsValidUserModel> IsValidUser(string username, string password);
        Task<int> SaveRefreshToken(MangerRefreshToken refresh);
        Task<MangerRefreshToken> GetRefreshToken(string token);
        Task<int> RemoveRefreshToken(string token);
    }

}
