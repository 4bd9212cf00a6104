/*
 * Tests manager accounts: inserting them through the management service and signing in by user
 * name and password for a JWT plus refresh token. It covers refresh-token rotation, search and
 * paging, photo updates, password changes, and refusing deleted or inactive managers. Each test
 * inserts its managers first, because sign-in reads the accounts that Insert stores.
 */
using System.IdentityModel.Tokens.Jwt;
using ClinicMangerService.MangerSection;
using ClinicMangerViewModel.MangerSection;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusCore.Models.Security;

namespace ClinicMangerService.Tests;

public class MangerTests
{
    /// <summary>
    /// Name and email are built from the user name, and every manager shares the default password
    /// unless one is passed.
    /// </summary>
    private static Task<MangerManagementViewModel> Insert(TestHost host, string userName, string password = "Secret#1") =>
        host.Get<IMangerManagementService>().Insert(new MangerManagementViewModel { UserName = userName, Name = userName + " Name", Email = userName + "@x.test", IsActive = true, Password = password }, "root");

    private static Task<IsAuthenticatedModel> SignIn(TestHost host, string userName, string password) =>
        host.Get<IAuthenticateService>().IsAuthenticated(new TokenRequest { UserName = userName, Password = password });

    [Fact]
    public async Task SignInIssuesATokenAndARefreshTokenThatWorksOnce()
    {
        using var host = new TestHost();
        var manger = await Insert(host, "Amira");
        var auth = host.Get<IAuthenticateService>();

        // Signing in as "AMIRA" works for "Amira", so user names match without regard to case.
        var signIn = await SignIn(host, "AMIRA", "Secret#1");
        Assert.True(signIn.IsAuthenticated);
        var claims = new JwtSecurityTokenHandler().ReadJwtToken(signIn.Token).Claims.ToList();
        Assert.Contains(claims, c => c.Type == JwtRegisteredClaimNames.Sub && c.Value == manger.Id);
        // The token's subject is the manager id, and its unique name is the lower-cased user name.
        Assert.Contains(claims, c => c.Type == JwtRegisteredClaimNames.UniqueName && c.Value == "amira");

        var refreshed = await auth.IsAuthenticated(new TokenRequest { RefreshToken = signIn.RefreshToken });
        Assert.True(refreshed.IsAuthenticated);
        // A refresh yields a new refresh token, and the old one is refused on reuse with a
        // message, so each works once.
        Assert.NotEqual(signIn.RefreshToken, refreshed.RefreshToken);
        var reused = await auth.IsAuthenticated(new TokenRequest { RefreshToken = signIn.RefreshToken });
        Assert.False(reused.IsAuthenticated);
        Assert.NotNull(reused.Message);
    }

    [Fact]
    public async Task ManagersAreSearchedPagedAndGivenNewPasswords()
    {
        using var host = new TestHost();
        var service = host.Get<IMangerManagementService>();
        var first = await Insert(host, "first");
        await Insert(host, "second");
        // A user name differing only in case counts as a duplicate, so Insert returns null.
        Assert.Null(await Insert(host, "FIRST"));

        var page = await service.Search(new MangerSearchModel { Skip = 1, Take = 1 }, "root");
        Assert.Equal(2, page.Total);
        Assert.Equal("first", Assert.Single((List<MangerManagementViewModel>)page.Data).UserName);
        Assert.Equal("second", Assert.Single((List<MangerManagementViewModel>)(await service.Search(new MangerSearchModel { Name = "sec", Take = 5 }, "root")).Data).UserName);

        Assert.True(await service.UpdatePhoto(new UpdateUserPhotoModel { Photo = "first.png" }, first.Id));
        Assert.Equal("first.png", (await service.GetById(first.Id, "root")).Photo);

        var oldSignIn = await SignIn(host, "first", "Secret#1");
        Assert.True(await service.ChangePassword(new ChangeMangerLoginCreditional { Password = "New#2" }, first.Id));
        Assert.False((await SignIn(host, "first", "Secret#1")).IsAuthenticated);
        Assert.True((await SignIn(host, "first", "New#2")).IsAuthenticated);
        // A refresh token issued before the password change no longer works afterwards.
        Assert.False((await host.Get<IAuthenticateService>().IsAuthenticated(new TokenRequest { RefreshToken = oldSignIn.RefreshToken })).IsAuthenticated);
    }

    [Fact]
    public async Task WrongPasswordAndDeletedOrInactiveManagersCannotSignIn()
    {
        using var host = new TestHost();
        var service = host.Get<IMangerManagementService>();
        var deleted = await Insert(host, "gone");
        var inactive = await Insert(host, "idle");

        Assert.False((await SignIn(host, "idle", "wrong")).IsAuthenticated);
        // A refresh token taken before deletion is refused once the manager is deleted.
        var refresh = (await SignIn(host, "gone", "Secret#1")).RefreshToken;
        Assert.True(await service.Delete(deleted.Id, "root"));
        Assert.False((await SignIn(host, "gone", "Secret#1")).IsAuthenticated);
        Assert.False((await host.Get<IAuthenticateService>().IsAuthenticated(new TokenRequest { RefreshToken = refresh })).IsAuthenticated);
        inactive.IsActive = false;
        // Setting IsActive false through Edit is enough to block sign-in.
        await service.Edit(inactive, "root");
        Assert.False((await SignIn(host, "idle", "Secret#1")).IsAuthenticated);
        Assert.False(await service.Delete("nobody", "root"));
    }
}
