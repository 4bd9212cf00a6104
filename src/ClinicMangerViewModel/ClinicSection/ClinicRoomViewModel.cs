/*
 * A room's fields from ClinicRoom without the audit fields. A room carries both a clinic id and a
 * branch id.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicRoomViewModel
{
    public int ClinicRoomId { get; set; }
    public int ClinicId { get; set; }
    public int ClinicBranchId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
