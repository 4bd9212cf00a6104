namespace HealthyPlusModel.Interface;

/// <summary>
/// Audit fields stamped on every row written through the base business service.
/// </summary>
public interface IUserOperationInterface
{
    string CreatedId { get; set; }
    DateTime CreatedDate { get; set; }
    string? ModifiedId { get; set; }
    DateTime? ModifiedDate { get; set; }
}
