/*
 * A named medical operation type with audit fields. HealthyPlusContext registers it directly in
 * OnModelCreating rather than through a DbSet property.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.MedicalOperationSection;

public class MedicalOperationType : IUserOperationInterface
{
    public int MedicalOperationTypeId { get; set; }
    public string Name { get; set; } = string.Empty;
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
