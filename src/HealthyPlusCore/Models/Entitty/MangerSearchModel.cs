/*
 * Manager search filters; each filter is nullable, and Skip and Take default to 0.
 */
namespace HealthyPlusCore.Models.Entitty;

public class MangerSearchModel
{
    public string? Name { get; set; }
    public string? Email { get; set; }
    public bool? IsActive { get; set; }
    public bool? IsDeleted { get; set; }
    public int Skip { get; set; }
    public int Take { get; set; }
}
