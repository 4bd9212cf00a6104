/*
 * A room row tied to both a clinic and a branch, with a soft-delete flag and nullable delete date.
 * It also carries created and modified audit fields for IUserOperationInterface.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.ClinicSection;

public class ClinicRoom : IUserOperationInterface
{
    public int ClinicRoomId { get; set; }
    public int ClinicId { get; set; }
    public int ClinicBranchId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
