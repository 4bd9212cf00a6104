/*
 * Booking-status service: IBaseBusinessService over BookingStatus and BookingStatusViewModel.
 */
using HealthyPlusCore.Models.BookingSection;
using HealthyPlusModel.BookingSection;

namespace ClinicMangerService.BookingSection
{
    public interface IBookingStatusService : IBaseBusinessService<BookingStatus, BookingStatusViewModel>
    {
    }
}
