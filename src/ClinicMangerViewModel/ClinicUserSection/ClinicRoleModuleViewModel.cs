namespace ClinicMangerViewModel.ClinicUserSection;

public class ClinicRoleModuleViewModel
{
}
