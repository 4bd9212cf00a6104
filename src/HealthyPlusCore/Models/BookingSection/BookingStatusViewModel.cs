/*
 * A booking status's id and name, without audit fields.
 */
namespace HealthyPlusCore.Models.BookingSection;

public class BookingStatusViewModel
{
    public int BookingStatusId { get; set; }
    public string Name { get; set; } = string.Empty;
}
