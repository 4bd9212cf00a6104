/*
 * A medical operation type's id and name.
 */
namespace HealthyPlusCore.Models.MedicalOperationSection;

public class MedicalOperationTypeViewModel
{
    public int MedicalOperationTypeId { get; set; }
    public string Name { get; set; } = string.Empty;
}
