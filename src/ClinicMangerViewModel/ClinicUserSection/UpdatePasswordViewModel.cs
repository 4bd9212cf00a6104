/*
 * A user id and the new password, both defaulting to empty strings.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class UpdatePasswordViewModel
{
    public string UserId { get; set; } = string.Empty;
    public string Password { get; set; } = string.Empty;
}
