/*
 * A township within a town, linked by TownId. It is the lowest level under Country, State and
 * Town, and carries the audit fields.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.TuningSection;

public class Township : IUserOperationInterface
{
    public int TownshipId { get; set; }
    public int TownId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
