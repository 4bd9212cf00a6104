/*
 * One part type with the list of permission types chosen for it.
 */
using HealthyPlusCore.Enums.Table;

namespace ClinicMangerViewModel.TuningSection;

public class PartTypePermissionTypePageModel
{
    public PartTypeEnum PartTypeId { get; set; }
    public List<PermissionTypeEnum> PermissionTypeList { get; set; } = new();
}
