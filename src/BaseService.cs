/*
 * Gives the services here their shared dependencies and two helpers: a database context, an
 * AutoMapper mapper, an error logger, the HTTP context accessor and an external-API logging
 * service. NextCode numbers records per clinic for any entity with ClinicId and Code. LogError
 * passes an exception, together with the current request, to the error logger.
 */
using AutoMapper;
using Chronicle.Services;
using HealthyPlusModel;
using HealthyPlusModel.Interface;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService
{
    public class BaseService : IBaseService
    {
        protected readonly HealthyPlusContext db;
        protected readonly IMapper Mapper;
        protected readonly IErrorLoggingService _errorLogger;
        protected readonly IHttpContextAccessor _httpContextAccessor;
        protected readonly IExternalApiLoggingService externalLogService;
        public BaseService(HealthyPlusContext context
            , IMapper mapper
            , IErrorLoggingService errorLogger
            , IHttpContextAccessor httpContextAccessor
            , IExternalApiLoggingService externalLogService)
        {
            db = context;
            Mapper = mapper;
            _errorLogger = errorLogger;
            _httpContextAccessor = httpContextAccessor;
            this.externalLogService = externalLogService;
        }
        public async Task<int> NextCode<T>(int clinicId) where T : class, IClinicInterface
        {
            // Takes the clinic's row with the highest Code and adds one, or returns 1 when the
            // clinic has no rows; for example, codes 3, 7 and 5 give 8.
            var next = await db.Set<T>().Where(s => s.ClinicId == clinicId).OrderByDescending(s => s.Code).FirstOrDefaultAsync();

            return next == null ? 1 : next.Code + 1;
        }
        public async Task LogError(Exception ex, object model = null)
        {
            // Nothing is logged when there is no current HTTP request, or when the exception is
            // null.
            if (ex != null && _httpContextAccessor.HttpContext != null)
            {
                await _errorLogger.LogErrorAsync(ex, _httpContextAccessor.HttpContext, model);
            }
        }
    }
}
