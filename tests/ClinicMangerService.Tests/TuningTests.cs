/*
 * Tests the tuning services: a read-only lookup, the module tree's edit and delete rules, batch
 * inserts of states, towns and townships with reads by parent, the part-type and speciality
 * operations that replace one key's set, and user interface keys with their clinic lists. Each
 * test builds its own TestHost, so ids in its fresh database start from the first inserted row;
 * the batch test leans on that when it uses state id 1 and 2 and town id 1. Results are sorted
 * before comparing wherever the service's order is not part of what is tested.
 */
using ClinicMangerService.ClinicSection;
using ClinicMangerService.MedicalOperationSection;
using ClinicMangerService.TuningSection;
using ClinicMangerViewModel.ClinicSection;
using ClinicMangerViewModel.MedicalOperationSection;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusCore.Enums.Table;
using HealthyPlusModel.ClinicUserSection;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService.Tests;

public class TuningTests
{
    [Fact]
    public async Task ReadOnlyLookupListsEveryRow()
    {
        using var host = new TestHost();
        host.Db.AddRange(new Country { Name = "Egypt", CreatedId = "m" }, new Country { Name = "Oman", CreatedId = "m" });
        host.Db.SaveChanges();

        // The lookup service is generic over the entity and its view model; GetAll returns both
        // rows, sorted by name here.
        var rows = await host.Get<IBaseSystemLookupService<Country, CountryViewModel>>().GetAll();
        Assert.Equal(["Egypt", "Oman"], rows.Select(c => c.Name).Order());
    }

    [Fact]
    public async Task ModuleEditRefusesADescendantAsParent()
    {
        using var host = new TestHost();
        var service = host.Get<IModuleService>();
        // Insert returns a nullable view model, hence the null-forgiving operator on later uses.
        var root = await service.Insert(new ModuleViewModel { Name = "root" }, "m");
        var child = await service.Insert(new ModuleViewModel { Name = "child", ParentId = root!.ModuleId }, "m");
        var grandchild = await service.Insert(new ModuleViewModel { Name = "grandchild", ParentId = child!.ModuleId }, "m");
        var other = await service.Insert(new ModuleViewModel { Name = "other" }, "m");

        Assert.Equal(4, (await service.GetAll("m")).Count);
        // Making root a child of its own grandchild would close the loop root, child, grandchild,
        // root, so Edit returns null and root keeps a null ParentId.
        Assert.Null(await service.Edit(new ModuleViewModel { ModuleId = root.ModuleId, Name = "loop", ParentId = grandchild!.ModuleId }, "m"));
        Assert.Null((await service.GetById(root.ModuleId, "m")).ParentId);
        // A module cannot be its own parent either; child keeps root as its parent.
        Assert.Null(await service.Edit(new ModuleViewModel { ModuleId = child.ModuleId, Name = "self", ParentId = child.ModuleId }, "m"));
        Assert.Equal(root.ModuleId, (await service.GetById(child.ModuleId, "m")).ParentId);
        // An unknown id returns null.
        Assert.Null(await service.Edit(new ModuleViewModel { ModuleId = 999, Name = "none" }, "m"));

        // Moving root under an unrelated module is allowed, and both the new parent and the new
        // name are saved.
        var moved = await service.Edit(new ModuleViewModel { ModuleId = root.ModuleId, Name = "moved", ParentId = other!.ModuleId }, "m");
        Assert.Equal(other.ModuleId, moved!.ParentId);
        Assert.Equal("moved", (await service.GetById(root.ModuleId, "m")).Name);
    }

