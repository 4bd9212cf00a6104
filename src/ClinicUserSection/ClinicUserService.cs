/*
 * Manages clinic user accounts through the EF Core context from the base service: creating and
 * editing users with their links to related clinics, branches, stocks, rooms, lockers and medical
 * specialities, reading them back, searching, changing passwords, and switching the active or
 * deleted flags. Insert and Edit first clean the id lists with SanitizeIds, check the optional
 * restricted doctor with TrySetRestrictedDoctor, and validate each linked id against the user's
 * main clinic. They then save inside a transaction and return the stored state from GetById. A
 * refused id returns null before anything is committed. Every path that deactivates or deletes a
 * user, or changes a password, also removes that user's refresh tokens in the same save.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerViewModel.ClinicUserSection;
using HealthyPlusCore.Enums.Table;
using HealthyPlusCore.Helpers;
using HealthyPlusCore.Models;
using HealthyPlusModel;
using HealthyPlusModel.ClinicUserSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Security.Claims;

namespace ClinicMangerService.ClinicUserSection
{

    public class ClinicUserService : BaseService, IClinicUserService
    {
        public ClinicUserService(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService) { }

        /// <summary>
        /// Creates a user with a new GUID string id and the current UTC registration time. Link
        /// rows go into the new entity's collections, so one SaveChangesAsync writes them all, and
        /// the result comes back through GetById. Returns null when the restricted doctor check
        /// fails, when any linked id is refused, or when an exception occurs after rollback and
        /// logging.
        /// </summary>
        public async Task<ClinicUserViewModel?> Insert(ClinicUserViewModel model, string managerId)
        {
            // Disposing the transaction without a commit rolls it back, which is what happens on
            // each early return null below; nothing has been saved at those points anyway.
            using var transaction = db.Database.BeginTransaction();
            try
            {
                // SanitizeIds turns a null list into an empty one and drops ids of zero or below
                // and duplicates. For example, [4, 0, 4, -2] becomes [4], so only one link row is
                // created for 4.
                model.ClinicsList = SanitizeIds(model.ClinicsList);
                model.ClinicUserBranchesList = SanitizeIds(model.ClinicUserBranchesList);
                model.ClinicUserStocksList = SanitizeIds(model.ClinicUserStocksList);
                model.ClinicUserRoomsList = SanitizeIds(model.ClinicUserRoomsList);
                model.ClinicUserLockersList = SanitizeIds(model.ClinicUserLockersList);
                // Fields set after the map override whatever AutoMapper copied from the model, so
                // the id, dates, flags and name forms come from here, not from the caller.
                var clinicUser = Mapper.Map<ClinicUser>(model);
                clinicUser.Id = Guid.NewGuid().ToString();
                clinicUser.RegisterDate = DateTime.UtcNow;
                clinicUser.IsDeleted = false;
                clinicUser.IsActive = model.IsActive;
                // Username and email are stored lowercased, with uppercased normalized forms; for
                // example 'Ana.Doe' is saved as 'ana.doe' with 'ANA.DOE' normalized. A null
                // UserName or Email throws and ends in the catch block.
                clinicUser.UserName = model.UserName.ToLower();
                clinicUser.NormalizedUserName = model.UserName.ToUpper();
                clinicUser.Email = model.Email.ToLower();
                clinicUser.NormalizedEmail = model.Email.ToUpper();
                // With an empty password no hash is computed here, so this method sets none.
                if (!string.IsNullOrEmpty(model.Password))
                {
                    clinicUser.PasswordHash = IdentityHelper.HashPassword(model.Password);
                }
                // Runs before any link is checked; a doctor who is missing, inactive or in another
                // clinic stops the insert with null.
                if (!await TrySetRestrictedDoctor(clinicUser, model.ClinicId, model.RestrictedDoctorId))
                    return null;
                // A related clinic must exist and must not be the user's main clinic. With
                // ClinicId 5, the list [5] is refused and the whole insert returns null.
                foreach (int clinicId in model.ClinicsList)
                {
                    if (await db.Clinics.FirstOrDefaultAsync(s => s.ClinicId == clinicId && s.ClinicId != model.ClinicId) == null)
                    {
                        return null;
                    }
                    var item = new ClinicUserRelatedClinic
                    {
                        ClinicUserId = clinicUser.Id,
                        ClinicId = clinicId
                    };
                    clinicUser.ClinicUserRelatedClinic.Add(item);
                }
                // Branch, stock, room and locker ids are accepted only when the row belongs to the
                // user's main clinic, model.ClinicId; one foreign or unknown id refuses the whole
                // insert.
                foreach (int clinicBranchId in model.ClinicUserBranchesList)
                {
                    if (await db.ClinicBranches.FirstOrDefaultAsync(s => s.ClinicBranchId == clinicBranchId && s.ClinicId == model.ClinicId) == null)
                    {
                        return null;
                    }
                    var item = new ClinicUserClinicBranch
                    {
                        ClinicUserId = clinicUser.Id,
                        ClinicBranchId = clinicBranchId
                    };
                    clinicUser.ClinicUserClinicBranch.Add(item);
                }
                foreach (int clinicStockId in model.ClinicUserStocksList)
                {
                    if (await db.ClinicStocks.FirstOrDefaultAsync(s => s.ClinicStockId == clinicStockId && s.ClinicId == model.ClinicId) == null)
                    {
                        return null;
                    }
                    var item = new ClinicUserClinicStock
                    {
                        ClinicUserId = clinicUser.Id,
                        ClinicStockId = clinicStockId
                    };
                    clinicUser.ClinicUserClinicStock.Add(item);
                }
                foreach (int clinicRoomId in model.ClinicUserRoomsList)
                {
                    if (await db.ClinicRooms.FirstOrDefaultAsync(s => s.ClinicRoomId == clinicRoomId && s.ClinicId == model.ClinicId) == null)
                    {
                        return null;
                    }
                    var item = new ClinicUserClinicRoom
                    {
                        ClinicUserId = clinicUser.Id,
                        ClinicRoomId = clinicRoomId
                    };
                    clinicUser.ClinicUserClinicRoom.Add(item);
                }
                foreach (int clinicLockerId in model.ClinicUserLockersList)
                {
                    if (await db.ClinicLockers.FirstOrDefaultAsync(s => s.ClinicLockerId == clinicLockerId && s.ClinicId == model.ClinicId) == null)
                    {
                        return null;
                    }
                    var item = new ClinicUserClinicLocker
                    {
                        ClinicUserId = clinicUser.Id,
                        ClinicLockerId = clinicLockerId
                    };
                    clinicUser.ClinicUserClinicLocker.Add(item);
                }
                // Speciality values are not passed through SanitizeIds and are added as given;
                // setting ClinicUser as well as its id ties each row to the new, not yet saved
                // user.
                foreach (MedicalSpecialityEnum medicalSpeciality in model.ClinicUserMedicalSpecialityList)
                {
                    clinicUser.ClinicUserMedicalSpeciality.Add(new ClinicUserMedicalSpeciality
                    {
                        ClinicUserId = clinicUser.Id,
                        MedicalSpeciality = medicalSpeciality,
                        ClinicUser = clinicUser
                    });
                }
                // Adding the user also adds every link row placed in its collections, so the
                // single SaveChangesAsync writes the user and all links together before the
                // commit.
                await db.ClinicUsers.AddAsync(clinicUser);
                await db.SaveChangesAsync();
                await transaction.CommitAsync();
                // Reading back through GetById returns the stored state, with link lists limited
                // to rows not flagged deleted.
                return await GetById(clinicUser.Id, managerId);
            }
            catch (Exception ex)
            {
                // Rolling back undoes anything written in the transaction; the model is passed to
                // LogError for context, and the caller only sees null.
                await transaction.RollbackAsync();
                await LogError(ex, model);
                return null;
            }
        }
        /// <summary>
        /// This updates a user and brings each link set in line with the lists in the model.
        /// Missing links are soft-deleted, new ones are added, and flagged ones are restored.
        /// Speciality links are fully replaced. The method returns null when the id is empty, the
        /// user is unknown, the doctor check fails, a link id is refused as in Insert, or an error
        /// occurs.
        /// </summary>
        public async Task<ClinicUserViewModel?> Edit(ClinicUserViewModel model, string managerId)
        {
            // Checked before the transaction is opened, so an empty id costs no database work.
            if (string.IsNullOrEmpty(model.Id))
            {
                return null;
            }
            using var transaction = db.Database.BeginTransaction();
            try
            {
                model.ClinicsList = SanitizeIds(model.ClinicsList);
                model.ClinicUserBranchesList = SanitizeIds(model.ClinicUserBranchesList);
                model.ClinicUserStocksList = SanitizeIds(model.ClinicUserStocksList);
                model.ClinicUserRoomsList = SanitizeIds(model.ClinicUserRoomsList);
                model.ClinicUserLockersList = SanitizeIds(model.ClinicUserLockersList);
                // The user is loaded tracked, so the property changes below are written by the
                // SaveChangesAsync calls near the end.
                var clinicUser = await db.ClinicUsers.FirstOrDefaultAsync(s => s.Id == model.Id);
                if (clinicUser == null)
                {
                    return null;
                }
                clinicUser.Email = model.Email.ToLower();
                clinicUser.Name = model.Name;
                clinicUser.PhoneNumber = model.PhoneNumber;
                clinicUser.GenderId = model.GenderId;
                clinicUser.Note = model.Note;
                // An edit clears the soft-delete flag and date, so editing a user removed by
                // DeactiveClinicUser brings it back.
                clinicUser.IsDeleted = false;
                clinicUser.DeletedDate = null;
                clinicUser.IsActive = model.IsActive;
                // An edit that makes the user inactive also deletes all its refresh tokens, as
                // SetActiveStatus does.
                if (!model.IsActive)
                {
                    var refreshTokens = await db.ClinicUserRefreshTokens
                        .Where(s => s.ClinicUserId == clinicUser.Id)
                        .ToListAsync();
                    db.ClinicUserRefreshTokens.RemoveRange(refreshTokens);
                }
                // As in Insert, the username and email are stored lowercased, with uppercased normalized forms.
                clinicUser.UserName = model.UserName.ToLower();
                clinicUser.NormalizedEmail = model.Email.ToUpper();
                clinicUser.NormalizedUserName = model.UserName.ToUpper();
                // The main clinic is taken from the model before the doctor and link checks, and
                // every check below tests against this new clinic. Any stored link whose id is
                // still listed must therefore also belong to the new clinic, or the edit returns
                // null.
                clinicUser.ClinicId = model.ClinicId;
                if (!await TrySetRestrictedDoctor(clinicUser, model.ClinicId, model.RestrictedDoctorId))
                    return null;
                // Branches Filtered By it. ENd Section

                var relatedBranches = await db.ClinicUserClinicBranchs
                    .Where(s => s.ClinicUserId == clinicUser.Id && !model.ClinicUserBranchesList.Contains(s.ClinicBranchId))
                    .ToListAsync();
                // Links whose branch id is no longer listed are only flagged deleted with the
                // current UTC time, never removed. For example, stored [1, 2, 3] with list [2, 4]
                // flags 1 and 3.
                if (relatedBranches != null)
                {
                    foreach (var item in relatedBranches)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }
                // Each listed id is validated first. Then a missing link is added, a flagged one
                // is restored and an active one is left as is; in the example, 2 stays and 4 is
                // added.
                foreach (int item in model.ClinicUserBranchesList)
                {
                    // As in Insert, branches, stocks, rooms and lockers must belong to the user's
                    // main clinic, and a related clinic must exist and not be it.
                    if (await db.ClinicBranches.FirstOrDefaultAsync(s => s.ClinicBranchId == item && s.ClinicId == model.ClinicId) == null)
                        return null;
                    // This lookup reads the database rather than pending changes, so it finds
                    // stored rows including those flagged deleted, which is how a restore is
                    // detected.
                    var branch = await db.ClinicUserClinicBranchs
                        .Where(s => s.ClinicUserId == clinicUser.Id && s.ClinicBranchId == item)
                        .FirstOrDefaultAsync();
                    if (branch == null)
                    {
                        await db.ClinicUserClinicBranchs.AddAsync(new ClinicUserClinicBranch
                        {
                            ClinicUserId = clinicUser.Id,
                            ClinicBranchId = item,
                        });
                    }
                    else if (branch.IsDeleted)
                    {
                        branch.IsDeleted = false;
                        branch.DeletedDate = null;
                    }
                }


                // Clinic List Filtered By it. ENd Section

                var relatedClinics = await db.ClinicUserRelatedClinics
                    .Where(s => s.ClinicUserId == clinicUser.Id && !model.ClinicsList.Contains(s.ClinicId))
                    .ToListAsync();
                if (relatedClinics != null)
                {
                    foreach (var item in relatedClinics)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }

                // Related clinics follow the same flag, add or restore steps, but each id must
                // name an existing clinic other than the new main clinic.
                foreach (var item in model.ClinicsList)
                {
                    if (await db.Clinics.FirstOrDefaultAsync(s => s.ClinicId == item && s.ClinicId != model.ClinicId) == null)
                        return null;
                    var clinic = await db.ClinicUserRelatedClinics
                        .Where(s => s.ClinicUserId == clinicUser.Id && s.ClinicId == item)
                        .FirstOrDefaultAsync();

                    if (clinic == null)
                    {
                        await db.ClinicUserRelatedClinics.AddAsync(new ClinicUserRelatedClinic
                        {
                            ClinicUserId = clinicUser.Id,
                            ClinicId = item,
                        });
                    }
                    else if (clinic.IsDeleted)
                    {
                        clinic.IsDeleted = false;
                        clinic.DeletedDate = null;
                    }
                }
                // Stock List Filtered By it. ENd Section

                var clinicStocks = await db.ClinicUserClinicStocks
                    .Where(s => s.ClinicUserId == clinicUser.Id && !model.ClinicUserStocksList.Contains(s.ClinicStockId))
                    .ToListAsync();
                // Stocks, rooms and lockers repeat the branch steps, each with its own link table
                // and id column.
                if (clinicStocks != null)
                {
                    foreach (var item in clinicStocks)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }
                foreach (var item in model.ClinicUserStocksList)
                {
                    if (await db.ClinicStocks.FirstOrDefaultAsync(s => s.ClinicStockId == item && s.ClinicId == model.ClinicId) == null)
                        return null;
                    var stock = await db.ClinicUserClinicStocks.Where(s => s.ClinicUserId == clinicUser.Id && s.ClinicStockId == item).FirstOrDefaultAsync();
                    if (stock == null)
                    {
                        await db.ClinicUserClinicStocks.AddAsync(new ClinicUserClinicStock
                        {
                            ClinicUserId = clinicUser.Id,
                            ClinicStockId = item,
                        });
                    }
                    else if (stock.IsDeleted)
                    {
                        stock.IsDeleted = false;
                        stock.DeletedDate = null;
                    }
                }


                // Room List Filtered By it. ENd Section
                var roomList = await db.ClinicUserClinicRooms
                    .Where(s => s.ClinicUserId == clinicUser.Id && !model.ClinicUserRoomsList.Contains(s.ClinicRoomId))
                    .ToListAsync();
                if (roomList != null)
                {
                    foreach (var item in roomList)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }
                foreach (var item in model.ClinicUserRoomsList)
                {
                    if (await db.ClinicRooms.FirstOrDefaultAsync(s => s.ClinicRoomId == item && s.ClinicId == model.ClinicId) == null)
                        return null;
                    var room = await db.ClinicUserClinicRooms
                        .Where(s => s.ClinicUserId == clinicUser.Id && s.ClinicRoomId == item)
                        .FirstOrDefaultAsync();
                    if (room == null)
                    {
                        await db.ClinicUserClinicRooms.AddAsync(new ClinicUserClinicRoom
                        {
                            ClinicUserId = clinicUser.Id,
                            ClinicRoomId = item,
                        });
                    }
                    else if (room.IsDeleted)
                    {
                        room.IsDeleted = false;
                        room.DeletedDate = null;
                    }
                }

                // Locker List Filtered By it. ENd Section
                var lockerList = await db.ClinicUserClinicLockers
                    .Where(s => s.ClinicUserId == clinicUser.Id && !model.ClinicUserLockersList.Contains(s.ClinicLockerId))
                    .ToListAsync();
                if (lockerList != null)
                {
                    foreach (var item in lockerList)
                    {
                        item.IsDeleted = true;
                        item.DeletedDate = DateTime.UtcNow;
                    }
                }
                foreach (var item in model.ClinicUserLockersList)
                {
                    if (await db.ClinicLockers.FirstOrDefaultAsync(s => s.ClinicLockerId == item && s.ClinicId == model.ClinicId) == null)
                        return null;
                    var locker = await db.ClinicUserClinicLockers
                        .Where(s => s.ClinicUserId == clinicUser.Id && s.ClinicLockerId == item)
                        .FirstOrDefaultAsync();
                    if (locker == null)
                    {
                        await db.ClinicUserClinicLockers.AddAsync(new ClinicUserClinicLocker
                        {
                            ClinicUserId = clinicUser.Id,
                            ClinicLockerId = item,
                        });
                    }
                    else if (locker.IsDeleted)
                    {
                        locker.IsDeleted = false;
                        locker.DeletedDate = null;
                    }
                }

                // Specialities are saved one at a time inside the loop so that the next lookup,
                // which reads the database, sees the row just added. A list with the same value
                // twice therefore adds it only once.
                foreach (MedicalSpecialityEnum medSpecEnum in model.ClinicUserMedicalSpecialityList)
                {
                    if (await db.ClinicUserMedicalSpecialities.Where(s => s.MedicalSpeciality == medSpecEnum && s.ClinicUserId == model.Id)
                        .FirstOrDefaultAsync() == null)
                    {
                        await db.ClinicUserMedicalSpecialities.AddAsync(new ClinicUserMedicalSpeciality
                        {
                            ClinicUserId = model.Id,
                            MedicalSpeciality = medSpecEnum
                        });
                        await db.SaveChangesAsync();
                    }
                }

                // Specialities no longer listed are removed outright rather than flagged, and
                // GetById reads them without an IsDeleted filter.
                var medicalSpecialities = await db.ClinicUserMedicalSpecialities.Where(s => s.ClinicUserId == model.Id &&
                !model.ClinicUserMedicalSpecialityList.Contains(s.MedicalSpeciality))
                    .ToListAsync();
                db.ClinicUserMedicalSpecialities.RemoveRange(medicalSpecialities);
                await db.SaveChangesAsync();
                // The commit comes only after the final save; until then, an exception sends
                // control to the catch block, whose rollback also undoes the speciality rows saved
                // in the loop.
                await transaction.CommitAsync();
                return await GetById(clinicUser.Id, managerId);
            }
            catch (Exception ex)
            {
                await transaction.RollbackAsync();
                await LogError(ex, model);
                return null;
            }
        }
        /// <summary>
        /// Maps the user row through AutoMapper, then fills each id list with a separate query.
        /// Link lists keep only rows not flagged deleted, while the user itself is returned even
        /// when soft-deleted. Returns null for an unknown id. Insert and Edit call it to build
        /// their result.
        /// </summary>
        public virtual async Task<ClinicUserViewModel?> GetById(string id, string managerId)
        {
            var data = await db.ClinicUsers
                .FirstOrDefaultAsync(s => s.Id == id);
            if (data == null)
            {
                return null;
            }

            var model = Mapper.Map<ClinicUserViewModel>(data);

            model.ClinicsList = await db.ClinicUserRelatedClinics
                .Where(s => s.ClinicUserId == data.Id &&
                 s.IsDeleted == false)
                .Select(s => s.ClinicId)
                .ToListAsync();


            model.ClinicUserBranchesList = await db.ClinicUserClinicBranchs
                .Where(s => s.ClinicUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClinicBranchId)
                .ToListAsync();


            model.ClinicUserStocksList = await db.ClinicUserClinicStocks
                .Where(s => s.ClinicUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClinicStockId)
                .ToListAsync();


            model.ClinicUserRoomsList = await db.ClinicUserClinicRooms
                .Where(s => s.ClinicUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClinicRoomId)
                .ToListAsync();


            model.ClinicUserLockersList = await db.ClinicUserClinicLockers
                .Where(s => s.ClinicUserId == data.Id && s.IsDeleted == false)
                .Select(s => s.ClinicLockerId)
                .ToListAsync();

            model.ClinicUserMedicalSpecialityList = await db.ClinicUserMedicalSpecialities.Where(s => s.ClinicUserId == id)
            .Select(s => s.MedicalSpeciality).ToListAsync();
            return model;
        }
        /// <summary>
        /// Each criterion applies only when set: text fields match by substring, and a null flag or
        /// id means no filter. Total is counted on the whole filtered query, then Skip and Take
        /// page the ordered projection. For example, 45 matches with Skip 40 and Take 20 give Total
        /// 45 and 5 rows.
        /// </summary>
        public async Task<SearchResponseViewModel> Search(ClinicUserSearchModel model)
        {
            // The email and phone substring tests first require a non-empty stored value, so users
            // without an email or phone are left out whenever that filter is given.
            var query = db.ClinicUsers.Include(s => s.Clinic)
                .Where(s => (string.IsNullOrEmpty(model.Name) || s.Name.Contains(model.Name))
                && (string.IsNullOrEmpty(model.Email) || (!string.IsNullOrEmpty(s.Email) && s.Email.Contains(model.Email)))
                && (model.IsDeleted == null || s.IsDeleted == Convert.ToBoolean(model.IsDeleted))
                 && (model.IsActive == null || s.IsActive == Convert.ToBoolean(model.IsActive))
                   && (model.ClinicId == null || s.ClinicId == model.ClinicId)
                  && (model.GenderId == null || s.GenderId == model.GenderId)
                  && (string.IsNullOrEmpty(model.PhoneNumber) || (!string.IsNullOrEmpty(s.PhoneNumber) && s.PhoneNumber.Contains(model.PhoneNumber)))
                ).OrderByDescending(s => s.ClinicId);
            var data = new SearchResponseViewModel();
            data.Total = await query.CountAsync();
            // Returns anonymous objects that carry the main clinic's name; PasswordHash and other
            // columns not listed are not selected.
            data.Data = await query.Select(s =>
            new
            {
                s.ClinicId,
                s.Name,
                s.BirthDate,
                s.GenderId,
                s.Note,
                s.Photo,
                s.RegisterDate,
                s.DeletedDate,
                s.IsDeleted,
                s.IsActive,
                s.Id,
                s.UserName,
                s.Email,
                ClinicName = s.Clinic.Name,
                s.PhoneNumber
            }
            ).Skip(model.Skip).Take(model.Take).ToListAsync();

            return data;
        }


        /// <summary>
        /// Returns false for an unknown user or an empty password and changes nothing. Otherwise it
        /// stores the new hash and deletes every refresh token of the user, so none stored before
        /// the change remains. Both changes go out in the one SaveChangesAsync. Errors are logged
        /// and reported as false.
        /// </summary>
        public async Task<bool> UpdatePassword(UpdatePasswordViewModel model, string managerId)
        {
            try
            {
                var item = await db.ClinicUsers.FirstOrDefaultAsync(s => s.Id == model.UserId);
                if (item == null || string.IsNullOrEmpty(model.Password))
                {
                    return false;
                }
                item.PasswordHash = IdentityHelper.HashPassword(model.Password);
                var refreshTokens = await db.ClinicUserRefreshTokens.Where(s => s.ClinicUserId == model.UserId).ToListAsync();
                db.ClinicUserRefreshTokens.RemoveRange(refreshTokens);
                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                return false;
            }
        }

        /// <summary>
        /// Lists the active doctors of one clinic, ordered by name, as untracked anonymous objects
        /// with id, name and code; an unknown clinic gives an empty list. These are the doctors
        /// TrySetRestrictedDoctor accepts for that clinic.
        /// </summary>
        public async Task<object> GetActiveDoctorsByClinic(int clinicId)
        {
            var data = await db.Doctors
                .Where(s => s.ClinicId == clinicId && s.IsActive)
                .OrderBy(s => s.Name)
                .Select(s => new { s.DoctorId, s.Name, s.Code })
                .AsNoTracking()
                .ToListAsync();
            return data;
        }

        /// <summary>
        /// Sets or clears RestrictedDoctorId on the entity without saving; the caller's
        /// SaveChangesAsync persists it. A null id clears the restriction and succeeds. Otherwise
        /// the doctor must exist, belong to the given clinic and be active; if not, it returns
        /// false and leaves the field unchanged.
        /// </summary>
        private async Task<bool> TrySetRestrictedDoctor(ClinicUser clinicUser, int clinicId, int? restrictedDoctorId)
        {
            if (restrictedDoctorId == null)
            {
                clinicUser.RestrictedDoctorId = null;
                return true;
            }

            var doctorBelongsToClinic = await db.Doctors.AnyAsync(s =>
                s.DoctorId == restrictedDoctorId &&
                s.ClinicId == clinicId &&
                s.IsActive);

            if (!doctorBelongsToClinic)
                return false;

            clinicUser.RestrictedDoctorId = restrictedDoctorId;
            return true;
        }

        /// <summary>
        /// Always returns a new list and never null, so callers can loop over it and use Contains
        /// in queries without a null check.
        /// </summary>
        private static List<int> SanitizeIds(List<int>? ids)
        {
            return ids?
                .Where(id => id > 0)
                .Distinct()
                .ToList() ?? new List<int>();
        }
        /// <summary>
        /// Changes only IsActive. Turning a user off also deletes its refresh tokens, while turning
        /// it on leaves tokens and the deleted flag as they are. Returns false for an unknown id or
        /// a logged error.
        /// </summary>
        public async Task<bool> SetActiveStatus(string id, bool isActive, string managerId)
        {
            try
            {
                var model = await db.ClinicUsers.Where(s => s.Id == id).FirstOrDefaultAsync();
                if (model == null)
                {
                    return false;
                }
                model.IsActive = isActive;
                if (!isActive)
                {
                    var refreshTokens = await db.ClinicUserRefreshTokens
                        .Where(s => s.ClinicUserId == id)
                        .ToListAsync();
                    db.ClinicUserRefreshTokens.RemoveRange(refreshTokens);
                }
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
        /// Soft-deletes the user by flag and UTC date and removes its refresh tokens in one save.
        /// IsActive and the link rows are left unchanged, and a later Edit clears the flag again.
        /// Returns false for an unknown id or a logged error.
        /// </summary>
        public async Task<bool> DeactiveClinicUser(string id, string managerId)
        {
            try
            {
                var model = await db.ClinicUsers.Where(s => s.Id == id).FirstOrDefaultAsync();
                if (model == null)
                {
                    return false;
                }
                model.IsDeleted = true;
                model.DeletedDate = DateTime.UtcNow;

                var refreshTokens = await db.ClinicUserRefreshTokens
                    .Where(s => s.ClinicUserId == id)
                    .ToListAsync();
                db.ClinicUserRefreshTokens.RemoveRange(refreshTokens);

                await db.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                await LogError(ex, id);
                return false;
            }
        }



    }
}
