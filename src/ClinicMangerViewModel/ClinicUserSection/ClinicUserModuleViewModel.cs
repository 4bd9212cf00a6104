/*
 * A clinic user's string id and a list of ClinicModule ids.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicUserModuleViewModel
{
    public string ClinicUserId { get; set; } = string.Empty;
    public List<int> ClinicModules { get; set; } = new();
}
