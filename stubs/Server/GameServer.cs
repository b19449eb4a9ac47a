// Stand-in for the game's HTTP server: a POST to /board/inter/<path> with form fields (multipart when files come
// with them) is answered in the envelope the app reads, {"result":1,"data":…}, or {"result":0,"msg":…} when the
// server refuses; a GET is the file host (the server's files in Data/files, and what was uploaded). Each area's
// paths are registered in its own file (Api.*.cs). The md5 and key fields are ignored: the app's own check of
// them cannot be seen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace ServerStandIn
{
    // One API call: its path and form fields, and the files that came with it.
    public class Call
    {
        public string Path;
        public Dictionary<string, string> Fields = new Dictionary<string, string>();
        public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        public bool Has(string name)
        {
            return Fields.ContainsKey(name);
        }

        public string Str(string name, string otherwise = "")
        {
            return Fields.TryGetValue(name, out string v) ? v : otherwise;
        }

        public int Int(string name, int otherwise = 0)
        {
            return int.TryParse(Str(name), out int v) ? v : otherwise;
        }

        public long Long(string name, long otherwise = 0)
        {
            return long.TryParse(Str(name), out long v) ? v : otherwise;
        }
    }

    // The server refuses the call: result 0 with the message.
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message)
        {
        }
    }

    public partial class GameServer : IDisposable
    {
        readonly WebApplication mApp;
        readonly Dictionary<string, Func<Call, JsonNode>> mApi = new Dictionary<string, Func<Call, JsonNode>>();
        readonly Dictionary<string, Func<string[], string>> mCommands = new Dictionary<string, Func<string[], string>>();
        readonly string mUploads = Path.Combine(Path.GetTempPath(), "darts-server-" + Guid.NewGuid().ToString("N"));

        // Everything the server stored; lock it while reading or changing it.
        public readonly Store Store = new Store();

        // The server's plain data (countries, news, goods, help files...), from Data/server-data.json.
        public readonly JsonObject Data;

        public string Url { get; private set; }

        // Each call as it is answered: "path → result", printed by the console program.
        public Action<string> Log = Console.WriteLine;

        public static string DataFolder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        GameServer(string url)
        {
            Data = JsonNode.Parse(File.ReadAllText(Path.Combine(DataFolder, "server-data.json"))).AsObject();
            Directory.CreateDirectory(mUploads);
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            mApp = builder.Build();
            mApp.MapPost("/board/inter/{**api}", (Func<HttpContext, string, Task<IResult>>)Receive);
            mApp.MapGet("/{**file}", (Func<string, IResult>)Serve);
            // Each area adds its paths and commands (Api.*.cs).
            AddStart();
            AddAccount();
            AddShop();
            AddGames();
            AddDevices();
            AddOnline();
            AddMedia();
        }

        partial void AddStart();
        partial void AddAccount();
        partial void AddShop();
        partial void AddGames();
        partial void AddDevices();
        partial void AddOnline();
        partial void AddMedia();

        // Starts the server on the URL (port 0: any free port; Url then tells which).
        public static GameServer Start(string url)
        {
            GameServer server = new GameServer(url);
            server.mApp.StartAsync().GetAwaiter().GetResult();
            server.Url = server.mApp.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First().TrimEnd('/');
            return server;
        }

        public void Dispose()
        {
            mApp.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)mApp).Dispose();
        }

        // Registers an API path.
        public void Api(string path, Func<Call, JsonNode> answer)
        {
            mApi[path] = answer;
        }

        // Registers a console command: its first word (or first two, e.g. "give game"), and what it does with the words.
        public void Command(string word, Func<string[], string> run)
        {
            mCommands[word] = run;
        }

        public string Command(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Func<string[], string> run = null;
            if (words.Length == 0 || !(words.Length > 1 && mCommands.TryGetValue(words[0] + " " + words[1], out run)) && !mCommands.TryGetValue(words[0], out run))
            {
                return "commands: " + string.Join(", ", mCommands.Keys);
            }
            lock (Store)
            {
                try
                {
                    return run(words);
                }
                catch (Exception e) when (e is Refusal || e is IndexOutOfRangeException || e is FormatException)
                {
                    return "not done: " + e.Message;
                }
            }
        }

        // Answers one call as the app reads it: the data, or the refusal's message.
        public JsonObject Answer(Call call)
        {
            JsonObject reply;
            if (!mApi.TryGetValue(call.Path, out Func<Call, JsonNode> answer))
            {
                reply = new JsonObject { ["result"] = 0, ["msg"] = "unknown path " + call.Path };
            }
            else
            {
                try
                {
                    lock (Store)
                    {
                        reply = new JsonObject { ["result"] = 1, ["data"] = answer(call) };
                    }
                }
                catch (Refusal refusal)
                {
                    reply = new JsonObject { ["result"] = 0, ["msg"] = refusal.Message };
                }
            }
            Log?.Invoke("[server] " + call.Path + " → " + ((int)reply["result"] == 1 ? "ok" : "refused: " + (string)reply["msg"]));
            return reply;
        }

        async Task<IResult> Receive(HttpContext context, string api)
        {
            Call call = new Call { Path = api };
            if (context.Request.HasFormContentType)
            {
                IFormCollection form = await context.Request.ReadFormAsync();
                foreach (KeyValuePair<string, Microsoft.Extensions.Primitives.StringValues> f in form)
                {
                    call.Fields[f.Key] = f.Value.ToString();
                }
                foreach (IFormFile file in form.Files)
                {
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        await file.CopyToAsync(bytes);
                        call.Files[file.Name] = bytes.ToArray();
                    }
                }
            }
            return Results.Text(Answer(call).ToJsonString(), "application/json");
        }

        // The file host: an uploaded file, else the server's own file, else not found.
        IResult Serve(string file)
        {
            string path = FilePath(file ?? "");
            if (path == null)
            {
                Log?.Invoke("[server] GET /" + file + " → not found");
                return Results.NotFound();
            }
            return Results.File(File.ReadAllBytes(path), "application/octet-stream");
        }

        // Where the file host keeps the file at that URL path, or null.
        public string FilePath(string urlPath)
        {
            string relative = urlPath.TrimStart('/').Replace("..", "");
            foreach (string root in new[] { mUploads, Path.Combine(DataFolder, "files") })
            {
                string path = Path.Combine(root, relative);
                if (File.Exists(path))
                {
                    return path;
                }
            }
            return null;
        }

        // Keeps an uploaded file on the file host; returns its URL path (e.g. "/uploads/3f….jpg").
        public string Keep(byte[] content, string extension)
        {
            string name = "uploads/" + Guid.NewGuid().ToString("N") + extension;
            string path = Path.Combine(mUploads, name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
            return "/" + name;
        }
    }
}
