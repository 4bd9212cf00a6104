/*
 * Ties one UserInterfaceKey to one clinic id, with a navigation pointing back to the key.
 */
namespace HealthyPlusModel.TuningSection;

public class UserInterfaceKeyClinic
{
    public int UserInterfaceKeyClinicId { get; set; }
    public int UserInterfaceKeyId { get; set; }
    public int ClinicId { get; set; }
    public UserInterfaceKey UserInterfaceKey { get; set; } = null!;
}
