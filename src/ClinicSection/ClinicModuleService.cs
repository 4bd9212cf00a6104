/*
 * Keeps the set of modules assigned to a clinic. GetClinicModule reads the modules through a
 * stored procedure. Save brings the clinic's ClinicModule rows in line with a submitted list
 * inside a database transaction. It loads the current rows once, removes those missing from the
 * list, adds list entries that have no row, then saves and commits. On any exception it logs,
 * rolls back and returns -1.
 */
using Microsoft.AspNetCore.Http;
using Chronicle.Services;
using AutoMapper;
using ClinicMangerViewModel.ClinicSection;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using System.Data;


using DateOnly = System.DateOnly;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.ClinicSection;

 public class ClinicModuleService : BaseService, IClinicModuleService
    {
      
        public ClinicModuleService(HealthyPlusContext db,IMapper mapper, IErrorLoggingService errorLogger,
            IHttpContextAccessor httpContextAccessor
          ,IExternalApiLoggingService externalLogService)
            : base(db,mapper, errorLogger, httpContextAccessor,externalLogService) { }

        public async Task<List<SP_GetMangerModule>> GetClinicModule(int clinicId)
        {
            
            // The int clinic id is inlined into the EXECUTE text, and FromSqlRaw maps the
            // procedure's result rows onto SP_GetMangerModule.
            var sql=$"EXECUTE dbo.SP_GetMangerModule {clinicId}";

            return await db.SP_GetMangerModule
                           .FromSqlRaw(
                           sql)
                           .ToListAsync();

        }
        public async Task<int> Save(ClinicModuleViewModel model,string managerId)
        {
            var transaction = db.Database.BeginTransaction();

            try
            {
                 // These rows are loaded before any change, so the add loop below compares against
                 // the rows as they stood, including those being removed.
                 var oldList=await db.ClinicModules.Where(s=> s.ClinicId==model.ClinicId).ToListAsync();

                foreach (var old in oldList)
                {

                    // FirstOrDefault yields 0 when nothing matches, so a row is removed when its
                    // ModuleId is absent from model.Modules. Example: rows {1,2,3} with list {2,4}
                    // removes 1 and 3.
                    if(model.Modules.Where(s=>s==old.ModuleId).FirstOrDefault() == 0)
                    {
                        db.ClinicModules.Remove(old);
                    }
                }

               
                foreach (var item in model.Modules)
                {
                    if(oldList.Where(s=> s.ModuleId == item ).FirstOrDefault() == null)
                    {
                        // In the example only 4 is added, and 2 keeps its existing row.
                        await db.ClinicModules.AddAsync(new ClinicModule() { ModuleId =item, ClinicId = model.ClinicId });
                    }
                }
                // This is the count of affected rows: 3 in the example (two deletes, one insert).
                var result= await db.SaveChangesAsync();
                await transaction.CommitAsync();


                return result;
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                await transaction.RollbackAsync();
                return -1;  
            }
            finally
            {
                transaction.Dispose();

            }



        }
      
    }
