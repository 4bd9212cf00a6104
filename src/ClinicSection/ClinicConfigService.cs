/*
 * Stores per-clinic configuration entries and makes sure the storage holder named in the clinic's
 * General entry exists with the chosen provider. Save adds or updates entries inside one database
 * transaction, then calls CreateHolder, which parses the General entry's JSON and dispatches to an
 * Azure, S3 or Google Cloud routine. Each routine checks that the provider matches and the holder
 * name is set, and creates the container or bucket only when it is missing. The S3 client and
 * Azure connection string are read from configuration in the constructor.
 */
using System.Text.Json;
using System.Text.RegularExpressions;
using Amazon;
using Amazon.S3;
using Amazon.S3.Model;
using AutoMapper;
using Azure.Storage.Blobs;
using Chronicle.Services;
using ClinicMangerViewModel.ClinicSection;
using DraleTecCommonHelper.DraleTecFile.Services;
using DraleTecCore.Enums;
using DraleTecCore.Models.ClinicSection.ClinicConfig;
using DraleTecCore.Models.OCRSection.OCRPrefix;
using HealthyPlusModel;
using HealthyPlusModel.ClinicSection;
using HealthyPlusModel.ConfigurationSection;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;

namespace ClinicMangerService.ClinicSection;

public partial class ClinicConfigService : BaseService, IClinicConfigService
{
    public readonly AmazonS3Client _s3Client;
    public string connectionString;

    public ClinicConfigService(HealthyPlusContext db, IMapper mapper,
        IErrorLoggingService errorLogger, IHttpContextAccessor httpContextAccessor,
        IExternalApiLoggingService externalLogService, IConfiguration config)
        : base(db, mapper, errorLogger, httpContextAccessor, externalLogService)
    {
        // Built once from the AWS access key, secret key and region settings, and used by every S3
        // call in this class.
        _s3Client = new AmazonS3Client(
            config["AWS:AccessKey"],
            config["AWS:SecretKey"],
            RegionEndpoint.GetBySystemName(config["AWS:Region"])
        );
        // CreateBlobContainer builds a new BlobServiceClient from this string on each call.
        connectionString = config.GetConnectionString("AzureConnectionString");
    }

    /// <summary>
    /// The first and last characters must be a lowercase letter or digit, with hyphens allowed only
    /// in between; a single character would match, but the length check rejects it.
    /// </summary>
    [GeneratedRegex("^[a-z0-9]([a-z0-9\\-]*[a-z0-9])?$")]
    private static partial Regex BucketNameRegex();

    /// <summary>
    /// Checks only the character set; hyphen placement is checked separately in
    /// IsValidContainerName.
    /// </summary>
    [GeneratedRegex("^[a-z0-9\\-]+$")]
    private static partial Regex ContainerNameRegex();

    public async Task<List<ClinicConfigViewModel>> GetClinicConfig(int clinicId)
    {
        var list = await db.ClinicConfigs.Where(s => s.ClinicId == clinicId).ToListAsync();
        return Mapper.Map<List<ClinicConfigViewModel>>(list);
    }


    /// <summary>
    /// Entries without an id are inserted with the next code for the clinic. The others overwrite
    /// only Json and the modified stamps, leaving TypeId unchanged. Every item is saved inside the
    /// one transaction, so any exception, including CreateHolder finding no General entry, rolls
    /// back all items and returns null. Example: a single new non-General entry for a clinic with
    /// no General row is saved, then rolled back when CreateHolder throws.
    /// </summary>
    public async Task<List<ClinicConfigViewModel>?> Save(List<ClinicConfigViewModel> list,
        int clinicId
        , string mangerId)
    {
        using var transaction = db.Database.BeginTransaction();
        try
        {
            foreach (var item in list)
            {
                if (item.ClinicConfigId is null)
                {
                    db.ClinicConfigs.Add(new ClinicConfig()
                    {
                        ClinicId = clinicId,
                        Code = await NextCode<ClinicConfig>(clinicId),
                        TypeId = item.TypeId,
                        Json = item.Json,
                        CreatedId = mangerId,
                        CreatedDate = DateTime.UtcNow
                    });
                }
                else
                {
                    // The match is on the clinicId parameter, so only this clinic's rows are
                    // updated. An id that does not match is skipped without an error.
                    var exist = await db.ClinicConfigs
                        .FirstOrDefaultAsync(s => s.ClinicConfigId == item.ClinicConfigId && s.ClinicId == clinicId);
                    if (exist is not null)
                    {
                        exist.Json = item.Json;
                        exist.ModifiedId = mangerId;
                        exist.ModifiedDate = DateTime.UtcNow;
                    }
                }

                await db.SaveChangesAsync();
            }

            // Runs after the items are saved, so a General entry added or edited in this call is
            // the one read. A false result does not stop the commit.
            await CreateHolder(clinicId, mangerId);

            await transaction.CommitAsync();
            return await GetClinicConfig(clinicId);
        }
        catch (Exception e)
        {
            await LogError(e, list);
            await transaction.RollbackAsync();
            return null;
        }
    }

