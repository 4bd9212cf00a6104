/*
 * Serves clinic groups entirely through the generic base business service, with the group entity
 * and view model as its type arguments and no members of its own.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

public class ClinicGroupService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : BaseBusinessService<ClinicGroup, ClinicGroupViewModel>(db, mapper, errorLogger, httpContextAccessor, externalLogService), IClinicGroupService
{

}
