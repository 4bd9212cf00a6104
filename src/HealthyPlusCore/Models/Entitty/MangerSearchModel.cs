namespace HealthyPlusCore.Models.Entitty;

public class MangerSearchModel
{
}
