// Stands in for the drug directory site (dalilaldwaa.com) and ipinfo.io, outside services that
// can't be reached here: the rows that the stand-in serves, as read from Data/*.json.
namespace WebStandIn;

/// <summary>One medicine of the drug directory site, served at view-medicine/{Key}.</summary>
public class MedicineData
{
    public int Key { get; set; }
    public string Title { get; set; } = "";
    public decimal Price { get; set; }
    public string TradeName { get; set; } = "";
    public string ScientificName { get; set; } = "";
    public string Description { get; set; } = "";
    public List<CompanyData> Companies { get; set; } = new();
    public List<int> AlternativeKeys { get; set; } = new();
}

/// <summary>A company that makes a medicine, linked as company/{Key}.</summary>
public class CompanyData
{
    public int Key { get; set; }
    public string Name { get; set; } = "";
}

/// <summary>One IPv4 range (CIDR) and the ipinfo.io fields given for any address in it.</summary>
public class IpRangeData
{
    public string Cidr { get; set; } = "";
    public string Hostname { get; set; } = "";
    public string City { get; set; } = "";
    public string Region { get; set; } = "";
    public string Country { get; set; } = "";
    public string Loc { get; set; } = "";
    public string Org { get; set; } = "";
    public string Postal { get; set; } = "";
    public string Timezone { get; set; } = "";
}
