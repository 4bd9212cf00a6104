/*
 * Tests the medicine import and IP lookup services against the web handler that TestHost exposes
 * as host.Web; the tests change its Medicines and IpRanges data to steer what the services read.
 * The medicine tests import by key, refresh by id and over a key range, checking prices, company
 * links and two-way alternatives. The IP test checks that an address is fetched once and then
 * answered from the IPInfos table.
 */
using ClinicMangerService.MedicineSection;
using ClinicMangerService.TuningSection;

namespace ClinicMangerService.Tests;

public class WebLookupTests
{
    [Fact]
    public async Task ImportByKeyLinksCompaniesAndImportsTheAlternative()
    {
        using var host = new TestHost();
        // Importing key 101 creates its companies and also imports its alternative, key 102.
        var medicine = await host.Get<IMedicineService>().UpdateFromDalilalDwaaByKey(101, "m");

        Assert.Equal(("Panadol Extra 24 Tablets", 45.5f, "Panadol Extra", "Paracetamol 500mg + Caffeine 65mg"),
            (medicine.Title, medicine.Price, medicine.TradeName, medicine.ScientificName));
        Assert.Equal([12, 34], host.Db.MedicineCompanies.Where(c => medicine.Companies.Contains(c.MedicineCompanyId)).Select(c => c.Key).Order());
        var alternative = Assert.Single(medicine.Alternatives);
        Assert.Equal((102, "Abimol"), (alternative.Key, alternative.TradeName));
        // The alternative names the first medicine back, and the pair is linked both ways.
        Assert.Equal([medicine.MedicineId], (await host.Get<IMedicineService>().GetById(alternative.MedicineId, "m")).Alternatives.Select(a => a.MedicineId));
        // The companies table ends up with two rows after the import.
        Assert.Equal(2, host.Db.MedicineCompanies.Count());
    }

    [Fact]
    public async Task RefreshByIdRangeImportAndUnknownKey()
    {
        using var host = new TestHost();
        var service = host.Get<IMedicineService>();
        var augmentin = await service.UpdateFromDalilalDwaaByKey(103, "m");
        // The web data for 103 is changed after import, so the refresh by id has a new price and
        // company list to pick up.
        host.Web.Medicines[103].Price = 99;
        host.Web.Medicines[103].Companies = [new() { Key = 12, Name = "Pharco" }];

        var refreshed = await service.UpdateFromDalilalDwaaById(augmentin.MedicineId, "m");
        Assert.Equal(99f, refreshed.Price);
        Assert.Equal([12], host.Db.MedicineCompanies.Where(c => refreshed.Companies.Contains(c.MedicineCompanyId)).Select(c => c.Key));

        host.Web.Medicines[103].Price = 1;
        // The range 101 to 105 imports the keys that have data; the test expects 103 to keep price
        // 99 even though the web now says 1.
        await service.UpdateAllMedicine("m", true, 101, 105);
        Assert.Equal([101, 102, 103], host.Db.Medicines.Select(m => m.Key).Order());
        Assert.Equal(99f, host.Db.Medicines.Single(m => m.Key == 103).Price);

        // A key with no data gives null.
        Assert.Null(await service.UpdateFromDalilalDwaaByKey(999, "m"));
    }

    [Fact]
    public async Task IPInfoIsAskedOnceThenAnsweredFromTheTable()
    {
        using var host = new TestHost();
        var service = host.Get<IIPInfoService>();

        var first = await service.IPInfo("198.51.100.7", "m");
        Assert.Equal(("198.51.100.7", "Alexandria", "EG"), (first.IP, first.City, first.Country));
        // With the ranges cleared, the second call can only be answered from the stored row.
        host.Web.IpRanges.Clear();
        Assert.Equal(first.IPInfoId, (await service.IPInfo("198.51.100.7", "m")).IPInfoId);
        Assert.Single(host.Db.IPInfos);
        // A blank address gives null, and so does an address outside every range.
        Assert.Null(await service.IPInfo(" ", "m"));
        Assert.Null(await service.IPInfo("203.0.113.9", "m"));
    }
}
