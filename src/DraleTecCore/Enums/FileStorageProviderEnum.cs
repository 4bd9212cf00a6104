/*
 * Which storage service holds a clinic's files; GeneralConfig.StorageProvider holds one of these
 * values.
 */
namespace DraleTecCore.Enums;

public enum FileStorageProviderEnum
{
    Azure = 1,
    S3 = 2,
    GoogleCloud = 3
}
