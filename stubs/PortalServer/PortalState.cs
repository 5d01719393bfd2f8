// Stands in for the document portal: its users (seeded from seed.json) and what it has received.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Portal
{
    public class PortalUser
    {
        public int Id { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        /// <summary>The user's settings file (the shape of the app's Helpers/FieldsConfiguration.cs).</summary>
        public JsonElement Settings { get; set; }
    }

    public record SignIn(string Login, bool Accepted);

    public class PortalState
    {
        public PortalState(string folder, List<PortalUser> users)
        {
            Folder = folder;
            Users = users;
        }

        /// <summary>Where received forms and documents are written: folder/login/guid.xml, folder/login/guid.pdf.</summary>
        public string Folder { get; }
        public List<PortalUser> Users { get; }
        public List<SignIn> SignIns { get; } = new List<SignIn>();
        /// <summary>Logins whose settings file was downloaded, in order.</summary>
        public List<string> Downloads { get; } = new List<string>();
        /// <summary>Paths of the files written, in order.</summary>
        public List<string> Received { get; } = new List<string>();

        public static PortalState Load(string seedFile, string folder)
        {
            var seed = JsonSerializer.Deserialize<Dictionary<string, List<PortalUser>>>(File.ReadAllText(seedFile), new JsonSerializerOptions(JsonSerializerDefaults.Web) { ReadCommentHandling = JsonCommentHandling.Skip });
            return new PortalState(Path.GetFullPath(folder), seed["users"]);
        }

        public PortalUser Find(string login) => Users.FirstOrDefault(u => u.Login == login);

        public string Write(string relativePath, Action<Stream> write)
        {
            var path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var file = File.Create(path))
                write(file);
            lock (Received)
                Received.Add(path);
            return path;
        }
    }
}
