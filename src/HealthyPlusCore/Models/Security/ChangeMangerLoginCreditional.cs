/*
 * Carries only the new password string.
 */
namespace HealthyPlusCore.Models.Security;

public class ChangeMangerLoginCreditional
{
    public string Password { get; set; } = string.Empty;
}
