/*
 * A named Code and Secret pair with IsDeleted, DeletedDate and audit fields. Its
 * UserInterfaceKeyClinic rows list the clinic ids tied to it, and that collection starts empty,
 * never null.
 */
using HealthyPlusModel.Interface;

namespace HealthyPlusModel.TuningSection;

public class UserInterfaceKey : IUserOperationInterface
{
    public int UserInterfaceKeyId { get; set; }
    public string Code { get; set; } = string.Empty;
    public string Secret { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public bool IsDeleted { get; set; }
    public DateTime? DeletedDate { get; set; }
    public ICollection<UserInterfaceKeyClinic> UserInterfaceKeyClinic { get; set; } = new List<UserInterfaceKeyClinic>();
    public string CreatedId { get; set; } = string.Empty;
    public DateTime CreatedDate { get; set; }
    public string? ModifiedId { get; set; }
    public DateTime? ModifiedDate { get; set; }
}
