/*
 * A clinic user as passed to the user services: ClinicUser's plain fields plus a Password and id
 * lists for related clinics, branches, stocks, rooms and lockers. It also lists medical
 * specialities as enum values. Every list starts empty, so callers can leave out any they don't
 * use.
 */
using HealthyPlusCore.Enums.Table;

namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserViewModel
{
    /// <summary>
    /// Nullable here, while ClinicUser.Id is a non-null string.
    /// </summary>
    public string? Id { get; set; }
    public string Name { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Note { get; set; }
    public string? Photo { get; set; }
    /// <summary>
    /// ClinicUser has no Password field, only PasswordHash.
    /// </summary>
    public string? Password { get; set; }
    public int GenderId { get; set; }
    public DateTime? BirthDate { get; set; }
    public DateTime RegisterDate { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
    public int ClinicId { get; set; }
    public int? ClinicRoleId { get; set; }
    public int? RestrictedDoctorId { get; set; }
    public List<int> ClinicsList { get; set; } = new();
    public List<int> ClinicUserBranchesList { get; set; } = new();
    public List<int> ClinicUserStocksList { get; set; } = new();
    public List<int> ClinicUserRoomsList { get; set; } = new();
    public List<int> ClinicUserLockersList { get; set; } = new();
    public List<MedicalSpecialityEnum> ClinicUserMedicalSpecialityList { get; set; } = new();
}
