namespace HealthyPlusModel.Interface;

/// <summary>
/// A row numbered by Code within its clinic.
/// </summary>
public interface IClinicInterface
{
    int ClinicId { get; }
    int Code { get; }
}
