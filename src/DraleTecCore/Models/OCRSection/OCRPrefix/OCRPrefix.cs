namespace DraleTecCore.Models.OCRSection.OCRPrefix;

/// <summary>
/// Config type ids.
/// </summary>
public static class OCRPrefix
{
    public const int General = 1;
}
