/*
 * Heard-about-us service: a concrete BaseBusinessService over the HeardAboutUs entity and
 * HeardAboutUsViewModel with no members of its own; the constructor only passes the injected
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
    public class HeardAboutUsService : BaseBusinessService<HeardAboutUs, HeardAboutUsViewModel>, IHeardAboutUsService
    {
        public HeardAboutUsService(HealthyPlusContext db, IMapper mapper,
                IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
            ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
    }
}
