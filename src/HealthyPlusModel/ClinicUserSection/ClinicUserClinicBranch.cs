/*
 * Pairs a clinic user id with a clinic branch id, with an IsDeleted flag and a nullable
 * DeletedDate.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserClinicBranch
{
    public int ClinicUserClinicBranchId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicBranchId { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
