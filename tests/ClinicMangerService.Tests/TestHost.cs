using Chronicle.Services;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.TuningSection;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SqlServerStandIn;
using WebStandIn;

namespace ClinicMangerService.Tests;

/// <summary>
/// Builds the services the way a host would: configuration, HealthyPlusContext on SQLite in
/// memory with the SQL Server stand-in, the Chronicle stand-ins sending over the web stand-in,
/// then AddClinicMangerService.
/// </summary>
public sealed class TestHost : IDisposable
{
    private readonly SqliteConnection connection = new("DataSource=:memory:");
    private readonly ServiceProvider provider;
    private readonly IServiceScope scope;

    public const string AzureConnectionString = "DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:10000/devstoreaccount1;";

    public TestHost()
    {
        connection.Open();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Chronicle:IPInfoToken"] = "test-token",
            // azurite's development account, on the port stubs/storage.sh starts it on.
            ["ConnectionStrings:AzureConnectionString"] = AzureConnectionString,
            ["AWS:AccessKey"] = "S3RVER",
            ["AWS:SecretKey"] = "S3RVER",
            ["AWS:Region"] = "us-east-1",
            ["JWT:Key"] = "a test signing key of at least thirty-two bytes",
            ["JWT:Issuer"] = "clinic-manger",
            ["JWT:Audience"] = "clinic-manger-hosts",
            ["JWT:DurationInMinutes"] = "30",
            ["JWT:RefreshTokenDurationInDays"] = "7",
        }).Build();
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IConfiguration>(configuration);
        services.AddDbContext<HealthyPlusContext>(o => o.UseSqlite(connection).AddInterceptors(new StoredProcedureInterceptor()));
        services.AddScoped<IErrorLoggingService, ErrorLoggingService>();
        services.AddScoped<IExternalApiLoggingService>(sp => ActivatorUtilities.CreateInstance<ExternalApiLoggingService>(sp, new HttpClient(Web, false)));
        services.AddClinicMangerService(configuration);
        provider = services.BuildServiceProvider();
        scope = provider.CreateScope();
        Db.Database.EnsureCreated();
    }

    /// <summary>The drug directory and ipinfo stand-in that outside calls go to.</summary>
    public WebStandInHandler Web { get; } = new();

    public HealthyPlusContext Db => Get<HealthyPlusContext>();

    public T Get<T>() where T : notnull => scope.ServiceProvider.GetRequiredService<T>();

    /// <summary>Adds a clinic straight to the database and returns its id.</summary>
    public int AddClinic(string name, int? groupId = null)
    {
        var clinic = new Clinic { Name = name, Email = name + "@clinic.test", IsActive = true, ClinicGroupId = groupId, CreatedId = "seed" };
        Db.Clinics.Add(clinic);
        Db.SaveChanges();
        return clinic.ClinicId;
    }

    /// <summary>Adds root modules straight to the database and returns their ids.</summary>
    public List<int> AddModules(params string[] names)
    {
        var modules = names.Select(n => new Module { Name = n, CreatedId = "seed" }).ToList();
        Db.Modules.AddRange(modules);
        Db.SaveChanges();
        return modules.Select(m => m.ModuleId).ToList();
    }

    public void Dispose()
    {
        scope.Dispose();
        provider.Dispose();
        connection.Dispose();
    }
}
