/*
 * A locker's fields: those of ClinicLocker, less its created and modified audit fields.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicLockerViewModel
{
    public int ClinicLockerId { get; set; }
    public int ClinicId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
}
