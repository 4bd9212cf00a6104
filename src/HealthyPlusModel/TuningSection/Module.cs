/*
 * A node of the module tree. ParentId names the parent and is null for a root, and Children holds
 * the modules that point here, as configured in HealthyPlusContext.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.TuningSection;

public class Module : IUserOperationInterface
{
    public int ModuleId { get; set; }
    public int? ParentId { get; set; }
    public string Name { get; set; } = string.Empty;
    public ICollection<Module> Children { get; set; } = new List<Module>();
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
