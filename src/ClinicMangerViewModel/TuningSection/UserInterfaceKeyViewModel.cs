/*
 * A user-interface key: Code, Secret and Name strings, a soft-delete flag and date, and the list
 * of clinic ids it covers. Its id is nullable.
 */
namespace ClinicMangerViewModel.TuningSection;

public class UserInterfaceKeyViewModel
{
    public int? UserInterfaceKeyId { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Secret { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
    public List<int> ClinicList { get; set; } = new();
}
