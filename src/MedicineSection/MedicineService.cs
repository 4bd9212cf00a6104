/*
 * Keeps the local medicine catalogue in step with an external directory reached through the
 * injected helper, and reads single medicines back as view models. The public update methods each
 * fetch a directory record (by key, by a stored medicine's key, or for a range of keys) and hand
 * it to one private core routine. That routine upserts the medicine, its companies, the
 * medicine–company links and the alternative links. It ends by calling GetById, so every update
 * returns the same shape a plain read does. Failures are logged through the inherited LogError and
 * become a null result instead of an exception.
 */
using AutoMapper;
using Chronicle.Services;
using ClinicMangerService.MedicineSection.Helper;
using ClinicMangerViewModel.MedicineSection;
using HealthyPlusModel;
using HealthyPlusModel.MedicineSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ClinicMangerService.MedicineSection
{
    public class MedicineService : BaseBusinessService<Medicine, MedicineViewModel>, IMedicineService
    {
        #region Ctor
        /// <summary>
        /// Source of directory records; every update path fetches through it.
        /// </summary>
        private readonly IMedicineHelper _medicineHelper;
        public MedicineService(HealthyPlusContext db, IMapper mapper, IMedicineHelper medicineHelper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
            _medicineHelper = medicineHelper;
        }
        #endregion Ctor

        #region Base

        #region GetById
        /// <summary>
        /// Looks the medicine up by its database id, not by the directory key. A missing row throws
        /// inside the try, so the id is logged and the caller gets null. Companies come back as
        /// bare company ids from the link table. Alternatives are resolved in a second query and
        /// mapped to full view models.
        /// </summary>
        public async override Task<MedicineViewModel> GetById(int id, string mangerId)
        {
            try
            {
                var medicine = await db.Medicines.FirstOrDefaultAsync(s => s.MedicineId == id) ?? throw new Exception("Medicine Not Found");
                var model = Mapper.Map<MedicineViewModel>(medicine);
                model.Companies = await db.MedicineMedicineCompanies.Where(s => s.MedicineId == medicine.MedicineId).Select(s => s.MedicineCompanyId).ToListAsync();
                var alternative = await db.MedicineAlternatives.Where(s => s.MedicineId == id).Select(s => s.AlternativeId).ToListAsync();

                model.Alternatives = Mapper.Map<List<MedicineViewModel>>(await db.Medicines.Where(s => alternative.Contains(s.MedicineId)).ToListAsync());
                return model;
            }
            catch (Exception ex)
            {

                await LogError(ex,id);
                return null;
            }
        }
        #endregion GetById

        #endregion Base

        #region Helper
        /// <summary>
        /// Walks directory keys from stratKey up to but not including endKey; for stratKey 1 and
        /// endKey 5 it processes keys 1, 2, 3 and 4. Each key has its own try, so a failed fetch or
        /// save is logged with that key and the loop moves on to the next one.
        /// </summary>
        public async Task UpdateAllMedicine(string mangerId,bool skipIfFounded,int stratKey,int endKey)
        {
            for (int i = stratKey; i < endKey; i++)
            {
                try
                {
                    // With skipIfFounded set, keys already stored are left untouched and not
                    // fetched again; otherwise every key in the range is refreshed.
                    if (skipIfFounded)
                    {
                        if (await db.Medicines.FirstOrDefaultAsync(s => s.Key == i) is not null)
                            continue;
                    }

                    var model = await _medicineHelper.GetFromDalilalDwaa(i, mangerId) ?? throw new Exception("Error in Get From Dalilal Dwaa");
                   await UpdateFromDalilalDwaaCore(model, mangerId);
                }
                catch (Exception ex)
                {
                    await LogError(ex,i);
                }
               

            }
        }
        /// <summary>
        /// Refreshes or creates the medicine for one directory key. A null from the helper is
        /// turned into an exception, so it is logged and null is returned.
        /// </summary>
        public async Task<MedicineViewModel> UpdateFromDalilalDwaaByKey(int key, string mangerId)
        {
            try
            {
          
                var model = await _medicineHelper.GetFromDalilalDwaa(key, mangerId) ?? throw new Exception("Error in Get From Dalilal Dwaa");
                return await UpdateFromDalilalDwaaCore(model, mangerId);
            }
            catch (Exception ex)
            {

                await LogError(ex,key);
                return null;
            }
        }
        /// <summary>
        /// Refreshes a medicine already stored by using its stored Key to fetch the directory
        /// record. On failure the database id, not the key, is what gets logged.
        /// </summary>
        public async Task<MedicineViewModel> UpdateFromDalilalDwaaById(int id, string mangerId)
        {
            try
            {
                var medicine = await db.Medicines.FirstOrDefaultAsync(s => s.MedicineId == id) ?? throw new Exception("Medicine Not Found");
                var model = await _medicineHelper.GetFromDalilalDwaa(medicine.Key, mangerId) ?? throw new Exception("Error in Get From Dalilal Dwaa");
                return await UpdateFromDalilalDwaaCore(model, mangerId);
            }
            catch (Exception ex)
            {

                await LogError(ex,id);
                return null;
            }
        }

        /// <summary>
        /// Upserts one directory record and returns it through GetById. Each step saves straight
        /// away because later steps need generated ids: the medicine's MedicineId for its link rows
        /// and a new company's MedicineCompanyId for its link.
        /// </summary>
        private async Task<MedicineViewModel> UpdateFromDalilalDwaaCore(DalilalDwaaModel model, string mangerId)
        {

            // Matching is by directory Key. An unknown key creates a new row with the created
            // audit fields set; a known one is overwritten field by field with the modified audit
            // fields set.
            var medicine = await db.Medicines.Include(s => s.MedicineAlternative).Include(s => s.MedicineMedicineCompany).FirstOrDefaultAsync(s => s.Key == model.Key);
            if (medicine == null)
            {
                medicine = new Medicine { Title = model.Title, ScientificName = model.ScientificName, TradeName = model.TradeName, Key = model.Key, Image = model.Image, Price = model.Price, Description = model.Description, CreatedId = mangerId, CreatedDate = DateTime.UtcNow };

                await db.Medicines.AddAsync(medicine);
                await db.SaveChangesAsync();

            }
            else
            {
                medicine.Title = model.Title;
                medicine.ScientificName = model.ScientificName;
                medicine.TradeName = model.TradeName;
                medicine.Key = model.Key;
                medicine.Image = model.Image;
                medicine.Price = model.Price;
                medicine.Description = model.Description;
                medicine.ModifiedId = mangerId; medicine.ModifiedDate = DateTime.UtcNow;
                await db.SaveChangesAsync();
            }

            foreach (var item in model.MedicineCompanieKeys)
            {
                // Companies are also matched by their directory key, and their name is overwritten
                // from the record on every update.
                var company = await db.MedicineCompanies.FirstOrDefaultAsync(s => s.Key == item.Key);
                if (company == null)
                {
                    company = new MedicineCompany { Name = item.Name, Key = item.Key, CreatedDate = DateTime.UtcNow, CreatedId = mangerId };
                    await db.MedicineCompanies.AddAsync(company);
                    await db.SaveChangesAsync();
                }
                else
                {
                    company.Name = item.Name;
                    company.ModifiedDate = DateTime.UtcNow;company.ModifiedId = mangerId;
                    await db.SaveChangesAsync();
                }

                // The link is only added when this medicine–company pair is absent, so repeated
                // updates do not duplicate it.
                var medicineMedicineCompany = await db.MedicineMedicineCompanies.FirstOrDefaultAsync(s => s.MedicineCompanyId == company.MedicineCompanyId && s.MedicineId == medicine.MedicineId);
                if (medicineMedicineCompany == null)
                {
                    medicineMedicineCompany = new MedicineMedicineCompany { MedicineCompanyId = company.MedicineCompanyId, MedicineId = medicine.MedicineId };

                    await db.MedicineMedicineCompanies.AddAsync(medicineMedicineCompany);
                    await db.SaveChangesAsync();
                }
            }
            // Link rows for companies no longer listed by the directory are deleted. If
            // MedicineCompanieKeys is empty, listedCompanyIds is empty and every company link of
            // this medicine is removed.
            var listedCompanyIds = await db.MedicineCompanies.Where(s => model.MedicineCompanieKeys.Select(s => s.Key).ToList().Contains(s.Key)).Select(s => s.MedicineCompanyId).ToListAsync();
            var droppedCompanyLinks = await db.MedicineMedicineCompanies.Where(s => !listedCompanyIds.Contains(s.MedicineCompanyId) && s.MedicineId == medicine.MedicineId).ToListAsync();
            db.MedicineMedicineCompanies.RemoveRange(droppedCompanyLinks);
            await db.SaveChangesAsync();

            // Alternatives are only touched when the record lists some. A null or empty list
            // leaves existing alternative links as they are, unlike the company links above.
            if (model.MedicineAlternativeKeys != null && model.MedicineAlternativeKeys.Count > 0)
            {
                foreach (var item in model.MedicineAlternativeKeys)
                {
                    var alter = await db.Medicines.FirstOrDefaultAsync(s => s.Key == item);
                    if (alter == null)
                    {
                        // An alternative not yet stored is fetched from the directory; if that
                        // returns null, the alternative is skipped and no link is made.
                        var newmodel = await _medicineHelper.GetFromDalilalDwaa(item, mangerId);
                        if (newmodel == null)
                            continue;
                        // The recursion does not repeat for mutual alternatives because the outer
                        // medicine was already saved. When A lists B and B lists A, B's pass finds
                        // A by key instead of fetching it again. The returned view model is mapped
                        // back to an entity only to read its MedicineId.
                        alter = Mapper.Map<Medicine>(await UpdateFromDalilalDwaaCore(newmodel, mangerId));
                    }
                    var medicineAlternative = await db.MedicineAlternatives.FirstOrDefaultAsync(s => s.MedicineId == medicine.MedicineId && s.AlternativeId == alter.MedicineId);
                    if (medicineAlternative == null)
                    {
                        medicineAlternative = new MedicineAlternative { MedicineId = medicine.MedicineId, AlternativeId = alter.MedicineId };

                        await db.MedicineAlternatives.AddAsync(medicineAlternative);
                        await db.SaveChangesAsync();
                    }
                }
                // Same pruning as for companies: alternative links whose target key is no longer
                // listed are removed.
                var listedAlternativeIds = await db.Medicines.Where(s => model.MedicineAlternativeKeys.Contains(s.Key)).Select(s => s.MedicineId).ToListAsync();
                var droppedAlternativeLinks = await db.MedicineAlternatives.Where(s => !listedAlternativeIds.Contains(s.AlternativeId) && s.MedicineId == medicine.MedicineId).ToListAsync();
                db.MedicineAlternatives.RemoveRange(droppedAlternativeLinks);
                await db.SaveChangesAsync();
            }
            // Re-reads from the database so the result carries the updated company and alternative
            // lists; GetById returns null if that read fails.
            return await GetById(medicine.MedicineId, mangerId);


        }
        #endregion Helper
    }
}
