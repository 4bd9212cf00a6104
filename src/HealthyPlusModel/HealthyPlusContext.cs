/*
 * Maps the clinic entities for EF Core. Each DbSet property exposes one entity set.
 * OnModelCreating registers seven more entity types directly, wires the Module tree and the
 * role-module cascade, and maps two keyless stored-procedure row types. The manager services take
 * this context by injection and work on Mangers and MangerRefreshTokens through it. One
 * SaveChangesAsync commits whatever a call has added, changed or removed.
 */
using HealthyPlusModel.BookingSection;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.ClinicUserSection;
using HealthyPlusModel.ConfigurationSection;
using HealthyPlusModel.DoctorSection;
using HealthyPlusModel.MangerSection;
using HealthyPlusModel.MedicalOperationSection;
using HealthyPlusModel.MedicineSection;
using HealthyPlusModel.PatientSection;
using HealthyPlusModel.PatientSection.Lookup;
using HealthyPlusModel.TuningSection;
using Microsoft.EntityFrameworkCore;

namespace HealthyPlusModel;

/// <summary>
/// The clinic database. The host picks the provider through the options it registers.
/// </summary>
public class HealthyPlusContext(DbContextOptions<HealthyPlusContext> options) : DbContext(options)
{
    public DbSet<Clinic> Clinics { get; set; }
    public DbSet<ClinicBranch> ClinicBranches { get; set; }
    public DbSet<ClinicConfig> ClinicConfigs { get; set; }
    public DbSet<ClinicLocker> ClinicLockers { get; set; }
    public DbSet<ClinicModule> ClinicModules { get; set; }
    public DbSet<ClinicRoom> ClinicRooms { get; set; }
    public DbSet<ClinicStock> ClinicStocks { get; set; }
    public DbSet<ClinicRole> ClinicRoles { get; set; }
    public DbSet<ClinicRolePermission> ClinicRolePermissions { get; set; }
    public DbSet<ClinicRoleClinicModule> ClinicRoleClinicModules { get; set; }
    public DbSet<ClinicUser> ClinicUsers { get; set; }
    public DbSet<ClinicUserConfig> ClinicUserConfigs { get; set; }
    public DbSet<ClinicUserPermission> ClinicUserPermissions { get; set; }
    public DbSet<ClinicUserRelatedClinic> ClinicUserRelatedClinics { get; set; }
    public DbSet<ClinicUserRefreshToken> ClinicUserRefreshTokens { get; set; }
    public DbSet<ClinicUserClinicModule> ClinicUserClinicModules { get; set; }
    public DbSet<ClinicUserClinicLocker> ClinicUserClinicLockers { get; set; }
    public DbSet<ClinicUserClinicRoom> ClinicUserClinicRooms { get; set; }
    public DbSet<ClinicUserClinicStock> ClinicUserClinicStocks { get; set; }
    public DbSet<ClinicUserClinicBranch> ClinicUserClinicBranchs { get; set; }
    public DbSet<ClinicUserMedicalSpeciality> ClinicUserMedicalSpecialities { get; set; }
    public DbSet<Doctor> Doctors { get; set; }
    public DbSet<IPInfo> IPInfos { get; set; }
    /// <summary>
    /// MangerService and MangerManagementService query this set by Id, by the lowercase UserName,
    /// or by the uppercase NormalizedUserName.
    /// </summary>
    public DbSet<Manger> Mangers { get; set; }
    /// <summary>
    /// Each token references a Manger through MangerId. GetRefreshToken loads that Manger with
    /// Include.
    /// </summary>
    public DbSet<MangerRefreshToken> MangerRefreshTokens { get; set; }
    public DbSet<Medicine> Medicines { get; set; }
    public DbSet<MedicineAlternative> MedicineAlternatives { get; set; }
    public DbSet<MedicineMedicineCompany> MedicineMedicineCompanies { get; set; }
    public DbSet<MedicineCompany> MedicineCompanies { get; set; }
    public DbSet<MedicalOperationTypeMedicalSpeciality> MedicalOperationTypeMedicalSpecialities { get; set; }
    public DbSet<Module> Modules { get; set; }
    public DbSet<PartTypePermissionType> PartTypePermissionTypes { get; set; }
    public DbSet<PatientFileWorkerToken> PatientFileWorkerTokens { get; set; }
    public DbSet<State> States { get; set; }
    public DbSet<Town> Towns { get; set; }
    public DbSet<Township> Townships { get; set; }
    public DbSet<UserInterfaceKey> UserInterfaceKeys { get; set; }
    public DbSet<UserInterfaceKeyClinic> UserInterfaceKeyClinics { get; set; }

    // Rows of stored procedures, read with FromSqlRaw; they have no table.
    public DbSet<SP_GetMangerModule> SP_GetMangerModule { get; set; }
    /// <summary>
    /// Being keyless, these rows are never tracked, so changes made to them cannot be saved.
    /// </summary>
    public DbSet<SP_GetUserModule> SP_GetUserModule { get; set; }

    /// <summary>
    /// EF Core builds this model once per context type and caches it, so a rule set here applies to
    /// every instance of the context.
    /// </summary>
    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        base.OnModelCreating(modelBuilder);

        // Lookups reached only through Set<T>().
        modelBuilder.Entity<BookingStatus>();
        modelBuilder.Entity<ClinicGroup>();
        modelBuilder.Entity<Country>();
        modelBuilder.Entity<HeardAboutUs>();
        modelBuilder.Entity<MaritalStatus>();
        modelBuilder.Entity<MedicalOperationType>();
        modelBuilder.Entity<Surname>();

        // Sets up Module's self-reference. ParentId points to the parent, Children lists the
        // modules whose ParentId equals this id, and a null ParentId marks a root. Example: module
        // 1 with ParentId null and module 4 with ParentId 1 give module 1 one child.
        modelBuilder.Entity<Module>().HasMany(m => m.Children).WithOne().HasForeignKey(m => m.ParentId);
        // The relation is declared without navigation properties and keyed on ClinicModuleId. With
        // Cascade, deleting a ClinicModule also deletes the ClinicRoleClinicModule rows that point
        // to it.
        modelBuilder.Entity<ClinicRoleClinicModule>().HasOne<ClinicModule>().WithMany().HasForeignKey(r => r.ClinicModuleId).OnDelete(DeleteBehavior.Cascade);

        // ToView(null) keeps migrations from creating any table or view for the type. HasNoKey
        // lets rows without an id be materialized.
        modelBuilder.Entity<SP_GetMangerModule>().HasNoKey().ToView(null);
        // The same mapping is used for the user and role module rows. With no key, there is no
        // identity resolution, so repeated rows are all returned as separate objects.
        modelBuilder.Entity<SP_GetUserModule>().HasNoKey().ToView(null);
    }
}
