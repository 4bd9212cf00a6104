using ClinicMangerService.BookingSection;
using ClinicMangerService.ClinicSection;
using ClinicMangerService.ClinicUserSection;
using ClinicMangerService.MangerSection;
using ClinicMangerService.MedicalOperationSection;
using ClinicMangerService.MedicineSection;
using ClinicMangerService.MedicineSection.Helper;
using ClinicMangerService.PatientSection;
using ClinicMangerService.TuningSection;
using HealthyPlusCore.Helpers;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace ClinicMangerService
{
    public static class ServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the mapping profile and every service of this library. The host adds
        /// HealthyPlusContext with its provider, the Chronicle services and IConfiguration.
        /// </summary>
        public static IServiceCollection AddClinicMangerService(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddAutoMapper(typeof(MappingProfile));
            services.AddHttpContextAccessor();
            services.Configure<JwtSettings>(configuration.GetSection("JWT"));

            services.AddScoped<IBookingStatusService, BookingStatusService>();
            services.AddScoped<IClinicService, ClinicService>();
            services.AddScoped<IClinicBranchService, ClinicBranchService>();
            services.AddScoped<IClinicConfigService, ClinicConfigService>();
            services.AddScoped<IClinicGroupService, ClinicGroupService>();
            services.AddScoped<IClinicLockerService, ClinicLockerService>();
            services.AddScoped<IClinicModuleService, ClinicModuleService>();
            services.AddScoped<IClinicRoomService, ClinicRoomService>();
            services.AddScoped<IClinicStockService, ClinicStockService>();
            services.AddScoped<IClinicRoleService, ClinicRoleService>();
            services.AddScoped<IClinicRolePermissionService, ClinicRolePermissionService>();
            services.AddScoped<IClinicRoleModuleService, ClinicRoleModuleService>();
            services.AddScoped<IClinicUserApplyRoleService, ClinicUserApplyRoleService>();
            services.AddScoped<IClinicUserConfigService, ClinicUserConfigService>();
            services.AddScoped<IClinicUserModuleService, ClinicUserModuleService>();
            services.AddScoped<IClinicUserPermissionService, ClinicUserPermissionService>();
            services.AddScoped<IClinicUserService, ClinicUserService>();
            services.AddScoped<IMangerService, MangerService>();
            services.AddScoped<IAuthenticateService, AuthenticateService>();
            services.AddScoped<IMangerManagementService, MangerManagementService>();
            services.AddScoped<IMedicalOperationTypeService, MedicalOperationTypeService>();
            services.AddScoped<IMedicalOperationTypeMedicalSpecialityService, MedicalOperationTypeMedicalSpecialityService>();
            services.AddScoped<IMedicineService, MedicineService>();
            services.AddScoped<IMedicineHelper, MedicineHelper>();
            services.AddScoped<IPatientFileWorkerTokenService, PatientFileWorkerTokenService>();
            services.AddScoped<ICountryService, CountryService>();
            services.AddScoped<IHeardAboutUsService, HeardAboutUsService>();
            services.AddScoped<IIPInfoService, IPInfoService>();
            services.AddScoped<IMaritalStatusService, MaritalStatusService>();
            services.AddScoped<IModuleService, ModuleService>();
            services.AddScoped<IPartTypePermissionTypeService, PartTypePermissionTypeService>();
            services.AddScoped<IStateService, StateService>();
            services.AddScoped<ISurnameService, SurnameService>();
            services.AddScoped<ITownService, TownService>();
            services.AddScoped<ITownshipService, TownshipService>();
            services.AddScoped<IUserInterfaceKeyService, UserInterfaceKeyService>();
            services.AddScoped(typeof(IBaseSystemLookupService<,>), typeof(BaseSystemLookupService<,>));
            return services;
        }
    }
}
