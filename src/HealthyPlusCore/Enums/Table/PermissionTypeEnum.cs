/*
 * Actions a permission can grant, numbered 1 to 4. PartTypePermissionType pairs one of them with a
 * part type.
 */
namespace HealthyPlusCore.Enums.Table;

public enum PermissionTypeEnum
{
    View = 1,
    Add = 2,
    Edit = 3,
    Delete = 4
}
