// Stands in for the document portal that the doc-capture app's EnvServiceAgent talks to: sign-in, forms, PDFs, settings files.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Portal
{
    public record LoginRequest(string Login, string Pass);
    public record FormRequest(string FileName, string XmlData);

    public sealed class PortalServer : IDisposable
    {
        public WebApplication App { get; }
        public PortalState State { get; }
        /// <summary>The address it listens on (the real port when started on port 0).</summary>
        public string Url => App.Urls.First();

        PortalServer(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            App = builder.Build();
            State = PortalState.Load(Path.Combine(AppContext.BaseDirectory, "PortalServer.seed.json"), builder.Configuration["folder"] ?? "received");

            // The app joins the typed portal address and the route, so "http://host/" gives "//Ping".
            App.Use((context, next) =>
            {
                context.Request.Path = new PathString(Regex.Replace(context.Request.Path.Value, "//+", "/"));
                return next(context);
            });
            App.UseRouting();

            App.MapGet("/Ping", () => true);
            App.MapPost("/LoginUser", (LoginRequest request) => LoginUser(request));
            App.MapPost("/SendForm", (FormRequest request) => SendForm(request));
            App.MapPost("/SendDoc", (HttpRequest request) => SendDoc(request));
            App.MapPost("/UploadFile", (HttpRequest request) => UploadFile(request));
            App.MapGet("/DownloadSettingsFileForUser/{file}", (string file) => DownloadSettings(file));
        }

        /// <summary>Starts the portal in this process on url (e.g. http://127.0.0.1:0), writing what it receives under folder.</summary>
        public static PortalServer Start(string url, string folder)
        {
            var server = new PortalServer(new[] { "--urls", url, "--folder", folder });
            server.App.Start();
            return server;
        }

        /// <summary>dotnet run --project stubs/PortalServer -- --urls http://127.0.0.1:5090 [--folder received]</summary>
        public static void Main(string[] args)
        {
            var server = new PortalServer(args);
            server.App.Start();
            Console.WriteLine($"portal on {server.Url}, users {string.Join(", ", server.State.Users.Select(u => u.Login))}, writing to {server.State.Folder}");
            server.App.WaitForShutdown();
        }

        public void Dispose()
        {
            App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)App).Dispose();
        }

        object LoginUser(LoginRequest request)
        {
            var user = State.Find(request.Login);
            var accepted = user != null && user.Password == request.Pass;
            lock (State.SignIns)
                State.SignIns.Add(new SignIn(request.Login, accepted));
            Console.WriteLine($"LoginUser {request.Login}: {(accepted ? "signed in as " + user.Id : "refused")}");
            if (!accepted)
                return new { UserId = -1 };
            return new { UserId = user.Id, UserFirstName = user.FirstName, UserLastName = user.LastName };
        }

        object SendForm(FormRequest request)
        {
            var user = State.Find(request.FileName);
            XElement form;
            try { form = XElement.Parse(request.XmlData ?? ""); }
            catch (XmlException) { form = null; }
            if (user == null || form == null || !Guid.TryParse((string)form.Attribute("DocGuid"), out var guid))
            {
                Console.WriteLine($"SendForm from {request.FileName}: refused (unknown user, unreadable XML or no DocGuid)");
                return new { HasErrors = true };
            }
            var path = State.Write(Path.Combine(user.Login, guid + ".xml"), file => file.Write(Encoding.UTF8.GetBytes(request.XmlData)));
            Console.WriteLine($"SendForm {(string)form.Attribute("FormType")} from {user.Login}: written to {path}");
            return new { HasErrors = false };
        }

        async Task<bool> SendDoc(HttpRequest request)
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            var user = State.Find(form["fileName"]);
            var file = form.Files["file"];
            if (user == null || file == null || !Guid.TryParse(form["docGuid"], out var guid))
            {
                Console.WriteLine($"SendDoc from {form["fileName"]}: refused (unknown user, no file or no docGuid)");
                return false;
            }
            var path = State.Write(Path.Combine(user.Login, guid + ".pdf"), file.CopyTo);
            Console.WriteLine($"SendDoc from {user.Login}: {file.Length} bytes written to {path}");
            return true;
        }

        async Task<bool> UploadFile(HttpRequest request)
        {
            var form = request.HasFormContentType ? await request.ReadFormAsync() : FormCollection.Empty;
            var file = form.Files["file"];
            if (file == null || !Guid.TryParse(form["guid"], out var guid))
                return false;
            var path = State.Write($"{guid}-{form["fileName"]}", file.CopyTo);
            Console.WriteLine($"UploadFile: {file.Length} bytes written to {path}");
            return true;
        }

        IResult DownloadSettings(string file)
        {
            // file is "settings.json&<login>"
            var user = State.Find(file.Substring(file.IndexOf('&') + 1));
            if (user == null)
            {
                Console.WriteLine($"DownloadSettingsFileForUser {file}: no such user");
                return Results.NotFound();
            }
            lock (State.Downloads)
                State.Downloads.Add(user.Login);
            Console.WriteLine($"DownloadSettingsFileForUser {user.Login}: settings version {user.Settings.GetProperty("version")}");
            return Results.Text(user.Settings.GetRawText(), "application/json");
        }
    }
}
