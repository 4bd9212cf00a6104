namespace ClinicMangerViewModel.MangerSection;

/// <summary>
/// A sign-in: a user name and password, or a refresh token from an earlier sign-in.
/// </summary>
public class TokenRequest
{
    public string? UserName { get; set; }
    public string? Password { get; set; }
    public string? RefreshToken { get; set; }
}
