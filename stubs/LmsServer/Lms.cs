// Stand-in for the learning platform's backend: the server, its token sessions and the ABP protocol the client speaks.
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DordaNor.libs;
using DordaNor.libs.Helper;
using DordaNor.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LmsServer
{
    /// <summary>A running server: its web app and its state.</summary>
    public partial class Lms : IDisposable
    {
        public WebApplication App { get; private set; }
        public LmsState State { get; private set; }

        /// <summary>Starts the server on the address (e.g. http://127.0.0.1:5080), its state read from seed.json beside it.</summary>
        public static Lms Start(string url, string seedFile = null)
        {
            seedFile = seedFile ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            var lms = new Lms { State = JsonConvert.DeserializeObject<LmsState>(File.ReadAllText(seedFile)) };
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            lms.App = builder.Build();
            lms.Map();
            lms.App.StartAsync().GetAwaiter().GetResult();
            return lms;
        }

        void Map()
        {
            MapAccount();
            MapVirtualClass();
            MapTask();
            MapSurvey();
            MapExam();
            MapTraining();
        }

        public void Dispose() => App.StopAsync().GetAwaiter().GetResult();

        /// <summary>The user and tenant of the request's bearer token, or null.</summary>
        Session SessionOf(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Bearer "))
                return null;
            lock (State)
                return State.Sessions.TryGetValue(header.Substring(7).Trim(), out var session) ? session : null;
        }

        /// <summary>POST api/services/app/{endpoint}: the body's Data decrypted with MobilePassPhrase, the result encrypted back.</summary>
        void Encrypted<TInput>(string endpoint, Func<Session, TInput, object> handle, bool anonymous = false)
        {
            App.MapPost("/" + AppConstants.APP_SERVICE_URL + "/" + endpoint, async (HttpRequest request) =>
            {
                var session = SessionOf(request);
                if (session == null && !anonymous)
                    return Results.StatusCode(401);
                var input = JsonConvert.DeserializeObject<TInput>(await DataOf(request, AppConstants.MobilePassPhrase));
                return Reply(() => new RequestModel { Data = Cryptography.Encrypt(JsonConvert.SerializeObject(Locked(() => handle(session, input))), AppConstants.MobilePassPhrase) });
            });
        }

        /// <summary>GET api/services/app/{endpoint}?query: a plain envelope.</summary>
        void Get(string endpoint, Func<Session, IQueryCollection, object> handle)
        {
            App.MapGet("/" + AppConstants.APP_SERVICE_URL + "/" + endpoint, (HttpRequest request) =>
            {
                var session = SessionOf(request);
                return session == null ? Results.StatusCode(401) : Reply(() => Locked(() => handle(session, request.Query)));
            });
        }

        /// <summary>POST {path} with a JSON or form body given to the handler as it came: a plain envelope.</summary>
        void Post(string path, Func<Session, HttpRequest, object> handle)
        {
            App.MapPost("/" + path, (HttpRequest request) =>
            {
                var session = SessionOf(request);
                return session == null ? Results.StatusCode(401) : Reply(() => Locked(() => handle(session, request)));
            });
        }

        /// <summary>The request body's Data, decrypted.</summary>
        static async Task<string> DataOf(HttpRequest request, string passPhrase)
        {
            var body = JObject.Parse(await new StreamReader(request.Body).ReadToEndAsync());
            return Cryptography.Decrypt((string)body.GetValue("Data", StringComparison.OrdinalIgnoreCase), passPhrase);
        }

        object Locked(Func<object> handle) { lock (State) return handle(); }

        /// <summary>The ABP envelope: success with "error": null, or HTTP 500 with the error of an <see cref="LmsError"/>.</summary>
        static IResult Reply(Func<object> result)
        {
            try
            {
                return Json(new { result = result(), targetUrl = (string)null, success = true, error = (object)null, unAuthorizedRequest = false, __abp = true }, 200);
            }
            catch (LmsError e)
            {
                return Json(new { result = (object)null, targetUrl = (string)null, success = false, error = new { code = 0, message = e.Message, details = e.Details }, unAuthorizedRequest = false, __abp = true }, 500);
            }
        }

        static IResult Json(object value, int status) => Results.Content(JsonConvert.SerializeObject(value), "application/json", null, status);
    }

    /// <summary>An error the server answers with HTTP 500 and the ABP error block, as the platform's UserFriendlyException.</summary>
    public class LmsError : Exception
    {
        public LmsError(string message, string details = null) : base(message) { Details = details ?? message; }
        public string Details { get; }
    }
}
