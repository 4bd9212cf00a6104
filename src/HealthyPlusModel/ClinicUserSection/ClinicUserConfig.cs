/*
 * Holds a raw Json string for one clinic user in one clinic, told apart by TypeId. It has the same
 * shape as ClinicConfig plus ClinicUserId, and carries both the audit and clinic-code interfaces.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserConfig : IUserOperationInterface, IClinicInterface
{
    public int ClinicUserConfigId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicId { get; set; }
    public int Code { get; set; }
    public int TypeId { get; set; }
    public string Json { get; set; } = string.Empty;
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
