using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.MedicalOperationSection;
using ClinicMangerViewModel.PatientSection;
using HealthyPlusCore.Models.MedicalOperationSection;
using HealthyPlusModel;
using HealthyPlusModel.MedicalOperationSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.MedicalOperationSection
{
    /// <summary>
    /// Service class responsible for managing medical operation types.
    /// </summary>
    public class MedicalOperationTypeService : BaseBusinessService<MedicalOperationType, MedicalOperationTypeViewModel>, IMedicalOperationTypeService
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MedicalOperationTypeService"/> class.
        /// </summary>
        /// <param name="db">The database context for managing medical operation data.</param>
        /// <param name="mapper">The mapper used for object-to-dto and dto-to-object transformations.</param>
        public MedicalOperationTypeService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        #endregion
    }
}
