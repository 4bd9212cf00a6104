/*
 * Pairs a clinic user's string id with one ClinicRoleId.
 */
namespace ClinicMangerViewModel.ClinicUserSection;

public class ApplyClinicRoleViewModel
{
    public string ClinicUserId { get; set; } = string.Empty;
    public int ClinicRoleId { get; set; }
}
