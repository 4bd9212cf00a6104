/*
 * A clinic user row keyed by a string Id. It holds both raw and normalized user name and email, a
 * password hash, profile and soft-delete fields, and its home ClinicId with optional role and
 * restricted doctor ids. It belongs to one Clinic through a navigation and owns link collections
 * to related clinics, branches, stocks, rooms, lockers and medical specialities.
 */
using HealthyPlusModel.ClinicSection;

namespace HealthyPlusModel.ClinicUserSection;

public class ClinicUser
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public string NormalizedUserName { get; set; } = string.Empty;
    public string? Email { get; set; }
    public string? NormalizedEmail { get; set; }
    /// <summary>
    /// Only a hash is held here; the entity has no plain password field.
    /// </summary>
    public string? PasswordHash { get; set; }
    public string? PhoneNumber { get; set; }
    public string? Note { get; set; }
    public string? Photo { get; set; }
    public int GenderId { get; set; }
    public DateTime? BirthDate { get; set; }
    public DateTime RegisterDate { get; set; }
    public bool IsActive { get; set; }
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
    public int ClinicId { get; set; }
    public int? ClinicRoleId { get; set; }
    public int? RestrictedDoctorId { get; set; }
    /// <summary>
    /// Set to null! only to satisfy nullable checks; the reference holds a value only once it is
    /// loaded or assigned.
    /// </summary>
    public Clinic Clinic { get; set; } = null!;
    /// <summary>
    /// Every link collection starts as an empty list, so items can be added before the user is
    /// saved.
    /// </summary>
    public ICollection<ClinicUserRelatedClinic> ClinicUserRelatedClinic { get; set; } = new List<ClinicUserRelatedClinic>();
    public ICollection<ClinicUserClinicBranch> ClinicUserClinicBranch { get; set; } = new List<ClinicUserClinicBranch>();
    public ICollection<ClinicUserClinicStock> ClinicUserClinicStock { get; set; } = new List<ClinicUserClinicStock>();
    public ICollection<ClinicUserClinicRoom> ClinicUserClinicRoom { get; set; } = new List<ClinicUserClinicRoom>();
    public ICollection<ClinicUserClinicLocker> ClinicUserClinicLocker { get; set; } = new List<ClinicUserClinicLocker>();
    public ICollection<ClinicUserMedicalSpeciality> ClinicUserMedicalSpeciality { get; set; } = new List<ClinicUserMedicalSpeciality>();
}
