namespace ClinicMangerViewModel.MangerSection;

public class TokenRequest
{
}
