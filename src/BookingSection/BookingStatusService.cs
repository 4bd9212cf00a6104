/*
 * Provides booking-status data operations entirely through the inherited BaseBusinessService, with
 * BookingStatus as the entity and BookingStatusViewModel as the view model, and adds no members of
 * its own.
 */
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Microsoft.IdentityModel.Tokens;
using HealthyPlusModel.BookingSection;
using HealthyPlusCore.Models.BookingSection;
using AutoMapper;
using Chronicle.Services;
using Microsoft.AspNetCore.Http;

namespace ClinicMangerService.BookingSection
{
    public class BookingStatusService : BaseBusinessService<BookingStatus, BookingStatusViewModel>, IBookingStatusService
    {
        /// <summary>
        /// Passes every injected dependency straight to the base constructor, and the class keeps
        /// no state of its own.
        /// </summary>
        public BookingStatusService(HealthyPlusModel.HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
    }
}
