/*
 * A Total count with Data typed as object, defaulting to a new object.
 */
namespace HealthyPlusCore.Models;

public class SearchResponseViewModel
{
    public int Total { get; set; }
    public object Data { get; set; } = new();
}
