/*
 * Clinic user search filters. Each filter is nullable so it can be left unset, while Skip and Take
 * are plain ints defaulting to 0.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserSearchModel
{
    public string? Name { get; set; }
    public string? Email { get; set; }
    public string? PhoneNumber { get; set; }
    public bool? IsDeleted { get; set; }
    public bool? IsActive { get; set; }
    public int? ClinicId { get; set; }
    public int? GenderId { get; set; }
    public int Skip { get; set; }
    public int Take { get; set; }
}
