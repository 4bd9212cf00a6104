/*
 * Clinic-wide counterpart of ClinicUserConfig: a Json string per clinic, told apart by TypeId and
 * numbered by Code, with the four audit fields of IUserOperationInterface.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.ConfigurationSection;

public class ClinicConfig : IUserOperationInterface, IClinicInterface
{
    public int ClinicConfigId { get; set; }
    public int ClinicId { get; set; }
    public int Code { get; set; }
    public int TypeId { get; set; }
    public string Json { get; set; } = string.Empty;
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
