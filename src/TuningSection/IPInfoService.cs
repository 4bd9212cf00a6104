/*
 * Looks up details for an IP address and caches them in the IPInfos table. A row already stored
 * for that IP is returned first. Otherwise the ipinfo.io API is called through the external-API
 * logging service. The JSON reply is read into IPInfoModel, mapped to the IPInfo entity and saved,
 * so later calls for the same IP are served from the database. Any failure is logged and yields
 * null.
 */
using AutoMapper;
using Chronicle.Model.Mongo;
using Chronicle.Services;
using HealthyPlusCore.Enums;
using HealthyPlusModel;
using HealthyPlusModel.TuningSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace ClinicMangerService.TuningSection
{
    public class IPInfoService : BaseService, IIPInfoService
    {
        private readonly string _token;
        public IPInfoService(HealthyPlusContext context
            , IMapper mapper
            , IErrorLoggingService errorLogger
            , IHttpContextAccessor httpContextAccessor
            , IExternalApiLoggingService externalLogService
            , IConfiguration config
            ) :

            base(context, mapper, errorLogger, httpContextAccessor, externalLogService)
        {
            // The token is read once, at construction, so a missing key stops the service from
            // being created instead of failing at the first lookup.
            _token = config["Chronicle:IPInfoToken"] ?? throw new ArgumentNullException
                        ("IPInfoToken is missing in config");
        }

        public async Task<IPInfo?> IPInfo(string ip, string managerId)
        {
            // Blank input returns null before any database or API work.
            if (string.IsNullOrWhiteSpace(ip)) return null;
            try
            {
                var existedInfo = db.IPInfos.FirstOrDefault(s => s.IP == ip);
                // Stored rows are returned as they are and never refreshed from the API.
                if (existedInfo != null) return existedInfo;

                var url = $"https://ipinfo.io/{ip}?token={_token}";
                var request = new HttpRequestMessage(HttpMethod.Get, url);
                var response = await externalLogService.LogAsync(request, HttpClientRequestLogTypeEnum.IPInfo);
                // A reply other than 200 stores nothing, so the next call for this IP tries the
                // API again.
                if (response.StatusCode != System.Net.HttpStatusCode.OK) return null;

                var ipInfo = JsonConvert.DeserializeObject<IPInfoModel>(await response.Content.ReadAsStringAsync());
                var mapped = Mapper.Map<IPInfo>(ipInfo);
                // The IP is set from the argument after mapping, so the saved row matches the
                // cache lookup above.
                mapped.IP = ip;
                await db.IPInfos.AddAsync(mapped);
                await db.SaveChangesAsync();
                return mapped;
            }
            catch (Exception ex)
            {
                await LogError(ex, ip);
                return null;
            }

        }


    }
}
