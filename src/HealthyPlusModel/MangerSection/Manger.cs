namespace HealthyPlusModel.MangerSection;

public class Manger
{
}
