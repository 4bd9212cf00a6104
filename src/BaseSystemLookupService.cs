/*
 * A generic read-only lookup service that queries the entity set T1 and returns the rows mapped to
 * T2 through AutoMapper.
 */
using AutoMapper;
using Chronicle.Services;
using HealthyPlusModel;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;

namespace ClinicMangerService
{

    public class BaseSystemLookupService<T1, T2> : BaseService, IBaseSystemLookupService<T1, T2> where T1 : class where T2 : class
    {
        private readonly DbSet<T1> dbSet;
        public BaseSystemLookupService(HealthyPlusContext db, IMapper mapper,
                IErrorLoggingService errorLogger,
                IHttpContextAccessor httpContextAccessor,
                IExternalApiLoggingService externalLogService
            ) : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
            // The set is resolved once, in the constructor, and GetAll reuses it.
            dbSet = db.Set<T1>();
        }
        /// <summary>
        /// Loads every row with no filter or paging; an empty table gives an empty list. The method
        /// is virtual so derived services can narrow it.
        /// </summary>
        public virtual async Task<List<T2>> GetAll()
        {
            var data = await dbSet.ToListAsync();
            return Mapper.Map<List<T2>>(data);
        }

    }
}
