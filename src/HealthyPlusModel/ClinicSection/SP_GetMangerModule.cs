namespace HealthyPlusModel.ClinicSection;

/// <summary>
/// A row of dbo.SP_GetMangerModule: every module, and whether the clinic has it.
/// </summary>
public class SP_GetMangerModule
{
    public int ModuleId { get; set; }
    public int? ParentId { get; set; }
    public string Name { get; set; } = string.Empty;
    public bool IsSelected { get; set; }
}
