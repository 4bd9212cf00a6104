namespace HealthyPlusModel.MangerSection;

public class MangerRefreshToken
{
}
