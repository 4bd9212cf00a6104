using Chronicle.Services;
using HealthyPlusModel;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace ClinicMangerService.Tests;

/// <summary>
/// Builds the services the way a host would: configuration, HealthyPlusContext on SQLite in
/// memory, the Chronicle stand-ins, then AddClinicMangerService.
/// </summary>
public sealed class TestHost : IDisposable
{
    private readonly SqliteConnection connection = new("DataSource=:memory:");
    private readonly ServiceProvider provider;
    private readonly IServiceScope scope;

    public TestHost()
    {
        connection.Open();
        var configuration = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["Chronicle:IPInfoToken"] = "test-token",
            ["AWS:AccessKey"] = "S3RVER",
            ["AWS:SecretKey"] = "S3RVER",
            ["AWS:Region"] = "us-east-1",
        }).Build();
        var services = new ServiceCollection();
        services.AddLogging();
        services.AddSingleton<IConfiguration>(configuration);
        services.AddDbContext<HealthyPlusContext>(o => o.UseSqlite(connection));
        services.AddScoped<IErrorLoggingService, ErrorLoggingService>();
        services.AddScoped<IExternalApiLoggingService>(sp => ActivatorUtilities.CreateInstance<ExternalApiLoggingService>(sp, new HttpClient()));
        services.AddClinicMangerService(configuration);
        provider = services.BuildServiceProvider();
        scope = provider.CreateScope();
        Db.Database.EnsureCreated();
    }

    public HealthyPlusContext Db => Get<HealthyPlusContext>();

    public T Get<T>() where T : notnull => scope.ServiceProvider.GetRequiredService<T>();

    public void Dispose()
    {
        scope.Dispose();
        provider.Dispose();
        connection.Dispose();
    }
}
