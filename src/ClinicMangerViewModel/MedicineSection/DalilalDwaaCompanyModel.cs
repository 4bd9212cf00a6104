/*
 * A company as listed by the drug directory: its key and name.
 */
namespace ClinicMangerViewModel.MedicineSection;

public class DalilalDwaaCompanyModel
{
    public int Key { get; set; }
    public string Name { get; set; } = string.Empty;
}
