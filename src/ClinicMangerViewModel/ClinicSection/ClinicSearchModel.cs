/*
 * Clinic search filters. Each filter is nullable so it can be left unset, dates come as From and
 * To pairs, and Skip and Take default to 0.
 */
namespace ClinicMangerViewModel.ClinicSection;

public class ClinicSearchModel
{
    public string? Name { get; set; }
    public string? Email { get; set; }
    public bool? IsActive { get; set; }
    public DateTime? ContractDateFrom { get; set; }
    public DateTime? ContractDateTo { get; set; }
    public DateTime? RenewDateFrom { get; set; }
    public DateTime? RenewDateTo { get; set; }
    public int Skip { get; set; }
    public int Take { get; set; }
}
