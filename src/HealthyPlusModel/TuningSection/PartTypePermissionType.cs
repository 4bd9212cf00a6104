/*
 * Pairs a PartTypeEnum with a PermissionTypeEnum. ClinicUserPermission rows refer to it by id.
 */
using HealthyPlusCore.Enums.Table;

namespace HealthyPlusModel.TuningSection;

public class PartTypePermissionType
{
    public int PartTypePermissionTypeId { get; set; }
    public PartTypeEnum PartTypeId { get; set; }
    public PermissionTypeEnum PermissionTypeId { get; set; }
}
