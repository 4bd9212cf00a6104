/*
 * Tests the clinic user service and the role, permission and per-user config services against a
 * test database. A clinic user links to branches, stocks, rooms and lockers of its own clinic, to
 * other related clinics, to an optional restricted doctor and to medical specialities. The tests
 * check that inserts clean the id lists and that bad links refuse the whole write. They check that
 * edits soft-delete and revive links, and that search filters and pages. They check which status
 * and password changes remove refresh tokens. The helpers seed places and doctors straight into
 * the DbContext and keep every id list in the kind order branches, stocks, rooms, lockers.
 */
using ClinicMangerService.ClinicUserSection;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusCore.Enums.Table;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.ClinicUserSection;
using HealthyPlusModel.DoctorSection;

namespace ClinicMangerService.Tests;

public class ClinicUserTests
{
    /// <summary>
    /// Four empty lists, one for each kind, for users that link to no places.
    /// </summary>
    private static readonly int[][] None = [[], [], [], []];

    /// <summary>
    /// Unlike the case-insensitive reader in the part tests, this lookup needs the exact property
    /// name.
    /// </summary>
    private static List<object?> Column(object rows, string name) => ((IEnumerable<object>)rows).Select(r => r.GetType().GetProperty(name)!.GetValue(r)).ToList();

    /// <summary>Adds two branches, stocks, rooms and lockers to the clinic; returns their ids by kind.</summary>
    private static int[][] Places(TestHost host, int clinicId)
    {
        // Two rounds of the four kinds give eight rows, where index modulo 4 is 0 for a branch, 1
        // for a stock, 2 for a room and 3 for a locker.
        var rows = Enumerable.Range(0, 2).SelectMany(_ => new object[]
        {
            new ClinicBranch { ClinicId = clinicId }, new ClinicStock { ClinicId = clinicId }, new ClinicRoom { ClinicId = clinicId }, new ClinicLocker { ClinicId = clinicId },
        }).ToList();
        host.Db.AddRange(rows);
        host.Db.SaveChanges();
        // The rows are typed as object, so each generated key is read through the change tracker
        // by the "<Type>Id" name. GroupBy keeps the order in which keys first appear, giving
        // p[kind][0..1], for example p[0] holding both branch ids.
        return rows.Select((r, i) => (i % 4, (int)host.Db.Entry(r).Property(r.GetType().Name + "Id").CurrentValue!)).GroupBy(t => t.Item1, t => t.Item2).Select(g => g.ToArray()).ToArray();
    }

    private static int AddDoctor(TestHost host, int clinicId, string name, bool active = true)
    {
        var doctor = new Doctor { ClinicId = clinicId, Name = name, IsActive = active };
        host.Db.Doctors.Add(doctor);
        host.Db.SaveChanges();
        return doctor.DoctorId;
    }

    /// <summary>
    /// The name doubles as the user name and the email prefix; the trailing clinic ids become the
    /// related clinics.
    /// </summary>
    private static ClinicUserViewModel User(string name, int clinicId, int[][] p, int? doctor = null, params int[] clinics) => new()
    {
        Name = name, UserName = name, Email = name + "@Clinic.test", ClinicId = clinicId, IsActive = true, Password = "pw", RestrictedDoctorId = doctor, ClinicsList = [.. clinics],
        ClinicUserBranchesList = [.. p[0]], ClinicUserStocksList = [.. p[1]], ClinicUserRoomsList = [.. p[2]], ClinicUserLockersList = [.. p[3]],
    };

    /// <summary>
    /// The lists come back in the same kind order as Places, so they can be compared directly with
    /// its result.
    /// </summary>
    private static List<int>[] Links(ClinicUserViewModel u) => [u.ClinicUserBranchesList, u.ClinicUserStocksList, u.ClinicUserRoomsList, u.ClinicUserLockersList];

