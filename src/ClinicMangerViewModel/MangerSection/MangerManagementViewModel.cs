/*
 * A manager account's fields. Id, Email, PhoneNumber, Photo and Password may be null, while
 * IsActive and RegisterDate always hold a value.
 */
namespace ClinicMangerViewModel.MangerSection;

public class MangerManagementViewModel
{
    public string? Id { get; set; }
    public string UserName { get; set; } = string.Empty;
    public string? Email { get; set; }
    public string Name { get; set; } = string.Empty;
    public string? PhoneNumber { get; set; }
    public string? Photo { get; set; }
    public bool IsActive { get; set; }
    public DateTime RegisterDate { get; set; }
    public string? Password { get; set; }
}
