/*
 * A medicine with its names, image, description and a float Price, plus two link collections:
 * MedicineAlternative rows and MedicineMedicineCompany rows. Both collections start as empty
 * lists, so code reading or adding to them on a new object never meets null.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.MedicineSection;

public class Medicine : IUserOperationInterface
{
    public int MedicineId { get; set; }
    public int Key { get; set; }
    public string Title { get; set; } = string.Empty;
    public string ScientificName { get; set; } = string.Empty;
    public string TradeName { get; set; } = string.Empty;
    public string Image { get; set; } = string.Empty;
    public string Description { get; set; } = string.Empty;
    public float Price { get; set; }
    public ICollection<MedicineAlternative> MedicineAlternative { get; set; } = new List<MedicineAlternative>();
    public ICollection<MedicineMedicineCompany> MedicineMedicineCompany { get; set; } = new List<MedicineMedicineCompany>();
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
