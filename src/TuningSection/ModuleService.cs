/*
 * Manages the module tree, where each module has a parent and children, on top of the generic
 * business service. Delete refuses a module that still has children. Otherwise it removes the
 * clinic-module links and their clinic-user links before the module itself. Edit uses
 * GetAllChildren to gather the module's whole subtree, rejects a new parent that is the module or
 * one of its descendants, and then hands over to the base edit.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.TuningSection;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.TuningSection
{
    public class ModuleService : BaseBusinessService<Module, ModuleViewModel>, IModuleService
    {
        public ModuleService(HealthyPlusContext db, IMapper mapper
        , IErrorLoggingService errorLogger
        , IHttpContextAccessor httpContextAccessor
        , IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
        }
        /// <summary>
        /// Returns false for an unknown id. The exception thrown for a module with children is
        /// caught below, so that case also ends in false, after the error is logged.
        /// </summary>
        public override async Task<bool> Delete(int id, string managerId)
        {
            try
            {
                var data = await db.Modules.Include(m => m.Children).FirstOrDefaultAsync(m => m.ModuleId == id);
                if (data == null)
                {
                    return false;
                }
                // Check if the page has children
                if (data.Children.Count > 0)
                {
                    throw new Exception("Cannot delete a page that has child pages. Move or delete children first.");
                }

                //delete id in clinic modules and clinicusersmodule
                var clinicModuleList = await db.ClinicModules.Include(cm => cm.ClinicUserClinicModule).Where(cm => cm.ModuleId == id).ToListAsync();
                // Removal goes from the bottom up: each clinic module's clinic-user links, then
                // the clinic modules, then the module. A single SaveChangesAsync sends all of it
                // together.
                foreach (var item in clinicModuleList)
                {
                    db.ClinicUserClinicModules.RemoveRange(item.ClinicUserClinicModule);
                }

                db.ClinicModules.RemoveRange(clinicModuleList);
                db.Modules.Remove(data);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, id);
                return false;
            }
        }
        /// <summary>
        /// Before the normal edit, stops a module from being moved under itself or one of its own
        /// descendants, which would make a loop in the tree. Returns null when validation fails or
        /// on any error.
        /// </summary>
        public override async Task<ModuleViewModel?> Edit(ModuleViewModel model, string managerId)
        {

            try
            {
                var data = await FoundValidation(model);
                // A null from FoundValidation ends the edit with null before any tree check.
                if (data == null) return null;

                if (model.ParentId != null)
                {
                    // For example, module 1 has child 2 and module 2 has child 5, so
                    // GetAllChildren(1) gives [2, 5] and a ParentId of 1, 2 or 5 is rejected. A
                    // null ParentId skips the check.
                    var children = await GetAllChildren(data.ModuleId);

                    // Prevent setting parent_id to itself or any of its descendants
                    if (model.ParentId == data.ModuleId || children.Contains((int)model.ParentId))
                    {
                        // Caught below, so the caller gets null and the error is logged.
                        throw new Exception("A father cannot be one of the children.");
                    }
                }

                return await base.Edit(model, managerId);
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                return null;
            }
        }
        /// <summary>
        /// Collects the subtree depth-first: it adds the direct children, then expands each one
        /// with another query, one per module. It loops over a copy because the list grows inside
        /// the loop, and a missing id throws.
        /// </summary>
        private async Task<List<int>> GetAllChildren(int id)
        {
            var children = new List<int>();
            var data = await db.Modules.Include(s => s.Children).FirstOrDefaultAsync(dc => dc.ModuleId == id) ??
            throw new Exception("object not found");
            children.AddRange(data.Children.Select(s => s.ModuleId).ToList());
            foreach (var item in children.ToList())
            {
                children.AddRange(await GetAllChildren(item));
            }
            return children;
        }
    }
}
