namespace HealthyPlusCore.Models.Security;

public class IsValidUserModel
{
}
