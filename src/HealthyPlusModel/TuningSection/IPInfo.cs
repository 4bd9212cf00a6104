/*
 * Stores an IP address with optional Hostname, City, Region, Country, Loc, Org, Postal and
 * Timezone strings. Only IP is required, and it starts empty rather than null.
 */
namespace HealthyPlusModel.TuningSection;

/// <summary>
/// An ipinfo.io answer kept for its address.
/// </summary>
public class IPInfo
{
    public int IPInfoId { get; set; }
    public string IP { get; set; } = string.Empty;
    public string? Hostname { get; set; }
    public string? City { get; set; }
    public string? Region { get; set; }
    public string? Country { get; set; }
    public string? Loc { get; set; }
    public string? Org { get; set; }
    public string? Postal { get; set; }
    public string? Timezone { get; set; }
}
