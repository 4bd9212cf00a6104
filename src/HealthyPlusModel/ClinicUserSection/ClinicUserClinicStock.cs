/*
 * Pairs a clinic user id with a clinic stock id, with an IsDeleted flag and a nullable
 * DeletedDate.
 */
namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUserClinicStock
{
    public int ClinicUserClinicStockId { get; set; }
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicStockId { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
