using AutoMapper;
using Chronicle.Model.Mongo;
using ClinicMangerViewModel.ClinicSection;
using ClinicMangerViewModel.ClinicUserSection;
using ClinicMangerViewModel.MangerSection;
using ClinicMangerViewModel.MedicalOperationSection;
using ClinicMangerViewModel.MedicineSection;
using ClinicMangerViewModel.PatientSection;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusCore.Models.BookingSection;
using HealthyPlusCore.Models.MedicalOperationSection;
using HealthyPlusModel.BookingSection;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.ClinicUserSection;
using HealthyPlusModel.ConfigurationSection;
using HealthyPlusModel.MangerSection;
using HealthyPlusModel.MedicalOperationSection;
using HealthyPlusModel.MedicineSection;
using HealthyPlusModel.PatientSection;
using HealthyPlusModel.PatientSection.Lookup;
using HealthyPlusModel.TuningSection;

namespace ClinicMangerService
{
    /// <summary>
    /// Maps each entity to its view model and back, and the ipinfo reply to its stored row.
    /// </summary>
    public class MappingProfile : Profile
    {
        public MappingProfile()
        {
            CreateMap<Clinic, ClinicViewModel>().ReverseMap();
            CreateMap<ClinicBranch, ClinicBranchViewModel>().ReverseMap();
            CreateMap<ClinicLocker, ClinicLockerViewModel>().ReverseMap();
            CreateMap<ClinicStock, ClinicStockViewModel>().ReverseMap();
            CreateMap<ClinicRoom, ClinicRoomViewModel>().ReverseMap();
            CreateMap<ClinicGroup, ClinicGroupViewModel>().ReverseMap();
            CreateMap<ClinicConfig, ClinicConfigViewModel>().ReverseMap();
            CreateMap<ClinicUser, ClinicUserViewModel>().ReverseMap();
            CreateMap<ClinicRole, ClinicRoleViewModel>().ReverseMap();
            CreateMap<ClinicRolePermission, ClinicRolePermissionViewModel>().ReverseMap();
            CreateMap<ClinicUserPermission, ClinicUserPermissionViewModel>().ReverseMap();
            CreateMap<ClinicUserConfig, ClinicUserConfigViewModel>().ReverseMap();
            CreateMap<Country, CountryViewModel>().ReverseMap();
            CreateMap<HeardAboutUs, HeardAboutUsViewModel>().ReverseMap();
            CreateMap<MaritalStatus, MaritalStatusViewModel>().ReverseMap();
            CreateMap<Surname, SurnameViewModel>().ReverseMap();
            CreateMap<State, StateViewModel>().ReverseMap();
            CreateMap<Town, TownViewModel>().ReverseMap();
            CreateMap<Township, TownshipViewModel>().ReverseMap();
            CreateMap<Module, ModuleViewModel>().ReverseMap();
            CreateMap<PartTypePermissionType, PartTypePermissionTypeViewModel>().ReverseMap();
            CreateMap<UserInterfaceKey, UserInterfaceKeyViewModel>().ReverseMap();
            CreateMap<PatientFileWorkerToken, PatientFileWorkerTokenViewModel>().ReverseMap();
            CreateMap<BookingStatus, BookingStatusViewModel>().ReverseMap();
            CreateMap<MedicalOperationType, MedicalOperationTypeViewModel>().ReverseMap();
            CreateMap<MedicalOperationTypeMedicalSpeciality, MedicalOperationTypeMedicalSpecialityViewModel>().ReverseMap();
            CreateMap<Medicine, MedicineViewModel>().ReverseMap();
            CreateMap<Manger, MangerManagementViewModel>().ReverseMap();
            CreateMap<IPInfoModel, IPInfo>();
        }
    }
}
