// Stands in for the host of the road feeds: it serves each feed file of its folder under
// /Wyoming511/p3/, read anew at each request, on 127.0.0.1 only.
using System.IO;
using System.Runtime.CompilerServices;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;

namespace FeedServer
{
    public static class FeedHost
    {
        /// <summary>
        /// Takes --port (0 picks a free one) and --feeds, the folder of feed files (by default the
        /// feeds folder beside this file).
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.WebHost.UseUrls($"http://127.0.0.1:{builder.Configuration["port"] ?? "5080"}");
            var app = builder.Build();
            var feeds = app.Configuration["feeds"] ?? Path.Combine(Path.GetDirectoryName(SourceFile()), "feeds");

            app.MapGet("/Wyoming511/p3/{name}", (string name) =>
            {
                var path = Path.Combine(feeds, Path.GetFileName(name));
                return File.Exists(path) ? Results.Text(File.ReadAllText(path), "application/json") : Results.NotFound();
            });
            return app;
        }

        static string SourceFile([CallerFilePath] string path = "") => path;

        public static void Main(string[] args) => Build(args).Run();
    }
}
