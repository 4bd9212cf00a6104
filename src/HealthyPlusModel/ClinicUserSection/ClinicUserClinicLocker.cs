/*
 * Pairs a clinic user id with a clinic locker id, with an IsDeleted flag and a nullable
 * DeletedDate.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserClinicLocker
{
    public int ClinicUserClinicLockerId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicLockerId { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
