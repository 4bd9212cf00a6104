/*
 * Runs the country lookup through insert, list, edit by a second user, get by id and delete,
 * expecting a deleted country to read back as null and to vanish from the list.
 */
using ClinicMangerService.TuningSection;
using ClinicMangerViewModel.TuningSection;

namespace ClinicMangerService.Tests;

public class LookupTests
{
    [Fact]
    public async Task CountryLookupListsGetsEditsAndDeletes()
    {
        using var host = new TestHost();
        var service = host.Get<ICountryService>();
        var egypt = await service.Insert(new CountryViewModel { Name = "Egypt" }, "m1");
        var oman = await service.Insert(new CountryViewModel { Name = "Oman" }, "m1");

        Assert.Equal(["Egypt", "Oman"], (await service.GetAll("m1")).Select(c => c.Name).Order());
        egypt.Name = "Misr";
        await service.Edit(egypt, "m2");
        Assert.Equal("Misr", (await service.GetById(egypt.CountryId, "m1")).Name);
        Assert.True(await service.Delete(oman.CountryId, "m1"));
        Assert.Null(await service.GetById(oman.CountryId, "m1"));
        Assert.Single(await service.GetAll("m1"));
    }
}
