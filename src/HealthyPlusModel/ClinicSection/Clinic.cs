/*
 * A clinic row with contract and renewal dates, an optional group and optional deactivation date
 * and user id. It implements IUserOperationInterface with created and modified audit fields.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.ClinicSection;

public class Clinic : IUserOperationInterface
{
    public int ClinicId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Email { get; set; } = string.Empty;
    public bool IsActive { get; set; }
    public DateTime? DeactivateDate { get; set; }
    public string? DeactivateId { get; set; }
    public DateTime ContractDate { get; set; }
    public DateTime RenewDate { get; set; }
    public int? ClinicGroupId { get; set; }
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
