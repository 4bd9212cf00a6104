// Stands in for the outside Chronicle logging package, which can't be had here.
namespace Chronicle.Model.Mongo
{
    /// <summary>
    /// The fields of an ipinfo.io reply.
    /// </summary>
    public class IPInfoModel
    {
        public string? IP { get; set; }
        public string? Hostname { get; set; }
        public string? City { get; set; }
        public string? Region { get; set; }
        public string? Country { get; set; }
        public string? Loc { get; set; }
        public string? Org { get; set; }
        public string? Postal { get; set; }
        public string? Timezone { get; set; }
    }
}
