/*
 * Runs the clinic-part services through one shared scenario: branches, rooms, lockers, stocks and
 * patient file worker tokens. The same scenario then checks the clinic service for editing, soft
 * deactivation, search filters and paging, sister-clinic groups and rooms listed by branch.
 * Reflection reads properties by name, ignoring case, so one helper fits every view model type.
 * The scenario runs insert, edit, read and deactivate in that order. A final test checks that
 * unknown ids are refused and that GetAll and Delete throw on every service.
 */
using System.Reflection;
using ClinicMangerService.ClinicSection;
using ClinicMangerService.PatientSection;
using ClinicMangerViewModel.ClinicSection;
using ClinicMangerViewModel.PatientSection;
using HealthyPlusModel.ClinicSection;

namespace ClinicMangerService.Tests;

public class ClinicPartTests
{
    /// <summary>
    /// A property name that the type lacks makes GetProperty return null, and the GetValue call
    /// then throws.
    /// </summary>
    private static object? Get(object o, string name) => o.GetType().GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance)!.GetValue(o);

    /// <summary>
    /// Sorting the names makes the assertions independent of the order the services return rows in.
    /// </summary>
    private static List<string> Names(object list) => ((IEnumerable<object>)list).Select(o => (string)Get(o, "Name")!).Order().ToList();

    /// <summary>
    /// Inserts A and B for the clinic and X for another, renames A through Edit, reads them by id,
    /// by clinic and in the simple list, then deactivates A and sees it flagged but still listed.
    /// </summary>
    private static async Task RunPart<TE, TV>(TestHost host, IBaseBusinessService<TE, TV> service, Func<string, int, int, TV> make,
        Func<int, Task<List<TV>>> byClinic, Func<int, Task<object>> simple, Func<int, string, Task<bool>> deactivate) where TV : class
    {
        var clinicId = host.AddClinic("North");
        var a = await service.Insert(make("A", 0, clinicId), "m");
        await service.Insert(make("B", 0, clinicId), "m");
        // The row under a second clinic checks that the by-clinic and simple lists filter by
        // clinic.
        await service.Insert(make("X", 0, host.AddClinic("South")), "m");
        // The key name is built from the entity type, so ClinicBranch is read from its
        // ClinicBranchId property.
        var id = (int)Get(a, typeof(TE).Name + "Id")!;

        // Passing the id that Insert assigned makes Edit update that row instead of adding one.
        await service.Edit(make("A2", id, clinicId), "m");
        Assert.Equal("A2", Get(await service.GetById(id, "m"), "Name"));
        Assert.Equal(["A2", "B"], Names(await byClinic(clinicId)));
        Assert.Equal(["A2", "B"], Names(await simple(clinicId)));

        Assert.True(await deactivate(id, "m"));
        // Ordered by name, A2 is flagged deleted and B is not, so deactivation only marks the row.
        Assert.Equal([true, false], (await byClinic(clinicId)).OrderBy(v => Get(v, "Name")).Select(v => (bool)Get(v, "IsDeleted")!));
        // The simple list still shows the deactivated A2.
        Assert.Equal(["A2", "B"], Names(await simple(clinicId)));
    }

    [Fact]
    public async Task BranchesRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicBranchService>();
        await RunPart(host, s, (n, id, c) => new ClinicBranchViewModel { ClinicBranchId = id, ClinicId = c, Name = n }, s.GetByClinicId, s.GetAllSimple, s.Deactivate);
    }

    [Fact]
    public async Task RoomsRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicRoomService>();
        // The clinic id is also used as the branch id, so listing rooms for branch c finds exactly
        // the rooms made for clinic c.
        await RunPart(host, s, (n, id, c) => new ClinicRoomViewModel { ClinicRoomId = id, ClinicId = c, ClinicBranchId = c, Name = n }, s.GetByClinicId, c => s.GetAllRoomByBranchSimple([c]), s.Deactivate);
    }

    [Fact]
    public async Task LockersRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicLockerService>();
        await RunPart(host, s, (n, id, c) => new ClinicLockerViewModel { ClinicLockerId = id, ClinicId = c, Name = n }, s.GetByClinicId, s.GetAllSimple, s.Deactivate);
    }

    [Fact]
    public async Task StocksRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicStockService>();
        await RunPart(host, s, (n, id, c) => new ClinicStockViewModel { ClinicStockId = id, ClinicId = c, Name = n }, s.GetByClinicId, s.GetAllSimple, s.Deactivate);
    }

    [Fact]
    public async Task PatientFileWorkerTokensRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IPatientFileWorkerTokenService>();
        await RunPart(host, s, (n, id, c) => new PatientFileWorkerTokenViewModel { PatientFileWorkerTokenId = id, ClinicId = c, Name = n }, s.GetByClinicId, s.GetAllSimple, s.Deactivate);
    }

    [Fact]
    public async Task ClinicsRunThroughTheService()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicService>();
        var a = await s.Insert(new ClinicViewModel { Name = "A", Email = "a@c.test", IsActive = true }, "m");
        await s.Insert(new ClinicViewModel { Name = "B", Email = "b@c.test", IsActive = true }, "m");

        a.Name = "A2";
        await s.Edit(a, "m");
        Assert.Equal("A2", (await s.GetById(a.ClinicId, "m")).Name);
        Assert.Equal(["A2", "B"], Names(await s.GetAllSimple()));

        Assert.True(await s.Deactivate(a.ClinicId, "m"));
        // Search returns Data untyped, so it has to be cast to the clinic view model list.
        var found = (List<ClinicViewModel>)(await s.Search(new ClinicSearchModel { Take = 10 })).Data;
        Assert.Equal([false, true], found.OrderBy(c => c.Name).Select(c => c.IsActive));
        // Deactivation stores the acting user's id in DeactivateId.
        Assert.Equal("m", found.Single(c => c.ClinicId == a.ClinicId).DeactivateId);
        Assert.Equal(["A2", "B"], Names(await s.GetAllSimple()));
    }

    /// <summary>
    /// Clinics are seeded straight through the DbContext so the test controls the active flag and
    /// both dates.
    /// </summary>
    private static void AddClinic(TestHost host, string name, bool active, DateTime contract, DateTime renew)
    {
        host.Db.Clinics.Add(new Clinic { Name = name, Email = name + "@c.test", IsActive = active, ContractDate = contract, RenewDate = renew, CreatedId = "seed" });
        host.Db.SaveChanges();
    }

    [Fact]
    public async Task ClinicSearchFiltersCountsAndPages()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicService>();
        AddClinic(host, "Nile one", true, new DateTime(2024, 3, 5, 14, 0, 0), new DateTime(2025, 1, 1));
        AddClinic(host, "Nile two", false, new DateTime(2024, 3, 6, 9, 0, 0), new DateTime(2025, 3, 1));
        AddClinic(host, "Delta", true, new DateTime(2024, 3, 4), new DateTime(2025, 2, 1));
        async Task<List<string>> Find(ClinicSearchModel m)
        {
            // A Take of 0 is replaced by 10 so filter-only queries still return rows.
            m.Take = m.Take == 0 ? 10 : m.Take;
            return ((List<ClinicViewModel>)(await s.Search(m)).Data).Select(c => c.Name).ToList();
        }

        // All three expected orders match the latest renew date first: Nile two, then Delta, then
        // Nile one.
        Assert.Equal(["Nile two", "Nile one"], await Find(new ClinicSearchModel { Name = "Nile" }));
        Assert.Equal(["Delta", "Nile one"], await Find(new ClinicSearchModel { IsActive = true }));
        // Nile one was contracted at 14:00, which is before the From hour, and after the To moment
        // at midnight, yet it is still found. So the range is expected to compare whole days, with
        // To covering its full day.
        Assert.Equal(["Nile one"], await Find(new ClinicSearchModel { ContractDateFrom = new DateTime(2024, 3, 5, 18, 0, 0), ContractDateTo = new DateTime(2024, 3, 5) }));

        var page = await s.Search(new ClinicSearchModel { Skip = 1, Take = 1 });
        // Total counts every match, not just the one-row page; skipping one row in renew order
        // leaves Delta.
        Assert.Equal(3, page.Total);
        Assert.Equal(["Delta"], ((List<ClinicViewModel>)page.Data).Select(c => c.Name));
    }

    [Fact]
    public async Task SisterClinicsAreTheOthersOfTheGroup()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicService>();
        // The second argument puts North, South and East in group 1 and West in group 2.
        var north = host.AddClinic("North", 1);
        host.AddClinic("South", 1);
        host.AddClinic("East", 1);
        host.AddClinic("West", 2);

        // The sister list for North holds the other members of its group and never North itself.
        Assert.Equal(["East", "South"], Names(await s.GetSisterClinic(north, "m")));
        // A clinic added without a group number has no sisters.
        Assert.Empty(await s.GetSisterClinic(host.AddClinic("Alone"), "m"));
    }

    [Fact]
    public async Task RoomsAreListedForTheGivenBranches()
    {
        using var host = new TestHost();
        var s = host.Get<IClinicRoomService>();
        foreach (var (name, branch) in new[] { ("R1", 1), ("R2", 2), ("R3", 3) })
            await s.Insert(new ClinicRoomViewModel { ClinicId = 1, ClinicBranchId = branch, Name = name }, "m");

        Assert.Equal(["R1", "R3"], Names(await s.GetAllRoomByBranchSimple([1, 3])));
        // An empty branch list gives an empty result rather than every room.
        Assert.Empty((IEnumerable<object>)await s.GetAllRoomByBranchSimple([]));
    }

    [Fact]
    public async Task UnknownIdsAreRefusedAndBlockedCallsStillThrow()
    {
        using var host = new TestHost();
        var clinics = host.Get<IClinicService>();
        var branches = host.Get<IClinicBranchService>();
        var rooms = host.Get<IClinicRoomService>();
        var lockers = host.Get<IClinicLockerService>();
        var stocks = host.Get<IClinicStockService>();
        var tokens = host.Get<IPatientFileWorkerTokenService>();
        // Deactivating an id that does not exist returns false instead of throwing.
        Assert.False(await clinics.Deactivate(99, "m"));
        foreach (var deactivate in new Func<int, string, Task<bool>>[] { branches.Deactivate, rooms.Deactivate, lockers.Deactivate, stocks.Deactivate, tokens.Deactivate })
            Assert.False(await deactivate(99, "m"));

        Func<Task>[] blocked = [() => clinics.GetAll("m"), () => clinics.Delete(1, "m"), () => branches.GetAll("m"), () => branches.Delete(1, "m"),
            () => rooms.GetAll("m"), () => rooms.Delete(1, "m"), () => lockers.GetAll("m"), () => lockers.Delete(1, "m"),
            () => stocks.GetAll("m"), () => stocks.Delete(1, "m"), () => tokens.GetAll("m"), () => tokens.Delete(1, "m")];
        foreach (var call in blocked)
            Assert.Equal("you're not allowed to call this function", (await Assert.ThrowsAsync<Exception>(call)).Message);
    }
}