    [Fact]
    public async Task ClinicUserIsInsertedReadAndOffersTheClinicsActiveDoctors()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserService>();
        var (north, south) = (host.AddClinic("North"), host.AddClinic("South"));
        var p = Places(host, north);
        var doctor = AddDoctor(host, north, "Zaki");
        AddDoctor(host, north, "Adel");
        AddDoctor(host, north, "Idle", false);
        AddDoctor(host, south, "Other");
        var model = User("Mona", north, p, doctor, south);
        model.ClinicUserMedicalSpecialityList = [MedicalSpecialityEnum.Dentistry, MedicalSpecialityEnum.Pediatrics];

        var user = (await service.Insert(model, "m"))!;

        Assert.Equal(("mona", "mona@clinic.test", doctor), (user.UserName, user.Email, user.RestrictedDoctorId));
        Assert.Equal([south], user.ClinicsList);
        Assert.Equal(p, Links(user).Select(l => l.Order().ToArray()));
        Assert.Equal([MedicalSpecialityEnum.Dentistry, MedicalSpecialityEnum.Pediatrics], user.ClinicUserMedicalSpecialityList.Order());
        Assert.NotNull(host.Db.ClinicUsers.Single().PasswordHash);
        // Only active doctors of the given clinic are offered, sorted by name, so Idle and South's
        // Other are left out.
        Assert.Equal(["Adel", "Zaki"], Column(await service.GetActiveDoctorsByClinic(north), "Name"));
    }

    [Fact]
    public async Task InsertCleansTheIdListsAndRefusesLinksOutsideTheClinicWritingNothing()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserService>();
        var (north, south) = (host.AddClinic("North"), host.AddClinic("South"));
        var p = Places(host, north);
        var q = Places(host, south);
        // Related clinics south, south, -3 are expected to shrink to just south.
        var clean = User("a", north, None, null, south, south, -3);
        // The branch list b1, b1, 0, -1, b0 is expected to become b1, b0, keeping first order and
        // dropping duplicates, zero and negative ids.
        clean.ClinicUserBranchesList = [p[0][1], p[0][1], 0, -1, p[0][0]];
        var user = (await service.Insert(clean, "m"))!;
        Assert.Equal([p[0][1], p[0][0]], user.ClinicUserBranchesList);
        Assert.Equal([south], user.ClinicsList);

        // Each of four users adds one id of one kind that belongs to South's places.
        var refused = Enumerable.Range(0, 4).Select(kind => User("b", north, p.Select((ids, k) => k == kind ? [.. ids, q[k][0]] : ids).ToArray())).ToList();
        // This user lists its own clinic among its related clinics.
        refused.Add(User("c", north, p, null, south, north));
        // The restricted doctor is inactive, belongs to another clinic, or does not exist (999).
        foreach (var doctor in new[] { AddDoctor(host, north, "idle", false), AddDoctor(host, south, "other"), 999 })
            refused.Add(User("d", north, p, doctor));
        foreach (var model in refused)
            Assert.Null(await service.Insert(model, "m"));

        var db = host.Db;
        // Only the first, cleaned user remains, with its two branch links and one related clinic,
        // so no refused insert left partial rows.
        Assert.Equal([1, 2, 0, 0, 0, 1], [db.ClinicUsers.Count(), db.ClinicUserClinicBranchs.Count(), db.ClinicUserClinicStocks.Count(), db.ClinicUserClinicRooms.Count(), db.ClinicUserClinicLockers.Count(), db.ClinicUserRelatedClinics.Count()]);
    }

    [Fact]
    public async Task EditSoftDeletesDroppedLinksRevivesReAddedOnesAndReplacesSpecialities()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserService>();
        var (north, south, east) = (host.AddClinic("North"), host.AddClinic("South"), host.AddClinic("East"));
        var p = Places(host, north);
        var model = User("Mona", north, p, null, south, east);
        model.ClinicUserMedicalSpecialityList = [MedicalSpecialityEnum.Dentistry, MedicalSpecialityEnum.Pediatrics];
        var user = (await service.Insert(model, "m"))!;

        var second = p.Select(ids => ids[1]).ToArray();
        // The edit keeps only the second id of each kind and only East as a related clinic.
        var edit = User("Mona A", north, [.. second.Select(id => new[] { id })], null, east);
        edit.Id = user.Id;
        edit.ClinicUserMedicalSpecialityList = [MedicalSpecialityEnum.Pediatrics, MedicalSpecialityEnum.Dermatology];
        var edited = (await service.Edit(edit, "m"))!;

        // The user name follows the new name in lower case, while NormalizedEmail is the
        // upper-cased email.
        Assert.Equal(("Mona A", "mona a", "MONA A@CLINIC.TEST"), (edited.Name, edited.UserName, host.Db.ClinicUsers.Single().NormalizedEmail));
        Assert.Equal([east], edited.ClinicsList);
        Assert.Equal(second, Links(edited).Select(l => l.Single()));
        Assert.Equal([MedicalSpecialityEnum.Dermatology, MedicalSpecialityEnum.Pediatrics], edited.ClinicUserMedicalSpecialityList.Order());
        var db = host.Db;
        // All counts stay at 2 after the edit, so dropped links stay in the table as soft-deleted
        // rows.
        Assert.Equal([2, 2, 2, 2, 2], [db.ClinicUserRelatedClinics.Count(), db.ClinicUserClinicBranchs.Count(), db.ClinicUserClinicStocks.Count(), db.ClinicUserClinicRooms.Count(), db.ClinicUserClinicLockers.Count()]);

        // Re-adding South and both branches must not raise the counts, which shows the old rows
        // are revived instead of new ones inserted.
        edit.ClinicsList = [south, east];
        edit.ClinicUserBranchesList = [.. p[0]];
        edited = (await service.Edit(edit, "m"))!;
        Assert.Equal([south, east], edited.ClinicsList.Order());
        Assert.Equal(p[0], edited.ClinicUserBranchesList.Order());
        Assert.Equal((2, 2), (db.ClinicUserClinicBranchs.Count(), db.ClinicUserRelatedClinics.Count()));

        // A stock from South's places cannot be linked, so the edit returns null.
        edit.ClinicUserStocksList = [Places(host, south)[1][0]];
        Assert.Null(await service.Edit(edit, "m"));
        edit.RestrictedDoctorId = AddDoctor(host, south, "other");
        Assert.Null(await service.Edit(edit, "m"));
        // A model without an Id, and one whose Id matches no user, both return null.
        Assert.Null(await service.Edit(User("ghost", north, p), "m"));
        edit.Id = "nobody";
        Assert.Null(await service.Edit(edit, "m"));
    }

    [Fact]
    public async Task SearchFiltersAndPages()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserService>();
        foreach (var name in new[] { "Amal", "Badr", "Dina" })
        {
            var model = User(name, host.AddClinic(name), None);
            (model.PhoneNumber, model.IsActive) = (name == "Badr" ? "0100" : "0122", name != "Dina");
            await service.Insert(model, "m");
        }
        async Task<List<object?>> Names(ClinicUserSearchModel m) => Column((await service.Search(m)).Data, "Name");

        var page = await service.Search(new ClinicUserSearchModel { Skip = 1, Take = 1 });
        Assert.Equal(3, page.Total);
        // ClinicName comes from the user's clinic, and each clinic here is named after its user.
        Assert.Equal(["Badr"], Column(page.Data, "ClinicName"));
        Assert.Equal(["Dina"], await Names(new() { Email = "na@", Take = 9 }));
        Assert.Equal(["Badr"], await Names(new() { PhoneNumber = "010", Take = 9 }));
        Assert.Equal(["Dina"], await Names(new() { IsActive = false, Take = 9 }));
        Assert.Equal(["Amal"], await Names(new() { Name = "Am", ClinicId = host.Db.Clinics.Single(c => c.Name == "Amal").ClinicId, IsDeleted = false, Take = 9 }));
        // No user is deleted, so asking for deleted users finds none even with a matching name.
        Assert.Empty(await Names(new() { Name = "Am", IsDeleted = true, Take = 9 }));
    }

    [Fact]
    public async Task PasswordChangeDeactivationAndDeletionRemoveTheUsersRefreshTokens()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserService>();
        var clinicId = host.AddClinic("North");
        var users = new List<string>();
        foreach (var name in new[] { "a", "b", "c", "d" })
            users.Add((await service.Insert(User(name, clinicId, None), "m"))!.Id!);
        // Each user gets one refresh token so removals can be traced per user.
        host.Db.ClinicUserRefreshTokens.AddRange(users.Select(id => new ClinicUserRefreshToken { ClinicUserId = id }));
        host.Db.SaveChanges();
        var oldHash = host.Db.ClinicUsers.Single(u => u.Id == users[0]).PasswordHash;
        List<string> Holders() => host.Db.ClinicUserRefreshTokens.Select(t => t.ClinicUserId).Order().ToList();

        // A request with no password and one for an unknown user both return false.
        Assert.False(await service.UpdatePassword(new() { UserId = users[0] }, "m"));
        Assert.False(await service.UpdatePassword(new() { UserId = "nobody", Password = "new" }, "m"));
        // Setting a user active leaves all four tokens in place.
        Assert.True(await service.SetActiveStatus(users[1], true, "m"));
        Assert.Equal(4, Holders().Count);
        // A password change stores a new hash and drops only that user's tokens.
        Assert.True(await service.UpdatePassword(new() { UserId = users[0], Password = "new" }, "m"));
        Assert.NotEqual(oldHash, host.Db.ClinicUsers.Single(u => u.Id == users[0]).PasswordHash);
        Assert.Equal(users[1..].Order(), Holders());
        // Setting a user inactive, and deactivating a user, each drop that user's tokens, leaving
        // only the fourth user's.
        Assert.True(await service.SetActiveStatus(users[1], false, "m"));
        Assert.True(await service.DeactiveClinicUser(users[2], "m"));
        Assert.Equal([users[3]], Holders());
        Assert.False(await service.SetActiveStatus("nobody", false, "m"));
        Assert.False(await service.DeactiveClinicUser("nobody", "m"));
        // SetActiveStatus false clears IsActive, while DeactiveClinicUser sets IsDeleted and
        // leaves IsActive true.
        Assert.Equal([(true, false), (false, false), (true, true)], users[..3].Select(id => host.Db.ClinicUsers.Single(u => u.Id == id)).Select(u => (u.IsActive, u.IsDeleted)));
    }

    [Fact]
    public async Task RolesAreInsertedEditedListedByNameAndDeleted()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicRoleService>();
        var north = host.AddClinic("North");
        var nurse = (await service.Insert(new() { ClinicId = north, NameAr = "nurse" }, "m"))!;
        await service.Insert(new() { ClinicId = north, NameAr = "clerk" }, "m");
        await service.Insert(new() { ClinicId = host.AddClinic("South"), NameAr = "admin" }, "m");

        nurse.NameAr = "doctor";
        Assert.Equal("doctor", (await service.Edit(nurse, "m"))!.NameAr);
        Assert.Equal("doctor", (await service.GetById(nurse.ClinicRoleId, "m"))!.NameAr);
        // Roles are listed by name for the given clinic only, so South's admin is absent.
        Assert.Equal(["clerk", "doctor"], (await service.GetByClinicId(north, "m")).Select(r => r.NameAr));
        // Editing or deleting an unknown role id fails softly with null or false.
        Assert.Null(await service.Edit(new() { ClinicRoleId = 999, NameAr = "x" }, "m"));
        Assert.False(await service.Delete(999, "m"));
        Assert.True(await service.Delete(nurse.ClinicRoleId, "m"));
        Assert.Equal(["clerk"], (await service.GetByClinicId(north, "m")).Select(r => r.NameAr));
    }

    [Fact]
    public async Task RoleAndUserPermissionsAreAddedAndTheListedIdsDeleted()
    {
        using var host = new TestHost();
        var roles = host.Get<IClinicRolePermissionService>();
        var users = host.Get<IClinicUserPermissionService>();
        ClinicRolePermissionViewModel R(int role, int type) => new() { ClinicRoleId = role, PartTypePermissionTypeId = type };
        ClinicUserPermissionViewModel U(string user, int type) => new() { ClinicUserId = user, PartTypePermissionTypeId = type };
        // Role permissions for two roles are saved in one call; reading role 1 returns its type
        // ids 5 and 6 in that order.
        await roles.Save(new() { ClinicRolePermissions = [R(1, 5), R(1, 6), R(2, 5)] }, "m");
        await users.Save(new() { ClinicUserPermissions = [U("u", 5), U("u", 6), U("v", 5)] }, "m");
        var (role, user) = (await roles.GetClinicRolePermission(1, "m"), await users.GetClinicUserPermission("u", "m"));
        Assert.Equal([5, 6], role.Select(p => p.PartTypePermissionTypeId));
        Assert.Equal([5, 6], user.Select(p => p.PartTypePermissionTypeId));

        // role[0] is resent unchanged, 7 is added, and role[1] is deleted next to an unknown id
        // 999 that causes no failure.
        Assert.Equal(2, await roles.Save(new() { ClinicRolePermissions = [role[0], R(1, 7)], ClinicRolePermissions_Deleted = [role[1].ClinicRolePermissionId, 999] }, "m"));
        Assert.Equal(2, await users.Save(new() { ClinicUserPermissions = [user[0], U("u", 7)], ClinicUserPermissions_Deleted = [user[1].ClinicUserPermissionId, 999] }, "m"));
        Assert.Equal([role[0].PartTypePermissionTypeId, 7], (await roles.GetClinicRolePermission(1, "m")).Select(p => p.PartTypePermissionTypeId));
        Assert.Equal([user[0].PartTypePermissionTypeId, 7], (await users.GetClinicUserPermission("u", "m")).Select(p => p.PartTypePermissionTypeId));
    }

    [Fact]
    public async Task UserConfigsGetTheNextCodeOfTheClinicUpdateByCodeAndDeleteOnEmptyJson()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicUserConfigService>();
        var north = host.AddClinic("North");
        await service.Save([new() { ClinicId = host.AddClinic("South"), TypeId = 1, Json = "{}" }], "w", "m");

        // Codes count within a clinic, so North starts at 1 even though South already has a code
        // 1; the user id comes from the argument "u".
        var saved = (await service.Save([new() { ClinicId = north, TypeId = 1, Json = "a" }, new() { ClinicId = north, TypeId = 2, Json = "b" }], "u", "m"))!;
        Assert.Equal([(1, 1, "u"), (2, 2, "u")], saved.Select(c => (c.Code, c.TypeId, c.ClinicUserId)));

        (saved[0].Json, saved[1].Json) = ("a2", "");
        // Emptying saved[1]'s Json deletes it, and the new TypeId 3 entry without Json is not kept
        // either, so only code 1 comes back.
        var after = (await service.Save([.. saved, new() { ClinicUserId = "u", ClinicId = north, TypeId = 3 }], "u", "m"))!;
        Assert.Equal([(1, "a2")], after.Select(c => (c.Code, c.Json)));
        // User w's config in another clinic is untouched by u's saves.
        Assert.Equal(1, (await service.GetClinicUserConfig("w")).Single().Code);

        var theirs = (await service.Save([new() { ClinicId = north, TypeId = 4, Json = "v" }], "v", "m"))!.Single();
        // u sends v's code with new Json and also v's config id with no Json. Neither changes v's
        // row, so u ends up with its own new entry.
        var mine = (await service.Save([new() { ClinicId = north, TypeId = 4, Code = theirs.Code, Json = "u" }, new() { ClinicUserConfigId = theirs.ClinicUserConfigId, ClinicUserId = "v", ClinicId = north, TypeId = 4 }], "u", "m"))!;
        Assert.Equal(["a2", "u"], mine.Select(c => c.Json));
        Assert.Equal("v", (await service.GetClinicUserConfig("v")).Single().Json);
    }
}
