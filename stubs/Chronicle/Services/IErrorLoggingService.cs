// Stands in for the outside Chronicle logging package, which can't be had here.
using Microsoft.AspNetCore.Http;

namespace Chronicle.Services
{
    public interface IErrorLoggingService
    {
        Task LogErrorAsync(Exception exception, HttpContext httpContext, object? model);
    }
}