    [Fact]
    public async Task ModuleDeleteRefusesAParentAndRemovesALeafWithItsLinks()
    {
        using var host = new TestHost();
        var service = host.Get<IModuleService>();
        var clinicId = host.AddClinic("North");
        var parent = await service.Insert(new ModuleViewModel { Name = "parent" }, "m");
        var leaf = await service.Insert(new ModuleViewModel { Name = "leaf", ParentId = parent!.ModuleId }, "m");
        await host.Get<IClinicModuleService>().Save(new ClinicModuleViewModel { ClinicId = clinicId, Modules = [parent.ModuleId, leaf!.ModuleId] }, "m");
        var link = host.Db.ClinicModules.Single(c => c.ModuleId == leaf.ModuleId);
        // A user link is added on the leaf's clinic module, so the delete can be checked for
        // removing it too.
        host.Db.ClinicUserClinicModules.Add(new ClinicUserClinicModule { ClinicUserId = "u", ClinicModuleId = link.ClinicModuleId });
        host.Db.SaveChanges();

        // A module with a child is refused, and so is an unknown id.
        Assert.False(await service.Delete(parent.ModuleId, "m"));
        Assert.False(await service.Delete(999, "m"));
        // Deleting the leaf also removes its clinic link, leaving only the parent's, and the user
        // link on it.
        Assert.True(await service.Delete(leaf.ModuleId, "m"));
        Assert.Null(await service.GetById(leaf.ModuleId, "m"));
        Assert.Equal([parent.ModuleId], host.Db.ClinicModules.Select(c => c.ModuleId));
        Assert.Empty(host.Db.ClinicUserClinicModules);
        // Once its only child is gone, the parent can be deleted.
        Assert.True(await service.Delete(parent.ModuleId, "m"));
    }

    [Fact]
    public async Task StatesTownsAndTownshipsAreStoredInBatchesAndListedByParent()
    {
        using var host = new TestHost();
        var states = host.Get<IStateService>();
        var towns = host.Get<ITownService>();
        var townships = host.Get<ITownshipService>();

        // Three states go in one batch, two under country 1 and one under country 2.
        Assert.True(await states.InsertList([new() { CountryId = 1, Name = "Cairo" }, new() { CountryId = 1, Name = "Giza" }, new() { CountryId = 2, Name = "Muscat" }], "m"));
        Assert.Equal(["Cairo", "Giza"], (await states.GetAllByCountryId(1)).Select(s => s.Name).Order());
        // In a fresh database states 1 and 2 are Cairo and Giza, the first two inserted, so Dokki
        // falls under Giza.
        Assert.True(await towns.InsertList([new() { StateId = 1, Name = "Nasr" }, new() { StateId = 2, Name = "Dokki" }], "m"));
        Assert.Equal(["Dokki"], (await towns.GetAllByStateId(2)).Select(s => s.Name));
        Assert.True(await townships.InsertList([new() { TownId = 1, Name = "First" }, new() { TownId = 1, Name = "Second" }], "m"));
        Assert.Equal(2, (await townships.GetAllByTownId(1)).Count);
        // A town with no townships gives an empty list, not null.
        Assert.Empty(await townships.GetAllByTownId(2));

        var state = await states.Insert(new StateViewModel { CountryId = 2, Name = "Dhofar" }, "m");
        state!.Name = "Salalah";
        // Edit returns the saved view model, carrying the new name.
        Assert.Equal("Salalah", (await states.Edit(state, "m"))!.Name);
        // Editing an unknown id returns null.
        Assert.Null(await states.Edit(new StateViewModel { StateId = 999, Name = "none" }, "m"));
        Assert.True(await states.Delete(state.StateId, "m"));
        // After the delete only Muscat is left under country 2.
        Assert.Equal(["Muscat"], (await states.GetAllByCountryId(2)).Select(s => s.Name));
        // xUnit's ThrowsAsync matches the exact type, so towns' GetAll is expected to throw a
        // plain Exception.
        await Assert.ThrowsAsync<Exception>(() => towns.GetAll("m"));
    }

