namespace ClinicMangerViewModel.MedicineSection;

/// <summary>
/// A medicine as read from its page on the drug directory.
/// </summary>
public class DalilalDwaaModel
{
    public int Key { get; set; }
    public string Image { get; set; } = string.Empty;
    public string Title { get; set; } = string.Empty;
    public string TradeName { get; set; } = string.Empty;
    public string ScientificName { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public float Price { get; set; }
    public List<DalilalDwaaCompanyModel> MedicineCompanieKeys { get; set; } = new();
    public List<int>? MedicineAlternativeKeys { get; set; }
}
