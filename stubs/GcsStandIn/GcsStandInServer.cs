// Stands in for Google Cloud Storage, which can't be had here: a tiny in-memory HTTP server
// speaking just the two JSON API calls the storage client makes for a bucket holder
// (get bucket, insert bucket). Point the client at it with STORAGE_EMULATOR_HOST = Host.

using System.Collections.Concurrent;
using System.Globalization;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GcsStandIn;

public sealed class GcsStandInServer : IDisposable
{
    // With STORAGE_EMULATOR_HOST set, Google.Cloud.Storage.V1 5.0.0 uses http://HOST/ as its
    // base URI, so the JSON API paths arrive without the usual /storage/v1 prefix.
    private const string BucketsPath = "/b";

    private readonly HttpListener _listener;
    private readonly ConcurrentDictionary<string, JsonObject> _buckets = new(StringComparer.Ordinal);
    private readonly Task _loop;
    private int _disposed;

    /// <summary>Starts listening on 127.0.0.1 on a free port.</summary>
    public GcsStandInServer()
    {
        (_listener, Port) = StartOnFreePort();
        _loop = Task.Run(AcceptLoop);
    }

    public int Port { get; }

    /// <summary>"127.0.0.1:PORT": the value for STORAGE_EMULATOR_HOST.</summary>
    public string Host => $"127.0.0.1:{Port}";

    public bool HasBucket(string name) => _buckets.ContainsKey(name);

    public void Dispose()
    {
        if (Interlocked.Exchange(ref _disposed, 1) != 0)
            return;
        try { _listener.Stop(); } catch (ObjectDisposedException) { }
        _listener.Close();
        try { _loop.Wait(TimeSpan.FromSeconds(5)); } catch (AggregateException) { }
    }

    private static (HttpListener, int) StartOnFreePort()
    {
        // HttpListener can't bind port 0, so take a port the OS says is free and retry if
        // something grabs it in between.
        for (var attempt = 0; ; attempt++)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            try
            {
                listener.Start();
                return (listener, port);
            }
            catch (HttpListenerException) when (attempt < 20)
            {
                listener.Close();
            }
        }
    }

    private async Task AcceptLoop()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await _listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException or InvalidOperationException)
            {
                return;
            }

            _ = Task.Run(() => Handle(context));
        }
    }

    private async Task Handle(HttpListenerContext context)
    {
        var response = context.Response;
        try
        {
            var (status, body) = await Route(context.Request).ConfigureAwait(false);
            var bytes = Encoding.UTF8.GetBytes(body.ToJsonString());
            response.StatusCode = status;
            response.ContentType = "application/json; charset=UTF-8";
            response.ContentLength64 = bytes.Length;
            await response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            try
            {
                response.StatusCode = 500;
                var bytes = Encoding.UTF8.GetBytes(Error(500, "internalError", e.Message).ToJsonString());
                response.ContentLength64 = bytes.Length;
                await response.OutputStream.WriteAsync(bytes).ConfigureAwait(false);
            }
            catch
            {
                // The connection is gone; nothing left to tell the client.
            }
        }
        finally
        {
            try { response.Close(); } catch { }
        }
    }

    private async Task<(int, JsonObject)> Route(HttpListenerRequest request)
    {
        var path = request.Url!.AbsolutePath.TrimEnd('/');

        // buckets.insert: POST /b?project=PROJECT, body { "name": ... } (gzip-compressed)
        if (request.HttpMethod == "POST" && path == BucketsPath)
            return await InsertBucket(request).ConfigureAwait(false);

        // buckets.get: GET /b/NAME
        if (request.HttpMethod == "GET" && path.StartsWith(BucketsPath + "/", StringComparison.Ordinal))
        {
            var name = Uri.UnescapeDataString(path[(BucketsPath.Length + 1)..]);
            if (name.Length > 0 && !name.Contains('/'))
            {
                return _buckets.TryGetValue(name, out var bucket)
                    ? (200, (JsonObject)bucket.DeepClone())
                    : (404, Error(404, "notFound", "The specified bucket does not exist."));
            }
        }

        return (501, Error(501, "notImplemented",
            $"{request.HttpMethod} {path} is not served by the Google Cloud Storage stand-in."));
    }

    private async Task<(int, JsonObject)> InsertBucket(HttpListenerRequest request)
    {
        Stream body = request.InputStream;
        var encoding = request.Headers["Content-Encoding"];
        if (encoding is not null && encoding.Contains("gzip", StringComparison.OrdinalIgnoreCase))
            body = new GZipStream(body, CompressionMode.Decompress);

        JsonNode? json;
        try
        {
            await using (body.ConfigureAwait(false))
                json = await JsonNode.ParseAsync(body).ConfigureAwait(false);
        }
        catch (JsonException)
        {
            return (400, Error(400, "parseError", "Parse Error"));
        }

        var name = json?["name"]?.GetValue<string>();
        if (string.IsNullOrEmpty(name))
            return (400, Error(400, "required", "Required"));

        var project = request.QueryString["project"];
        if (string.IsNullOrEmpty(project))
            return (400, Error(400, "required", "Required parameter: project"));

        var now = DateTime.UtcNow.ToString("yyyy-MM-dd'T'HH:mm:ss.fff'Z'", CultureInfo.InvariantCulture);
        var bucket = new JsonObject
        {
            ["kind"] = "storage#bucket",
            ["selfLink"] = $"http://{Host}{BucketsPath}/{Uri.EscapeDataString(name)}",
            ["id"] = name,
            ["name"] = name,
            ["projectNumber"] = "0",
            ["metageneration"] = "1",
            ["location"] = json?["location"]?.GetValue<string>()?.ToUpperInvariant() ?? "US",
            ["storageClass"] = json?["storageClass"]?.GetValue<string>() ?? "STANDARD",
            ["etag"] = "CAE=",
            ["timeCreated"] = now,
            ["updated"] = now,
            ["locationType"] = "multi-region",
        };

        return _buckets.TryAdd(name, bucket)
            ? (200, (JsonObject)bucket.DeepClone())
            : (409, Error(409, "conflict",
                "Your previous request to create the named bucket succeeded and you already own it."));
    }

    private static JsonObject Error(int code, string reason, string message) => new()
    {
        ["error"] = new JsonObject
        {
            ["code"] = code,
            ["message"] = message,
            ["errors"] = new JsonArray(new JsonObject
            {
                ["message"] = message,
                ["domain"] = "global",
                ["reason"] = reason,
            }),
        },
    };
}
