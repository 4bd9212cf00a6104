using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.MedicalOperationSection;
using ClinicMangerViewModel.MedicalOperationSection;
using ClinicMangerViewModel.PatientSection;
using HealthyPlusCore.Enums.Table;
using HealthyPlusCore.Models;
using HealthyPlusCore.Models.MedicalOperationSection;
using HealthyPlusModel;
using HealthyPlusModel.MedicalOperationSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;
namespace ClinicMangerService.MedicalOperationSection
{
    /// <summary>
    /// Service class responsible for managing the relationship between medical specialties and operations.
    /// </summary>
    public class MedicalOperationTypeMedicalSpecialityService : BaseService, IMedicalOperationTypeMedicalSpecialityService
    {
        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="MedicalOperationTypeMedicalSpecialityService"/> class.
        /// </summary>
        /// <param name="db">The database context for managing medical operation data.</param>
        /// <param name="mapper">The mapper used for object-to-dto and dto-to-object transformations.</param>
        public MedicalOperationTypeMedicalSpecialityService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        #endregion

        #region function 
        /// <summary>
        /// Retrieves the relationships between medical specialties and medical operation types asynchronously.
        /// For each specialty in <see cref="MedicalSpecialityEnum"/>, the method gathers a list of associated operation types.
        /// </summary>
        /// <param name="mangerId">The ID of the manager for error logging purposes.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains a list of <see cref="MedicalOperationTypeMedicalSpecialityPageModel"/> objects.</returns>
        public async Task<List<MedicalOperationTypeMedicalSpecialityPageModel>> GetMedicalSpecialityWithMedicalOperationType(string mangerId)
        {
            // Catches any failure, logs it with mangerId and returns null rather than a partial
            // list.
            try
            {
                #region GetMedicalSpecialityWithMedicalOperationTypeAsync
                var data = new List<MedicalOperationTypeMedicalSpecialityPageModel>();
                // Every enum value gets an entry, including specialities with no rows, which get
                // an empty MedicalOperationTypeList.
                var specialities = (MedicalSpecialityEnum[])Enum.GetValues(typeof(MedicalSpecialityEnum));
                foreach (var item in specialities)
                {
                    data.Add(new MedicalOperationTypeMedicalSpecialityPageModel()
                    {
                        MedicalSpeciality = item,
                        MedicalOperationTypeList = await db.MedicalOperationTypeMedicalSpecialities.AsNoTracking().Where(x => x.MedicalSpeciality == item).Select(x => x.MedicalOperationType).ToListAsync()
                    });
                }
                return data;
                #endregion
            }
            catch (Exception ex)
            {
                await this.LogError(ex, mangerId);
                return null;
            }
        }

        /// <summary>
        /// Retrieves all medical operation type and medical speciality filter asynchronously and maps them to view models.
        /// </summary>
        /// <returns>
        /// A task that represents the asynchronous operation. The task result contains a list of <see cref="MedicalOperationTypeMedicalSpecialityViewModel"/> objects.
        /// </returns>
        public async Task<List<MedicalOperationTypeMedicalSpecialityViewModel>> GetAll()
        {
            // Loads the whole table with tracking and no filter.
            return Mapper.Map<List<MedicalOperationTypeMedicalSpecialityViewModel>>(await db.MedicalOperationTypeMedicalSpecialities.ToListAsync());
        }


        /// <summary>
        /// Performs a synchronization operation between the specified medical specialty and its associated medical operation types.
        /// Adds or removes medical operation types to ensure the database reflects the input model's state.
        /// </summary>
        /// <param name="model">The view model containing the data for the operation.</param>
        /// <param name="mangerId">The ID of the manager.</param>
        /// <returns>A task that represents the asynchronous operation. The task result indicates whether the operation was successful.</returns>
        public async Task<bool> Operation(MedicalOperationTypeMedicalSpecialityPageModel model, string mangerId)
        {
            // Start a transaction to ensure atomicity of the operation
            var transaction = db.Database.BeginTransaction();
            // The removals and additions are staged and saved together in a single
            // SaveChangesAsync inside the transaction, so either all of them are applied or none
            // are.
            try
            {
                #region Operation
                // Get and remove the MedicalOperationTypes that do not exist in the model's list but exist in the database
                var medicalOperationTypeListShouldBeDeleted =
                await db.MedicalOperationTypeMedicalSpecialities
                 .Where(s => s.MedicalSpeciality == model.MedicalSpeciality && !model.MedicalOperationTypeList.Contains(s.MedicalOperationType))
                 .ToListAsync();
                db.MedicalOperationTypeMedicalSpecialities.RemoveRange(medicalOperationTypeListShouldBeDeleted);

                // Get and add the MedicalOperationTypes in the model's list that do not exist in the database
                foreach (var item in model.MedicalOperationTypeList.Distinct())
                {
                    // This lookup queries the database, so rows added earlier in this loop are not
                    // found; each value of the input list is therefore taken once.
                    if
                    (
                        await db.MedicalOperationTypeMedicalSpecialities.
                        FirstOrDefaultAsync(s => s.MedicalSpeciality == model.MedicalSpeciality && s.MedicalOperationType == item) == null
                    )
                    {
                        // The new row is only staged here and is written when SaveChangesAsync
                        // runs.
                        db.MedicalOperationTypeMedicalSpecialities.Add(new MedicalOperationTypeMedicalSpeciality()
                        {
                            MedicalSpeciality = model.MedicalSpeciality,
                            MedicalOperationType = item
                        });
                    }
                }
                // Save changes to the database
                await db.SaveChangesAsync();
                // Commit the transaction
                await transaction.CommitAsync();
                return true;
                #endregion
            }
            catch (Exception ex)
            {
                // Rollback the transaction if it fails
                await transaction.RollbackAsync();
                // On failure, the input model is logged instead of mangerId.
                await this.LogError(ex, model);
                return false;
            }
            finally
            {
                transaction?.Dispose();
            }
        }
        #endregion
    }
}
