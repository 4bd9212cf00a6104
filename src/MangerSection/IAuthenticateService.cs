/*
 * Authenticates either from a token request or from an already loaded Manger entity. Both
 * overloads return IsAuthenticatedModel, and the contract does not extend IBaseService.
 */
using AutoMapper;
using ClinicMangerViewModel.MangerSection;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusCore.Models.Security;
using HealthyPlusModel.MangerSection;
using Microsoft.EntityFrameworkCore;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Threading.Tasks;

namespace ClinicMangerService.MangerSection
{
    public interface IAuthenticateService
    {
        Task<IsAuthenticatedModel> IsAuthenticated(TokenRequest request);
        Task<IsAuthenticatedModel> IsAuthenticated(Manger user);
    }
}
