/*
 * Tests the services that assign modules to clinics, clinic users and clinic roles, each test on
 * its own fresh TestHost database. ClinicWithModules seeds a clinic, saves three modules for it
 * through IClinicModuleService and adds one user, so the user and role tests work with
 * clinic-module link ids rather than raw module ids. Each save test saves a set, reads back every
 * row with its IsSelected flag, then saves a smaller set and checks that it replaces the earlier
 * set rather than adding to it. The apply-role tests check that a role's modules and permissions
 * overwrite the user's own, and that a foreign role or unknown user gets -1 with nothing written.
 */
using ClinicMangerService.ClinicSection;
using ClinicMangerService.ClinicUserSection;
using ClinicMangerViewModel.ClinicSection;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusModel.ClinicUserSection;
using HealthyPlusModel.ClinicSection;

namespace ClinicMangerService.Tests;

public class ModuleTests
{
    /// <summary>
    /// Keeps only the rows flagged IsSelected and sorts their ids, so the assertions do not depend
    /// on the order the read returns rows in.
    /// </summary>
    private static List<int> Selected(IEnumerable<SP_GetUserModule> rows) => rows.Where(r => r.IsSelected).Select(r => r.ClinicModuleId).Order().ToList();

    /// <summary>A clinic with three modules saved for it, and a user of that clinic.</summary>
    private static (int ClinicId, List<int> ClinicModules, string UserId) ClinicWithModules(TestHost host)
    {
        var clinicId = host.AddClinic("North");
        // The helper is synchronous, so the save is waited on; it links all three new modules,
        // giving the clinic three clinic-module rows.
        host.Get<IClinicModuleService>().Save(new ClinicModuleViewModel { ClinicId = clinicId, Modules = host.AddModules("a", "b", "c") }, "m").Wait();
        var user = new ClinicUser { Id = Guid.NewGuid().ToString(), Name = "u", UserName = "u", NormalizedUserName = "U", ClinicId = clinicId };
        host.Db.ClinicUsers.Add(user);
        host.Db.SaveChanges();
        // Returns ClinicModuleId values of the link rows, sorted ascending, because the user and
        // role services take those ids and not ModuleId.
        return (clinicId, host.Db.ClinicModules.Where(c => c.ClinicId == clinicId).Select(c => c.ClinicModuleId).Order().ToList(), user.Id);
    }

    [Fact]
    public async Task ClinicModulesAreSavedAndReadThroughTheProcedure()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicModuleService>();
        var clinicId = host.AddClinic("North");
        var modules = host.AddModules("a", "b", "c");

        // The first save returns 2, the number of modules passed in.
        Assert.Equal(2, await service.Save(new ClinicModuleViewModel { ClinicId = clinicId, Modules = [modules[0], modules[1]] }, "m"));
        var rows = await service.GetClinicModule(clinicId);
        // The read lists every module in the database, here the three just added, whether linked
        // or not; IsSelected marks the linked ones.
        Assert.Equal(modules, rows.Select(r => r.ModuleId).Order());
        Assert.Equal([modules[0], modules[1]], rows.Where(r => r.IsSelected).Select(r => r.ModuleId).Order());