    /// <summary>
    /// Throws when the clinic has no General entry. Returns false when the JSON gives no holder
    /// name or an unlisted provider; otherwise it returns the provider routine's result.
    /// </summary>
    private async Task<bool> CreateHolder(int clinicId, string mangerId)
    {
        var item = db.ClinicConfigs.FirstOrDefault(s => s.ClinicId == clinicId && s.TypeId == OCRPrefix.General)
                   ?? throw new Exception("Error in Clinic Config");
        var json = JsonConvert.DeserializeObject<GeneralConfig>(item.Json);
        if (json is null || string.IsNullOrEmpty(json.HolderName))
            return false;

        return json.StorageProvider switch
        {
            FileStorageProviderEnum.Azure => await CreateBlobContainer(json),
            FileStorageProviderEnum.S3 => await CreateBucket(json),
            FileStorageProviderEnum.GoogleCloud => await EnsureGoogleCloudBucket(json),
            _ => false
        };
    }

    private async Task<bool> EnsureGoogleCloudBucket(GeneralConfig config)
    {
        if (config == null || config.StorageProvider != FileStorageProviderEnum.GoogleCloud ||
            string.IsNullOrEmpty(config.HolderName))
        {
            return false;
        }

        try
        {
            var storage = GoogleDriveCredentialFactory.CreateStorageClient();
            var bucketName = config.HolderName.Trim().ToLowerInvariant();
            // Any failure of the lookup, not only a missing bucket, is taken as absent and leads
            // to a create attempt. A failed create is logged by the outer handler and gives false.
            // The name is trimmed and lowercased but not validated.
            try
            {
                _ = await storage.GetBucketAsync(bucketName);
                return true;
            }
            catch
            {
                var projectId = GoogleDriveCredentialFactory.GetProjectId();
                await storage.CreateBucketAsync(projectId, bucketName);
                return true;
            }
        }
        catch (Exception ex)
        {
            await LogError(ex);
            return false;
        }
    }


    private async Task<bool> CreateBucket(GeneralConfig config)
    {
        if (config == null || config.StorageProvider != FileStorageProviderEnum.S3 ||
            string.IsNullOrEmpty(config.HolderName))
        {
            return false;
        }

        // The name is checked as given, not lowercased, so a holder name such as My-Bucket returns
        // false here.
        if (!IsValidS3BucketName(config.HolderName))
            return false;

        try
        {
            // A 404 leads to creation in the client's region. Other S3 errors are logged and give
            // false, while other exception types and a failing PutBucketAsync propagate to the
            // caller.
            await _s3Client.HeadBucketAsync(new HeadBucketRequest
            {
                BucketName = config.HolderName
            });

            return true;
        }
        catch (AmazonS3Exception ex) when (ex.StatusCode == System.Net.HttpStatusCode.NotFound)
        {
            var request = new PutBucketRequest
            {
                BucketName = config.HolderName,
                UseClientRegion = true
            };
            await _s3Client.PutBucketAsync(request);

            return true;
        }
        catch (AmazonS3Exception ex)
        {
            await LogError(ex);
        }

        return false;
    }

    private async Task<bool> CreateBlobContainer(GeneralConfig config)
    {
        if (config == null || config.StorageProvider != FileStorageProviderEnum.Azure ||
            string.IsNullOrEmpty(config.HolderName))
        {
            return false;
        }

        // Lowercased before validation, so Reports becomes reports and passes.
        var containerName = config.HolderName.ToLowerInvariant();

        // التحقق من صحة اسم الـ Container
        if (!IsValidContainerName(containerName))
        {
            return false;
        }

        var container = new BlobServiceClient(connectionString).GetBlobContainerClient(containerName);
        try
        {
            // Succeeds whether or not the container already exists; any exception is logged and
            // gives false.
            await container.CreateIfNotExistsAsync();
            return true;
        }
        catch (Exception ex)
        {
            await LogError(ex);
        }

        return false;
    }

    private static bool IsValidS3BucketName(string bucketName)
    {
        if (string.IsNullOrWhiteSpace(bucketName))
            return false;

        // Bucket names must be between 3 and 63 characters long.
        if (bucketName.Length < 3 || bucketName.Length > 63)
            return false;

        // Bucket names can consist of lowercase letters, numbers, and hyphens.
        // Bucket names must begin and end with a letter or number.

        // Check for lowercase letters, numbers, and hyphens.
        return BucketNameRegex().IsMatch(bucketName);
    }

    /// <summary>
    /// Example: ab-cd passes every step, while ab--cd passes the regex and fails only the
    /// double-hyphen check.
    /// </summary>
    private static bool IsValidContainerName(string containerName)
    {
        if (string.IsNullOrWhiteSpace(containerName))
            return false;

        // 1. Length check
        if (containerName.Length < 3 || containerName.Length > 63)
            return false;

        // 2. Allowed characters: lowercase letters, numbers, hyphens
        if (!ContainerNameRegex().IsMatch(containerName))
            return false;

        // 3. Cannot start or end with hyphen
        if (containerName.StartsWith('-') || containerName.EndsWith('-'))
            return false;

        // 4. No consecutive hyphens (--)
        if (containerName.Contains("--"))
            return false;

        return true;
    }
}
