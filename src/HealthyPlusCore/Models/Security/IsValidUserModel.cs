/*
 * A validity flag with the matching Manger entity, which is nullable.
 */
using HealthyPlusModel.MangerSection;

namespace HealthyPlusCore.Models.Security;

public class IsValidUserModel
{
    public bool IsValid { get; set; }
    public Manger? Manger { get; set; }
}