        // Saving only the second module must remove the first one's link, leaving exactly one
        // selected row.
        await service.Save(new ClinicModuleViewModel { ClinicId = clinicId, Modules = [modules[1]] }, "m");
        Assert.Equal([modules[1]], (await service.GetClinicModule(clinicId)).Where(r => r.IsSelected).Select(r => r.ModuleId));
    }

    [Fact]
    public async Task UserModulesAreSavedAndReadThroughTheProcedure()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserModuleService>();
        var (clinicId, modules, userId) = ClinicWithModules(host);

        await service.Save(new ClinicUserModuleViewModel { ClinicUserId = userId, ClinicModules = [modules[0], modules[2]] }, "m");
        var rows = await service.GetClinicUserModule(clinicId, userId);
        // One row per clinic module, three in all, selected or not.
        Assert.Equal(3, rows.Count);
        Assert.Equal([modules[0], modules[2]], Selected(rows));

        // A smaller set replaces the earlier one, so modules[0] drops out.
        await service.Save(new ClinicUserModuleViewModel { ClinicUserId = userId, ClinicModules = [modules[2]] }, "m");
        Assert.Equal([modules[2]], Selected(await service.GetClinicUserModule(clinicId, userId)));
    }

    [Fact]
    public async Task RoleModulesAreSavedAndReadThroughTheProcedure()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicRoleModuleService>();
        var (clinicId, modules, _) = ClinicWithModules(host);
        // The role is inserted for the same clinic that is later passed to GetClinicRoleModule.
        var role = await host.Get<IClinicRoleService>().Insert(new ClinicRoleViewModel { ClinicId = clinicId, NameAr = "r", IsActive = true }, "m");

        // Save returns 2, the number of clinic modules passed in.
        Assert.Equal(2, await service.Save(new ClinicRoleModuleViewModel { ClinicRoleId = role.ClinicRoleId, ClinicModules = [modules[0], modules[1]] }, "m"));
        var rows = await service.GetClinicRoleModule(clinicId, role.ClinicRoleId);
        Assert.Equal(modules, rows.Select(r => r.ClinicModuleId).Order());
        Assert.Equal([modules[0], modules[1]], Selected(rows));

        await service.Save(new ClinicRoleModuleViewModel { ClinicRoleId = role.ClinicRoleId, ClinicModules = [modules[1]] }, "m");
        Assert.Equal([modules[1]], Selected(await service.GetClinicRoleModule(clinicId, role.ClinicRoleId)));
    }

    [Fact]
    public async Task ApplyRoleReplacesTheUsersModulesAndPermissions()
    {
        using var host = new TestHost();
        var (clinicId, modules, userId) = ClinicWithModules(host);
        var role = await host.Get<IClinicRoleService>().Insert(new ClinicRoleViewModel { ClinicId = clinicId, NameAr = "r", IsActive = true }, "m");
        await host.Get<IClinicRoleModuleService>().Save(new ClinicRoleModuleViewModel { ClinicRoleId = role.ClinicRoleId, ClinicModules = [modules[1], modules[2]] }, "m");
        // The role's permission 7 and the user's own permission 3 differ, so the later assertions
        // can tell which set survived.
        await host.Get<IClinicRolePermissionService>().Save(new ClinicRolePermissionSaveViewModel { ClinicRolePermissions = [new() { ClinicRoleId = role.ClinicRoleId, PartTypePermissionTypeId = 7 }] }, "m");
        await host.Get<IClinicUserModuleService>().Save(new ClinicUserModuleViewModel { ClinicUserId = userId, ClinicModules = [modules[0]] }, "m");
        await host.Get<IClinicUserPermissionService>().Save(new ClinicUserPermissionSaveViewModel { ClinicUserPermissions = [new() { ClinicUserId = userId, PartTypePermissionTypeId = 3 }] }, "m");
        // The clinic unticks the role's second module; the role's link to it goes with it.
        var kept = host.Db.ClinicModules.Where(c => c.ClinicModuleId != modules[2]).Select(c => c.ModuleId).ToList();
        // Saving the clinic's modules without modules[2] removes that link, so the role is left
        // holding only modules[1].
        await host.Get<IClinicModuleService>().Save(new ClinicModuleViewModel { ClinicId = clinicId, Modules = kept }, "m");

        // A positive result means the role was applied.
        Assert.True(await host.Get<IClinicUserApplyRoleService>().ApplyRole(new ApplyClinicRoleViewModel { ClinicUserId = userId, ClinicRoleId = role.ClinicRoleId }, "m") > 0);

        // The user's own modules[0] is gone, and only modules[1] comes from the role, because the
        // role lost modules[2] when the clinic dropped it.
        Assert.Equal([modules[1]], Selected(await host.Get<IClinicUserModuleService>().GetClinicUserModule(clinicId, userId)));
        // The user's permission 3 has been replaced by the role's 7.
        Assert.Equal([7], (await host.Get<IClinicUserPermissionService>().GetClinicUserPermission(userId, "m")).Select(p => p.PartTypePermissionTypeId));
        // The user row now records the applied role.
        Assert.Equal(role.ClinicRoleId, host.Db.ClinicUsers.Single().ClinicRoleId);
    }

    [Fact]
    public async Task ApplyRoleRefusesARoleOfAnotherClinicOrAnUnknownUser()
    {
        using var host = new TestHost();
        var (_, modules, userId) = ClinicWithModules(host);
        // The role belongs to a second clinic, South, while the user belongs to North.
        var otherRole = await host.Get<IClinicRoleService>().Insert(new ClinicRoleViewModel { ClinicId = host.AddClinic("South"), NameAr = "r", IsActive = true }, "m");
        await host.Get<IClinicRoleModuleService>().Save(new ClinicRoleModuleViewModel { ClinicRoleId = otherRole.ClinicRoleId, ClinicModules = [modules[0]] }, "m");
        var applyRole = host.Get<IClinicUserApplyRoleService>();

        // A role from another clinic is refused with -1.
        Assert.Equal(-1, await applyRole.ApplyRole(new ApplyClinicRoleViewModel { ClinicUserId = userId, ClinicRoleId = otherRole.ClinicRoleId }, "m"));
        // An unknown user id is refused with -1 as well.
        Assert.Equal(-1, await applyRole.ApplyRole(new ApplyClinicRoleViewModel { ClinicUserId = "nobody", ClinicRoleId = otherRole.ClinicRoleId }, "m"));
        // Neither refused call wrote anything: no user module links and no role set on the user.
        Assert.Empty(host.Db.ClinicUserClinicModules);
        Assert.Null(host.Db.ClinicUsers.Single().ClinicRoleId);
    }
}
