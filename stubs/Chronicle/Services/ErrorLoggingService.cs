// Stands in for the outside Chronicle logging package, which can't be had here.
using System.Text.Json;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;

namespace Chronicle.Services
{
    /// <summary>
    /// Writes the error, the request path and the model through ILogger.
    /// </summary>
    public class ErrorLoggingService(ILogger<ErrorLoggingService> logger) : IErrorLoggingService
    {
        public Task LogErrorAsync(Exception exception, HttpContext httpContext, object? model)
        {
            logger.LogError(exception, "Error on {Path} with model {Model}", httpContext.Request.Path,
                model is null ? null : JsonSerializer.Serialize(model));
            return Task.CompletedTask;
        }
    }
}
