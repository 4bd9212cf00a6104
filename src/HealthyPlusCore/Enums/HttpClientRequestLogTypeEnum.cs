namespace HealthyPlusCore.Enums;

/// <summary>
/// Names the outside service an HTTP call goes to, for the call log.
/// </summary>
public enum HttpClientRequestLogTypeEnum
{
    DalilalDwaa = 1,
    IPInfo = 2
}
