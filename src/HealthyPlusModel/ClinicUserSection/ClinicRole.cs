/*
 * A role row scoped to one clinic, with a name and active flag. It also carries created and
 * modified audit fields for IUserOperationInterface.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.ClinicUserSection;

public class ClinicRole : IUserOperationInterface
{
    public int ClinicRoleId { get; set; }
    public int ClinicId { get; set; }
    public string NameAr { get; set; } = string.Empty;
    public bool IsActive { get; set; }
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
