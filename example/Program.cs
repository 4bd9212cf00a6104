// Wires the library the way a web host would, on the stand-ins in stubs/, and calls a few of its
// services: a clinic with a branch, its modules, a clinic user, and a medicine from the directory.
using System.Text.Json;
using Chronicle.Services;
using ClinicMangerService;
using ClinicMangerService.ClinicSection;
using ClinicMangerService.ClinicUserSection;
using ClinicMangerService.MedicineSection;
using ClinicMangerService.TuningSection;
using ClinicMangerViewModel.ClinicSection;
using ClinicMangerViewModel.ClinicUserSection;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SqlServerStandIn;
using WebStandIn;

// The configuration is read from appsettings.json next to the built program, not from the working
// directory. The same configuration is registered in the container and passed to
// AddClinicMangerService.
var configuration = new ConfigurationBuilder().AddJsonFile(Path.Combine(AppContext.BaseDirectory, "appsettings.json")).Build();
// Each run gets its own database file, named with a new GUID in N format (32 hex digits, no
// dashes), so runs never share data. The file is deleted once the provider is disposed.
var databasePath = Path.Combine(Path.GetTempPath(), $"clinic-example-{Guid.NewGuid():N}.db");

var services = new ServiceCollection();
services.AddLogging();
services.AddSingleton<IConfiguration>(configuration);
services.AddDbContext<HealthyPlusContext>(o => o.UseSqlite($"Data Source={databasePath}").AddInterceptors(new StoredProcedureInterceptor()));
services.AddScoped<IErrorLoggingService, ErrorLoggingService>();
// ActivatorUtilities fills the service's other constructor arguments from the container, while the
// HttpClient built here over WebStandInHandler supplies the HttpClient one.
services.AddScoped<IExternalApiLoggingService>(sp => ActivatorUtilities.CreateInstance<ExternalApiLoggingService>(sp, new HttpClient(new WebStandInHandler())));
// The library's services take the context and both logging services in their constructors, as
// ClinicRoleModuleService shows, so all three are registered here.
services.AddClinicMangerService(configuration);

await using (var provider = services.BuildServiceProvider())
{
    // The context is registered scoped, so the services resolved from this scope share one
    // instance, and it is disposed with the scope.
    using var scope = provider.CreateScope();
    var sp = scope.ServiceProvider;
    // EnsureCreated builds the schema from the model on the new, empty file; without it the writes
    // below would find no tables.
    sp.GetRequiredService<HealthyPlusContext>().Database.EnsureCreated();
    // Passed as the acting user id to each write below.
    const string managerId = "example-manager";

    var clinic = await sp.GetRequiredService<IClinicService>().Insert(new ClinicViewModel { Name = "Nile Clinic", Email = "nile@clinic.example", IsActive = true, ContractDate = DateTime.UtcNow, RenewDate = DateTime.UtcNow.AddYears(1) }, managerId);
    Print("Clinic", clinic);
    // Uses the ClinicId returned by the clinic insert, so that insert has to run first.
    var branch = await sp.GetRequiredService<IClinicBranchService>().Insert(new ClinicBranchViewModel { ClinicId = clinic.ClinicId, Name = "Main branch" }, managerId);
    Print("Branch", branch);

    var moduleService = sp.GetRequiredService<IModuleService>();
    var patients = await moduleService.Insert(new ModuleViewModel { Name = "Patients" }, managerId);
    var bookings = await moduleService.Insert(new ModuleViewModel { Name = "Bookings" }, managerId);
    var clinicModules = sp.GetRequiredService<IClinicModuleService>();
    // Links both new modules to the clinic by the ModuleIds their inserts returned.
    Print("Clinic modules saved", await clinicModules.Save(new ClinicModuleViewModel { ClinicId = clinic.ClinicId, Modules = [patients.ModuleId, bookings.ModuleId] }, managerId));
    Print("Clinic modules read through dbo.SP_GetMangerModule", await clinicModules.GetClinicModule(clinic.ClinicId));

    var users = sp.GetRequiredService<IClinicUserService>();
    Print("Clinic user", await users.Insert(new ClinicUserViewModel { Name = "Salma Hassan", UserName = "salma", Email = "salma@clinic.example", Password = "Example#1", IsActive = true, ClinicId = clinic.ClinicId, ClinicUserBranchesList = [branch.ClinicBranchId] }, managerId));
    // Runs after the insert, so the user just added is there to be found.
    Print("Clinic users found by name", await users.Search(new ClinicUserSearchModel { Name = "Salma", Take = 10 }));

    Print("Medicine imported from the directory", await sp.GetRequiredService<IMedicineService>().UpdateFromDalilalDwaaByKey(101, managerId));
}
// Microsoft.Data.Sqlite keeps pooled connections open after the provider is gone. Clearing the
// pools releases the file so File.Delete can remove it.
SqliteConnection.ClearAllPools();
File.Delete(databasePath);

// Prints the title, then the value as indented JSON; a null value prints as null.
static void Print(string title, object? value) =>
    Console.WriteLine($"== {title}\n{JsonSerializer.Serialize(value, new JsonSerializerOptions { WriteIndented = true })}\n");
