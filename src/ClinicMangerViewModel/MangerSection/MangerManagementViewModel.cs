namespace ClinicMangerViewModel.MangerSection;

public class MangerManagementViewModel
{
}
