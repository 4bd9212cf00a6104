/*
 * Marital-status service: a concrete BaseBusinessService over the MaritalStatus entity and
 * MaritalStatusViewModel with no members of its own; the constructor only passes the injected
 * dependencies to the base.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.TuningSection
{
    public class MaritalStatusService : BaseBusinessService<MaritalStatus, MaritalStatusViewModel>, IMaritalStatusService
    {
        public MaritalStatusService(HealthyPlusContext db, IMapper mapper,
                IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
            ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
    }
}
