using Google.Cloud.Storage.V1;

namespace DraleTecCommonHelper.DraleTecFile.Services;

public static class GoogleDriveCredentialFactory
{
    /// <summary>
    /// Builds a Google Cloud Storage client: against the emulator named by STORAGE_EMULATOR_HOST
    /// when it is set, else against Google Cloud with the application default credentials.
    /// </summary>
    public static StorageClient CreateStorageClient()
    {
        return new StorageClientBuilder { EmulatorDetection = Google.Api.Gax.EmulatorDetection.EmulatorOrProduction }.Build();
    }

    /// <summary>
    /// The project that new buckets belong to, from GOOGLE_CLOUD_PROJECT.
    /// </summary>
    public static string GetProjectId()
    {
        return Environment.GetEnvironmentVariable("GOOGLE_CLOUD_PROJECT")
               ?? throw new InvalidOperationException("GOOGLE_CLOUD_PROJECT is not set");
    }
}
