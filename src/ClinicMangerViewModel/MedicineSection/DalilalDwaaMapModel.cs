/*
 * Holds a single Id and nothing else.
 */
namespace ClinicMangerViewModel.MedicineSection;

public class DalilalDwaaMapModel
{
    public int Id { get; set; }
}
