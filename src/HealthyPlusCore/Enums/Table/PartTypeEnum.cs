/*
 * Parts of the system that permissions apply to, numbered from 1.
 */
namespace HealthyPlusCore.Enums.Table;

public enum PartTypeEnum
{
    Patient = 1,
    Booking = 2,
    Invoice = 3
}
