/*
 * A medicine company name with an int Key and audit fields. MedicineMedicineCompany rows join it
 * to medicines by MedicineCompanyId.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.MedicineSection;

public class MedicineCompany : IUserOperationInterface
{
    public int MedicineCompanyId { get; set; }
    public int Key { get; set; }
    public string Name { get; set; } = string.Empty;
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
