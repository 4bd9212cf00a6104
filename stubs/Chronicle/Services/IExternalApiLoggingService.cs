// Stands in for the outside Chronicle logging package, which can't be had here.
namespace Chronicle.Services
{
    public interface IExternalApiLoggingService
    {
        Task<HttpResponseMessage> LogAsync(HttpRequestMessage request, Enum type);
    }
}
