using DraleTecCore.Enums;

namespace DraleTecCore.Models.ClinicSection.ClinicConfig;

/// <summary>
/// The clinic's General config: where its files are kept.
/// </summary>
public class GeneralConfig
{
    public string? HolderName { get; set; }
    public FileStorageProviderEnum StorageProvider { get; set; }
}
