/*
 * Links a MedicineId to an AlternativeId, both plain ints, one row per pair.
 */
namespace HealthyPlusModel.MedicineSection;

public class MedicineAlternative
{
    public int MedicineAlternativeId { get; set; }
    public int MedicineId { get; set; }
    public int AlternativeId { get; set; }
}
