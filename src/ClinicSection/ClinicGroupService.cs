using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.Services.BaseBusinessService;
using ClinicMangerViewModel.ClinicSection;
using DraleTecModel;
using DraleTecModel.ClinicSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

/// <summary>
/// Clinic groups use the base service's operations unchanged.
/// </summary>
public class ClinicGroupService(DraleTecContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : BaseBusinessService<ClinicGroup, ClinicGroupViewModel>(db, mapper, errorLogger, httpContextAccessor, externalLogService), IClinicGroupService
{

}
