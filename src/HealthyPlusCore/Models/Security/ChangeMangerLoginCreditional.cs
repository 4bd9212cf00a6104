namespace HealthyPlusCore.Models.Security;

public class ChangeMangerLoginCreditional
{
}
