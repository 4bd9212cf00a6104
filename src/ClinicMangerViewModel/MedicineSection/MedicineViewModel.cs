/*
 * A medicine, close to DalilalDwaaModel in shape. Companies holds plain int ids where that model
 * holds company models, and Alternatives holds whole MedicineViewModel objects instead of keys, so
 * alternatives can nest.
 */
namespace ClinicMangerViewModel.MedicineSection;

public class MedicineViewModel
{
    public int MedicineId { get; set; }
    public int Key { get; set; }
    public string Title { get; set; } = string.Empty;
    public string ScientificName { get; set; } = string.Empty;
    public string TradeName { get; set; } = string.Empty;
    public string Image { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public float Price { get; set; }
    public List<int> Companies { get; set; } = new();
    public List<MedicineViewModel> Alternatives { get; set; } = new();
}
