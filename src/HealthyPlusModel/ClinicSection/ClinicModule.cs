/*
 * Links a clinic to a module. ClinicModuleId is the id that role and user module rows point at.
 */
using HealthyPlusModel.ClinicUserSection;

namespace HealthyPlusModel.ClinicSection;

public class ClinicModule
{
    public int ClinicModuleId { get; set; }
    public int ClinicId { get; set; }
    public int ModuleId { get; set; }
    public ICollection<ClinicUserClinicModule> ClinicUserClinicModule { get; set; } = new List<ClinicUserClinicModule>();
}
