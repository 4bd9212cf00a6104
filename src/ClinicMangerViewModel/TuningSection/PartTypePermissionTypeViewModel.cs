/*
 * One row pairing a part type with a permission type, both as enum values.
 */
using HealthyPlusCore.Enums.Table;

namespace ClinicMangerViewModel.TuningSection;

public class PartTypePermissionTypeViewModel
{
    public int PartTypePermissionTypeId { get; set; }
    public PartTypeEnum PartTypeId { get; set; }
    public PermissionTypeEnum PermissionTypeId { get; set; }
}
