// Stands in for the outside Chronicle logging package, which can't be had here.
using Microsoft.Extensions.Logging;

namespace Chronicle.Services
{
    /// <summary>
    /// Sends the request with the HttpClient it is given, records the call through ILogger and
    /// returns the response.
    /// </summary>
    public class ExternalApiLoggingService(HttpClient client, ILogger<ExternalApiLoggingService> logger) : IExternalApiLoggingService
    {
        public async Task<HttpResponseMessage> LogAsync(HttpRequestMessage request, Enum type)
        {
            var response = await client.SendAsync(request);
            logger.LogInformation("{Type} {Method} {Uri} answered {Status}", type, request.Method,
                request.RequestUri, (int)response.StatusCode);
            return response;
        }
    }
}