    [Fact]
    public async Task PartTypeOperationReplacesOnlyItsOwnSet()
    {
        using var host = new TestHost();
        var service = host.Get<IPartTypePermissionTypeService>();
        // Each Operation call sets the permission types of one part type.
        Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.Patient, PermissionTypeList = [PermissionTypeEnum.View, PermissionTypeEnum.Add] }, "m"));
        Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.Booking, PermissionTypeList = [PermissionTypeEnum.View] }, "m"));

        // Saving Patient again replaces View and Add with Add and Delete, while Booking's set
        // stays as it was.
        Assert.True(await service.Operation(new PartTypePermissionTypePageModel { PartTypeId = PartTypeEnum.Patient, PermissionTypeList = [PermissionTypeEnum.Add, PermissionTypeEnum.Delete] }, "m"));
        var page = await service.GetPartTypeWithPermissions("m");
        // The page lists every PartTypeEnum value in enum order, including those with no
        // permissions, which get an empty list.
        Assert.Equal(Enum.GetValues<PartTypeEnum>(), page.Select(p => p.PartTypeId));
        Assert.Equal([PermissionTypeEnum.Add, PermissionTypeEnum.Delete], page[0].PermissionTypeList);
        Assert.Equal([PermissionTypeEnum.View], page[1].PermissionTypeList);
        Assert.Empty(page[2].PermissionTypeList);
        // The table holds three rows: Patient's two and Booking's one.
        Assert.Equal(3, (await service.GetAll()).Count);
    }

    [Fact]
    public async Task SpecialityOperationAddsAndRemovesOperationTypes()
    {
        using var host = new TestHost();
        var service = host.Get<IMedicalOperationTypeMedicalSpecialityService>();
        Assert.True(await service.Operation(new MedicalOperationTypeMedicalSpecialityPageModel { MedicalSpeciality = MedicalSpecialityEnum.Dermatology, MedicalOperationTypeList = [1] }, "m"));
        Assert.True(await service.Operation(new MedicalOperationTypeMedicalSpecialityPageModel { MedicalSpeciality = MedicalSpecialityEnum.Dentistry, MedicalOperationTypeList = [1, 2] }, "m"));
        // Dentistry goes from 1 and 2 to 2 and 3: 1 is removed, 3 is added, and 2 stays.
        Assert.True(await service.Operation(new MedicalOperationTypeMedicalSpecialityPageModel { MedicalSpeciality = MedicalSpecialityEnum.Dentistry, MedicalOperationTypeList = [2, 3] }, "m"));

        var page = await service.GetMedicalSpecialityWithMedicalOperationType("m");
        // One entry per speciality value, whether or not it has operation types.
        Assert.Equal(Enum.GetValues<MedicalSpecialityEnum>().Length, page.Count);
        Assert.Equal([2, 3], page.Single(p => p.MedicalSpeciality == MedicalSpecialityEnum.Dentistry).MedicalOperationTypeList.Order());
        Assert.Equal([1], page.Single(p => p.MedicalSpeciality == MedicalSpecialityEnum.Dermatology).MedicalOperationTypeList);
        // The rows left are Dermatology's 1 and Dentistry's 2 and 3, so sorted they read 1, 2, 3.
        Assert.Equal([1, 2, 3], (await service.GetAll()).Select(r => r.MedicalOperationType).Order());
    }

    [Fact]
    public async Task UserInterfaceKeysKeepTheirClinicsAndAreDeactivated()
    {
        using var host = new TestHost();
        var service = host.Get<IUserInterfaceKeyService>();
        int a = host.AddClinic("A"), b = host.AddClinic("B"), c = host.AddClinic("C");

        // Insert returns the key with the clinic list it stored.
        var key = await service.Insert(new UserInterfaceKeyViewModel { Code = "k1", Secret = "s", Name = "web", ClinicList = [a, b] }, "m");
        Assert.Equal([a, b], key.ClinicList.Order());
        // The id is nullable on the view model, so it is cast; Deactivate marks the key deleted
        // rather than removing it, as the next line reads it back.
        Assert.True(await service.Deactivate((int)key.UserInterfaceKeyId!, "m"));
        Assert.True((await service.GetById((int)key.UserInterfaceKeyId, "m")).IsDeleted);
        // Deactivating an unknown id returns false.
        Assert.False(await service.Deactivate(999, "m"));

        key.Name = "app";
        key.ClinicList = [b, c];
        // Editing the deactivated key replaces its clinics, a and b, with b and c, and clears
        // IsDeleted.
        var edited = await service.Edit(key, "m");
        Assert.Equal([b, c], edited.ClinicList.Order());
        Assert.False(edited.IsDeleted);
        Assert.Equal("app", edited.Name);
        // A view model without an id gives null.
        Assert.Null(await service.Edit(new UserInterfaceKeyViewModel { Name = "no id" }, "m"));

        await service.Insert(new UserInterfaceKeyViewModel { Code = "k2", Secret = "s", Name = "mobile", ClinicList = [c] }, "m");
        // GetAll lists both keys, each with its own clinic list.
        var all = await service.GetAll("m");
        Assert.Equal(["app", "mobile"], all.Select(k => k.Name).Order());
        Assert.Equal([c], all.Single(k => k.Name == "mobile").ClinicList);
    }
}
