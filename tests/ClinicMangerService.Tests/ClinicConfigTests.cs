using Amazon.S3;
using Azure.Storage.Blobs;
using ClinicMangerService.ClinicSection;
using ClinicMangerViewModel.ClinicSection;
using DraleTecCore.Enums;
using DraleTecCore.Models.ClinicSection.ClinicConfig;
using DraleTecCore.Models.OCRSection.OCRPrefix;
using GcsStandIn;
using Newtonsoft.Json;

namespace ClinicMangerService.Tests;

/// <summary>
/// Needs azurite and s3rver running (stubs/storage.sh); Google Cloud Storage is stood in for here.
/// </summary>
public class ClinicConfigTests : IDisposable
{
    private readonly GcsStandInServer gcs = new();

    public ClinicConfigTests()
    {
        Environment.SetEnvironmentVariable("STORAGE_EMULATOR_HOST", gcs.Host);
        Environment.SetEnvironmentVariable("GOOGLE_CLOUD_PROJECT", "clinic-tests");
    }

    public void Dispose() => gcs.Dispose();

    /// <summary>
    /// The holder name and provider travel inside the serialized GeneralConfig JSON; the service
    /// has to parse them out of Json to know what to create.
    /// </summary>
    private static ClinicConfigViewModel General(int clinicId, string holder, FileStorageProviderEnum provider) =>
        new() { ClinicId = clinicId, TypeId = OCRPrefix.General, Json = JsonConvert.SerializeObject(new GeneralConfig { HolderName = holder, StorageProvider = provider }) };

    /// <summary>
    /// For example "box" becomes "box-" plus eight hex digits, so repeated runs against long-lived
    /// emulators never reuse a holder name.
    /// </summary>
    private static string Unique(string name) => name + "-" + Guid.NewGuid().ToString("N")[..8];

    private static async Task<bool> S3BucketExists(string name)
    {
        using var s3 = new AmazonS3Client("S3RVER", "S3RVER", Amazon.RegionEndpoint.USEast1);
        // A null Buckets list compares as not true, so it counts as "no such bucket" instead of
        // throwing.
        return (await s3.ListBucketsAsync()).Buckets?.Any(b => b.BucketName == name) == true;
    }

    private static bool ContainerExists(string name) =>
        new BlobServiceClient(TestHost.AzureConnectionString).GetBlobContainers().Any(c => c.Name == name);

    [Fact]
    public async Task SaveCreatesTheHolderOnEachProviderAndUpdatesByCode()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicConfigService>();
        var (azure, s3, google) = (Unique("box"), Unique("bucket"), Unique("gbucket"));
        var (a, b, c) = (host.AddClinic("A"), host.AddClinic("B"), host.AddClinic("C"));

        // Two configs go in for clinic A, the general one and a TypeId 2 one, and the service is
        // expected to number them with codes 1 and 2.
        var saved = await service.Save([General(a, azure, FileStorageProviderEnum.Azure), new() { ClinicId = a, TypeId = 2, Json = "{}" }], a, "m");
        Assert.Equal([1, 2], saved.Select(s => s.Code).Order());
        Assert.NotNull(await service.Save([General(b, s3, FileStorageProviderEnum.S3)], b, "m"));
        Assert.NotNull(await service.Save([General(c, google, FileStorageProviderEnum.GoogleCloud)], c, "m"));

        Assert.True(ContainerExists(azure));
        Assert.True(await S3BucketExists(s3));
        Assert.True(gcs.HasBucket(google));

        // Changing only Json and resending a single config must keep its code and still return
        // both of the clinic's configs.
        var other = saved.Single(s => s.TypeId == 2);
        other.Json = "{\"changed\":true}";
        var again = await service.Save([other], a, "m");
        Assert.Equal(2, again.Count);
        Assert.Equal((other.Code, other.Json), again.Where(s => s.ClinicConfigId == other.ClinicConfigId).Select(s => (s.Code, s.Json)).Single());

        // The same config sent under clinic B must leave clinic A's stored Json at the earlier
        // value.
        other.Json = "{\"foreign\":true}";
        await service.Save([other], b, "m");
        Assert.Equal("{\"changed\":true}", (await service.GetClinicConfig(a)).Single(s => s.ClinicConfigId == other.ClinicConfigId).Json);
    }

    [Fact]
    public async Task RefusedHolderNamesCreateNothingAndAMissingGeneralConfigRollsBack()
    {
        using var host = new TestHost();
        var service = host.Get<IClinicConfigService>();
        var (a, b) = (host.AddClinic("A"), host.AddClinic("B"));
        var s3Name = Unique("Bad_Bucket");

        // Uppercase letters and underscores break S3 bucket naming rules, so the config is still
        // saved and returned but no bucket appears.
        Assert.Single(await service.Save([General(a, s3Name, FileStorageProviderEnum.S3)], a, "m"));
        Assert.False(await S3BucketExists(s3Name));
        // Consecutive hyphens break Azure container naming rules, so again the config is saved and
        // no container is made.
        Assert.Single(await service.Save([General(b, "my--box", FileStorageProviderEnum.Azure)], b, "m"));
        Assert.False(ContainerExists("my--box"));

        var c = host.AddClinic("C");
        // A save with no general config returns null, and the empty read afterwards shows nothing
        // from that call was kept.
        Assert.Null(await service.Save([new() { ClinicId = c, TypeId = 2, Json = "{}" }], c, "m"));
        Assert.Empty(await service.GetClinicConfig(c));
    }
}
