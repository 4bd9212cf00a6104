namespace ClinicMangerViewModel.MangerSection;

public class UpdateUserPhotoModel
{
}
