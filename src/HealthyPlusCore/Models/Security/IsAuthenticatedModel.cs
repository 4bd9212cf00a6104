namespace HealthyPlusCore.Models.Security;

public class IsAuthenticatedModel
{
}
