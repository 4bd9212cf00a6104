/*
 * Surname service: a concrete BaseBusinessService over the Surname entity and SurnameViewModel
 * with no members of its own; the constructor only passes the injected dependencies to the base.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.PatientSection.Lookup;
using Microsoft.AspNetCore.Http;

namespace ClinicMangerService.TuningSection
{
    public class SurnameService : BaseBusinessService<Surname, SurnameViewModel>, ISurnameService
    {
        public SurnameService(HealthyPlusContext db, IMapper mapper,
                IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
            ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
    }
}
