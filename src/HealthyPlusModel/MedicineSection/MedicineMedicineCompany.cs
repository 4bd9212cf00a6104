/*
 * A join row between a medicine and a company, given by their two ids.
 */
namespace HealthyPlusModel.MedicineSection;

public class MedicineMedicineCompany
{
    public int MedicineMedicineCompanyId { get; set; }
    public int MedicineId { get; set; }
    public int MedicineCompanyId { get; set; }
}
