namespace HealthyPlusCore.Helpers;

public static class DateTimeHelper
{
    /// <summary>
    /// Keeps the date and sets the time of day; null stays null.
    /// </summary>
    public static DateTime? ChangeTime(DateTime? value, int hour, int minute, int second)
    {
        if (value == null)
            return null;
        var date = value.Value;
        return new DateTime(date.Year, date.Month, date.Day, hour, minute, second, date.Kind);
    }
}
