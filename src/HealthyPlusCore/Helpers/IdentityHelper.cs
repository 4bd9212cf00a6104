using Microsoft.AspNetCore.Identity;

namespace HealthyPlusCore.Helpers;

public static class IdentityHelper
{
    private static readonly PasswordHasher<object> Hasher = new();

    /// <summary>
    /// Hashes a password with ASP.NET Core Identity's hasher (salted PBKDF2).
    /// </summary>
    public static string HashPassword(string password)
    {
        return Hasher.HashPassword(null!, password);
    }

    /// <summary>
    /// Whether the password matches a hash made by HashPassword.
    /// </summary>
    public static bool VerifyPassword(string passwordHash, string password)
    {
        return Hasher.VerifyHashedPassword(null!, passwordHash, password) != PasswordVerificationResult.Failed;
    }
}
