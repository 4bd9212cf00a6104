/*
 * Pairs a clinic user id with a clinic room id, with an IsDeleted flag and a nullable DeletedDate.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserClinicRoom
{
    public int ClinicUserClinicRoomId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicRoomId { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
