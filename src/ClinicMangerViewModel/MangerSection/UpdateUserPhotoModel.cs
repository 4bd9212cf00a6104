/*
 * Holds only a nullable Photo string for a photo update.
 */
namespace ClinicMangerViewModel.MangerSection;

public class UpdateUserPhotoModel
{
    public string? Photo { get; set; }
}
