/*
 * Administers manager accounts: create, edit, soft delete, search, password change and photo
 * update, all against the HealthyPlusContext held by BaseService. The write methods and Search
 * catch exceptions, log them through LogError, and return null or false, so callers see a failure
 * only as that value. Deleting a manager or changing its password also drops every refresh token
 * it holds, which ends refresh sign-in through AuthenticateService. Each call stages its changes
 * on the context and commits them with one SaveChangesAsync.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.MangerSection;
using HealthyPlusCore.Helpers;
using HealthyPlusCore.Models;
using HealthyPlusCore.Models.Entitty;
using HealthyPlusCore.Models.Security;
using HealthyPlusModel;
using HealthyPlusModel.MangerSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService.MangerSection
{
    public class MangerManagementService : BaseService, IMangerManagementService
    {
        public MangerManagementService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService) { }

        /// <summary>
        /// Creates a manager with a hashed password. The user name and email are stored
        /// lowercased, with uppercased normalized forms. Returns null when the user name is taken
        /// or on any error.
        /// </summary>
        public async Task<MangerManagementViewModel?> Insert(MangerManagementViewModel model, string mangerId)
        {
            try
            {
                // The check compares against the stored uppercase form, so 'Admin' and 'admin'
                // count as the same name. A taken name returns null without anything being logged.
                if (await db.Mangers.AnyAsync(s => s.NormalizedUserName == model.UserName.ToUpper()))
                {
                    return null;
                }
                // AutoMapper copies the view model's fields first. The lines below then override
                // the id, date, deleted flag and name forms, whatever the model held.
                var manger = Mapper.Map<Manger>(model);
                // Ids are GUID strings. AuthenticateService later puts this value in the sub
                // claim.
                manger.Id = Guid.NewGuid().ToString();
                manger.RegisterDate = DateTime.UtcNow;
                manger.IsDeleted = false;
                // Example: UserName 'Admin1' is stored as 'admin1', with NormalizedUserName
                // 'ADMIN1'. IsValidUser lowercases its input to match the stored 'admin1'.
                manger.UserName = model.UserName.ToLower();
                manger.NormalizedUserName = model.UserName.ToUpper();
                // A null email stays null in both the stored and the normalized form.
                manger.Email = model.Email?.ToLower();
                manger.NormalizedEmail = model.Email?.ToUpper();
                // Without a password, PasswordHash keeps whatever the mapper set. If it ends up
                // empty, IsValidUser refuses the account until ChangePassword sets a hash.
                if (!string.IsNullOrEmpty(model.Password))
                {
                    manger.PasswordHash = IdentityHelper.HashPassword(model.Password);
                }
                await db.Mangers.AddAsync(manger);
                // Commits the insert. The mapped result carries the generated Id and RegisterDate.
                await db.SaveChangesAsync();
                return Mapper.Map<MangerManagementViewModel>(manger);
            }
            catch (Exception ex)
            {
                // The user name goes to the log as context. The caller only sees null, the same as
                // for a taken name.
                await LogError(ex, model.UserName);
                return null;
            }
        }

        /// <summary>
        /// Updates the name, email, phone and active flag; the user name and password stay.
        /// </summary>
        public async Task<MangerManagementViewModel?> Edit(MangerManagementViewModel model, string mangerId)
        {
            try
            {
                // The row is tracked, so setting its properties and then saving writes an update.
                var manger = await db.Mangers.FirstOrDefaultAsync(s => s.Id == model.Id);
                if (manger == null)
                {
                    return null;
                }
                // Only these five fields change. IsDeleted is left alone, so an edit never undoes
                // a delete.
                manger.Name = model.Name;
                manger.Email = model.Email?.ToLower();
                manger.NormalizedEmail = model.Email?.ToUpper();
                manger.PhoneNumber = model.PhoneNumber;
                // Setting IsActive to false blocks both password and refresh sign-in, since both
                // check it. Existing refresh tokens are not removed.
                manger.IsActive = model.IsActive;
                await db.SaveChangesAsync();
                return Mapper.Map<MangerManagementViewModel>(manger);
            }
            catch (Exception ex)
            {
                await LogError(ex, model.Id);
                return null;
            }
        }

        /// <summary>
        /// Soft delete: the manager is flagged and its refresh tokens removed.
        /// </summary>
        public async Task<bool> Delete(string id, string mangerId)
        {
            try
            {
                // Deleted managers are still found here, so deleting twice returns true and sets
                // DeletedDate again.
                var manger = await db.Mangers.FirstOrDefaultAsync(s => s.Id == id);
                if (manger == null)
                {
                    return false;
                }
                manger.IsDeleted = true;
                manger.DeletedDate = DateTime.UtcNow;
                // This only stages the removals. The save below commits the flag and the token
                // deletions together.
                await RemoveRefreshTokens(id);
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
        /// Returns deleted managers too. Exceptions are not caught here and reach the caller.
        /// </summary>
        public async Task<MangerManagementViewModel?> GetById(string id, string mangerId)
        {
            var manger = await db.Mangers.FirstOrDefaultAsync(s => s.Id == id);
            return manger == null ? null : Mapper.Map<MangerManagementViewModel>(manger);
        }

        /// <summary>
        /// Each filter is skipped when empty. Total counts every match before paging.
        /// </summary>
        public async Task<SearchResponseViewModel?> Search(MangerSearchModel model, string mangerId)
        {
            try
            {
                // Name and Email are substring matches. IsActive and IsDeleted filter only when
                // given, so a null IsDeleted lists deleted managers as well. Results come newest
                // RegisterDate first.
                var query = db.Mangers.Where(s =>
                    (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name)) &&
                    (string.IsNullOrEmpty(model.Email) || (s.Email != null && s.Email.Contains(model.Email))) &&
                    (model.IsActive == null || s.IsActive == model.IsActive) &&
                    (model.IsDeleted == null || s.IsDeleted == model.IsDeleted)
                ).OrderByDescending(s => s.RegisterDate);
                var data = new SearchResponseViewModel();
                // The count is taken on the filtered query before Skip and Take. Example: 45
                // matches with Skip 20 and Take 10 give Total 45 and rows 21 to 30.
                data.Total = await query.CountAsync();
                data.Data = Mapper.Map<List<MangerManagementViewModel>>(await query.Skip(model.Skip).Take(model.Take).ToListAsync());
                return data;
            }
            catch (Exception ex)
            {
                // The whole search model is logged as context.
                await LogError(ex, model);
                return null;
            }
        }

        /// <summary>
        /// Sets a new password for the manager and removes its refresh tokens, so it signs in
        /// again. False for an unknown manager or an empty password.
        /// </summary>
        public async Task<bool> ChangePassword(ChangeMangerLoginCreditional model, string id)
        {
            try
            {
                var manger = await db.Mangers.FirstOrDefaultAsync(s => s.Id == id);
                // An empty password is refused before anything changes, so this method never
                // leaves an account without a hash.
                if (manger == null || string.IsNullOrEmpty(model.Password))
                {
                    return false;
                }
                manger.PasswordHash = IdentityHelper.HashPassword(model.Password);
                // The token removals are staged with the new hash and committed in the same save,
                // so old refresh tokens stop working once the password changes.
                await RemoveRefreshTokens(id);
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
        /// Stores the Photo value as given, for deleted or inactive managers as well.
        /// </summary>
        public async Task<bool> UpdatePhoto(UpdateUserPhotoModel model, string userId)
        {
            try
            {
                var manger = await db.Mangers.FirstOrDefaultAsync(s => s.Id == userId);
                if (manger == null)
                {
                    return false;
                }
                manger.Photo = model.Photo;
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, userId);
                return false;
            }
        }

        /// <summary>
        /// Loads the manager's tokens and marks them for removal. The caller's SaveChangesAsync
        /// actually deletes them.
        /// </summary>
        private async Task RemoveRefreshTokens(string mangerId)
        {
            db.MangerRefreshTokens.RemoveRange(await db.MangerRefreshTokens.Where(s => s.MangerId == mangerId).ToListAsync());
        }
    }
}
