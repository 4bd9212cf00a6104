namespace HealthyPlusModel.ClinicUserSection;

/// <summary>
/// A row of dbo.SP_GetUserModule and dbo.SP_GetRoleModule: a module of the clinic, and whether the user or role has it.
/// </summary>
public class SP_GetUserModule
{
    public int ClinicModuleId { get; set; }
    public int ModuleId { get; set; }
    public int? ParentId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsSelected { get; set; }
}
