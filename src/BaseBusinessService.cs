/*
 * A generic CRUD service that stores entity type T1 through an EF Core DbSet and exchanges model
 * type T2 with callers, using AutoMapper to convert between them. Each row is found by a key
 * property named after the entity type plus "Id", matched through an equality lambda built at
 * runtime. Insert stamps the creator fields. Edit loads the tracked row through FoundValidation
 * and copies model properties onto it by reflection. Delete removes a row by key. GetAll, Insert,
 * Edit and Delete log exceptions and return a default value instead of throwing.
 */
using AutoMapper;
using Chronicle.Services;
using HealthyPlusModel.Interface;
using HealthyPlusModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;

namespace ClinicMangerService
{
    public class BaseBusinessService<T1, T2>(HealthyPlusContext db, IMapper mapper, IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor, IExternalApiLoggingService externalLogService) : BaseService(db, mapper, errorLogger, httpContextAccessor, externalLogService), IBaseBusinessService<T1, T2> where T1 : class, IUserOperationInterface where T2 : class
    {
        private readonly DbSet<T1> dbSet = db.Set<T1>();

        /// <summary>
        /// For an entity class named Patient this is "PatientId". Both T1 and T2 must expose a
        /// property with exactly this name.
        /// </summary>
        private readonly string pk = typeof(T1).Name + "Id";
        public readonly string TableName = typeof(T1).Name;
        /// <summary>
        /// Edit skips these names so the creation stamps and the key of the loaded row keep their
        /// stored values. The list is public and mutable, so callers can add more names.
        /// </summary>
        public List<string> skipedProperty = ["CreatedDate", "CreatedId", typeof(T1).Name + "Id"];

        #region Private Functions
        /// <summary>
        /// Builds x =&gt; x.name == value, which EF can translate into a SQL WHERE clause.
        /// Expression.Equal needs the constant's type to match the property's type, so an int key
        /// needs an int property.
        /// </summary>
        private static Expression<Func<T1, bool>> BuildCondition(string name, object value)
        {
            var parameter = Expression.Parameter(typeof(T1), "x");
            var property = Expression.Property(parameter, name);
            var constant = Expression.Constant(value);
            var equal = Expression.Equal(property, constant);
            return Expression.Lambda<Func<T1, bool>>(equal, parameter);
        }
        private Expression<Func<T1, bool>> BuildPKCondition(int id)
        {
            return BuildCondition(pk, id);
        }
        /// <summary>
        /// The value is read by reflection and parsed from its string form, so a key of 42 becomes
        /// "42" and then 42. A missing property or a null value gives null, TryParse fails, and the
        /// method throws.
        /// </summary>
        private int GetPKValue(T2 model)
        {
            var idValue = GetPropertyValue(model, pk)?.ToString();
            if (int.TryParse(idValue, out int id))
            {
                return id;
            }
            else
            {
                throw new Exception("Error in Get PK Value");
            }
        }
        private static object? GetPropertyValue(T2 model, string name)
        {
            var property = model?.GetType()?.GetProperty(name);
            return property?.GetValue(model);
        }
        private async Task<T1?> GetById(int id)
        {
            return await dbSet.FirstOrDefaultAsync(BuildPKCondition(id));
        }
        #endregion

        #region BaseBusinessService Functions
        public virtual async Task<List<T2>> GetAll(string mangerId)
        {
            try
            {
                var data = await dbSet.OrderByDescending(s => s.CreatedDate).Take(500).ToListAsync();
                return Mapper.Map<List<T2>>(data);
            }
            catch (Exception ex)
            {
                await LogError(ex, null);
                // After logging, the caller receives null rather than a list.
                return default!;
            }
        }
        /// <summary>
        /// This call has no try/catch, so database exceptions reach the caller.
        /// </summary>
        public virtual async Task<T2?> GetById(int id, string managerId)
        {
            var data = await GetById(id);
            return data == null ? default : Mapper.Map<T2>(data);
        }
        public virtual async Task<T2?> Insert(T2 model, string managerId)
        {
            try
            {
                var data = Mapper.Map<T1>(model);
                data.CreatedId = managerId;
                data.CreatedDate = DateTime.UtcNow;
                await dbSet.AddAsync(data);
                await db.SaveChangesAsync();
                // Mapping happens after SaveChangesAsync, so a key generated by the store is
                // already set on the tracked entity and is included in the result.
                return Mapper.Map<T2>(data);
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                return default;
            }
        }
        public virtual async Task<T2?> Edit(T2 model, string managerId)
        {
            try
            {
                // If the model's key can't be parsed, this throws, and the exception is logged by
                // the catch below.
                var data = await FoundValidation(model);
                if (data == null)
                {
                    return default;
                }
                // These are set before the copy loop. If T2 has ModifiedId or ModifiedDate
                // properties, the loop overwrites them with the model's values, because neither
                // name is in skipedProperty.
                data.ModifiedId = managerId;
                data.ModifiedDate = DateTime.UtcNow;
                PropertyInfo[] properties = model!.GetType().GetProperties();
                foreach (var item in properties)
                {
                    var propertyName = item.Name;
                    if (!skipedProperty.Contains(propertyName))
                    {
                        var value = model?.GetType()?.GetProperty(propertyName)?.GetValue(model);
                        // A property that T1 lacks is ignored because GetProperty returns null. A
                        // value of the wrong type makes SetValue throw, and that is caught below.
                        data?.GetType()?.GetProperty(propertyName)?.SetValue(data, value);
                    }
                }
                // The entity came from the tracked DbSet, so change tracking detects the values
                // set by reflection.
                await db.SaveChangesAsync();
                return Mapper.Map<T2>(data);
            }
            catch (Exception ex)
            {
                await LogError(ex, model);
                return default;
            }
        }
        public virtual async Task<bool> Delete(int id, string managerId)
        {
            try
            {
                T1? model = await GetById(id);
                if (model == null)
                {
                    return false;
                }
                dbSet.Remove(model);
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
        /// Returns the tracked entity whose key matches the model, or null if there is none.
        /// </summary>
        public async Task<T1?> FoundValidation(T2 model)
        {
            var key = GetPKValue(model);
            var data = await GetById(key);
            if (data == null)
            {
                return default;
            }
            return data;
        }
        #endregion
    }
}
