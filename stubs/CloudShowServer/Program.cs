// Stand-in for the CloudShow API server, the support-request receiver and Instagram's endpoints
// (none can be had here). It speaks the app's own BFAPI V2 protocol with the project's classes and answers from the
// seed file data.json, kept in memory: changes last until it stops.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using ElvoRio;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace CloudShowServer
{
    /// <summary>
    /// Requests for api.slidecast.example are decompressed, passed to Store.Handle under a lock on
    /// the store, and compressed again in a mode chosen from the client's accepts header. Support
    /// requests are appended to a text file. The Instagram routes read their own separate parse of
    /// data.json, so they share no changes with the Store.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            var root = AppContext.BaseDirectory;
            var certs = Environment.GetEnvironmentVariable("CLOUDSHOW_CERTS") ?? Path.Combine(root, "..", "..", "..", "..", "certs");
            var store = new Store(File.ReadAllText(Path.Combine(root, "data.json")));
            var supportLog = Environment.GetEnvironmentVariable("CLOUDSHOW_SUPPORT_LOG") ?? Path.Combine(Path.GetTempPath(), "cloudshow-support-requests.txt");

            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(kestrel => kestrel.Listen(System.Net.IPAddress.Loopback, 443, listen =>
                listen.UseHttps(X509Certificate2.CreateFromPemFile(Path.Combine(certs, "server.crt"), Path.Combine(certs, "server.key")))));
            var app = builder.Build();

            new Instagram((Newtonsoft.Json.Linq.JObject)Newtonsoft.Json.Linq.JObject.Parse(File.ReadAllText(Path.Combine(root, "data.json")))["instagram"]).Map(app);

            app.MapPost("/Data/SupportRequest/", async (HttpContext context) =>
            {
                var form = await context.Request.ReadFormAsync();
                var entry = string.Join(Environment.NewLine, new[] { "ProductID", "Name", "EmailAddress", "Subject", "Message" }.Select(k => k + ": " + form[k]));
                lock (store) File.AppendAllText(supportLog, entry + Environment.NewLine + "----" + Environment.NewLine);
                Console.WriteLine("support request received" + Environment.NewLine + entry);
                return Results.Ok();
            }).RequireHost("www.vendor-support.example");

            app.MapPost("/{function}/", async (HttpContext context, string function) =>
            {
                using var body = new MemoryStream();
                await context.Request.Body.CopyToAsync(body);
                var headers = new NameValueCollection();
                foreach (var header in context.Request.Headers) headers[header.Key] = header.Value.ToString();

                BFJSONWriterOut reply;
                lock (store)
                {
                    var request = BFAPICompressionV2.DecompressDataDONOTUSE(body.ToArray(), BFAPICompressionV2.ReadCompressionModeHeader(headers), out _);
                    reply = store.Handle(function, request);
                }
                var accepts = (BFPublicEnums.BFAPICompressionModesEnum)BFConvert.ToInt(headers[BFAPIV2.BFAPIHeader_CompressionAccepts]);
                var data = BFAPICompressionV2.CompressDataDONOTUSE(accepts, reply, out var mode, out _, out _);
                context.Response.Headers[BFAPIV2.BFAPIHeader_CompressionMode] = ((int)mode).ToStringInvariant();
                context.Response.ContentType = "application/octet-stream";
                await context.Response.Body.WriteAsync(data);
            }).RequireHost("api.slidecast.example");

            app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("CloudShow server stand-in listening on https://127.0.0.1:443"));
            app.Run();
        }
    }
}
