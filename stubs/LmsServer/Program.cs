// Stand-in for the learning platform's backend: `dotnet run --project stubs/LmsServer -- --urls http://127.0.0.1:5080`.
using System.Linq;
using Microsoft.Extensions.Hosting;

var urls = args.SkipWhile(a => a != "--urls").Skip(1).FirstOrDefault() ?? "http://127.0.0.1:5080";
var server = LmsServer.Lms.Start(urls);
System.Console.WriteLine($"LmsServer listening on {urls}");
server.App.WaitForShutdown();
