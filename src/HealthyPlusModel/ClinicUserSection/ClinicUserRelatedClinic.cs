/*
 * Pairs a clinic user id with a clinic id, with an IsDeleted flag and a nullable DeletedDate.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserRelatedClinic
{
    public int ClinicUserRelatedClinicId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicId { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
