// Stand-in for a Hue bridge on the LAN (a device), on 127.0.0.1: it answers an SSDP M-SEARCH on its UDP port with
// the LOCATION of its description.xml, serves that description, registers an app (POST /api) only while its link
// button is pressed (for 30 s after a press; else "link button not pressed"), and, for a registered user, lists
// its lights (GET /api/<user>/lights, with the state each PUT /api/<user>/lights/<id>/state set) and its groups
// (GET /api/<user>/groups). An unknown user is an "unauthorized user". The lamps and groups are the plain data
// under "hue" in Data/server-data.json.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
    public class HueBridgeStandIn : IDisposable
    {
        readonly WebApplication mApp;
        readonly UdpClient mSsdp;
        readonly JsonObject mLights = new JsonObject();
        readonly JsonObject mGroups;
        readonly System.Collections.Generic.HashSet<string> mUsers = new System.Collections.Generic.HashSet<string>();
        DateTime mLinkUntil = DateTime.MinValue;
        bool mRefused;

        // The bridge's address as the app keeps it ("127.0.0.1:<port>"), and where it hears SSDP searches.
        public string Address { get; private set; }
        public IPEndPoint SsdpEndPoint { get; private set; }

        // What the bridge does, as it happens ("[hue] …").
        public Action<string> Log = Console.WriteLine;

        HueBridgeStandIn(int ssdpPort)
        {
            JsonObject hue = JsonNode.Parse(File.ReadAllText(Path.Combine(GameServer.DataFolder, "server-data.json")))["hue"].AsObject();
            foreach (var lamp in hue["lights"].AsObject())
            {
                // Each lamp's state here has only on, bri, hue, sat and reachable, and the lamp
                // has no model or unique id, while a real bridge's extended color light also
                // reports fields such as xy, ct, alert, effect and colormode.
                mLights[lamp.Key] = new JsonObject
                {
                    ["state"] = new JsonObject { ["on"] = false, ["bri"] = 0, ["hue"] = 0, ["sat"] = 0, ["reachable"] = true },
                    ["type"] = "Extended color light",
                    ["name"] = lamp.Value.DeepClone(),
                };
            }
            mGroups = hue["groups"].DeepClone().AsObject();
            try
            {
                // Unlike a real Hue bridge, which hears searches sent to the SSDP multicast group
                // on UDP port 1900, this one hears only datagrams sent straight to this loopback
                // port.
                mSsdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, ssdpPort));
            }
            catch (SocketException)
            {
                // The port is taken (another bridge on this machine): a free one, which SsdpEndPoint tells.
                mSsdp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            }
            SsdpEndPoint = (IPEndPoint)mSsdp.Client.LocalEndPoint;
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:0");
            mApp = builder.Build();
            mApp.MapGet("/description.xml", () => Results.Text(Description(), "text/xml"));
            mApp.MapPost("/api", (Func<HttpContext, Task<IResult>>)Register);
            mApp.MapGet("/api/{user}/lights", (string user) => Reply(user, () => mLights));
            mApp.MapGet("/api/{user}/groups", (string user) => Reply(user, () => mGroups));
            mApp.MapPut("/api/{user}/lights/{id}/state", (Func<HttpContext, string, string, Task<IResult>>)SetState);
        }

        // Starts the bridge: HTTP on a free port, SSDP on the given UDP port of 127.0.0.1 (0, or taken: any free one).
        public static HueBridgeStandIn Start(int ssdpPort)
        {
            HueBridgeStandIn bridge = new HueBridgeStandIn(ssdpPort);
            bridge.mApp.StartAsync().GetAwaiter().GetResult();
            bridge.Address = new Uri(bridge.mApp.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First()).Authority;
            Task.Run(bridge.AnswerSearches);
            return bridge;
        }

        public void Dispose()
        {
            mSsdp.Dispose();
            mApp.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)mApp).Dispose();
        }

        // The link button: for 30 seconds the bridge registers apps that ask.
        public void PressLinkButton()
        {
            lock (mLights)
            {
                mLinkUntil = DateTime.UtcNow.AddSeconds(30);
            }
            Log?.Invoke("[hue] link button pressed");
        }

        // A lamp's state as the last PUTs left it.
        public JsonObject State(string id)
        {
            lock (mLights)
            {
                return mLights[id]["state"].DeepClone().AsObject();
            }
        }

        async Task AnswerSearches()
        {
            while (true)
            {
                UdpReceiveResult search;
                try
                {
                    search = await mSsdp.ReceiveAsync();
                }
                catch (Exception e) when (e is ObjectDisposedException || e is SocketException)
                {
                    return;
                }
                string text = Encoding.ASCII.GetString(search.Buffer);
                if (text.StartsWith("M-SEARCH") && text.Contains("ssdp:discover"))
                {
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nCACHE-CONTROL: max-age=100\r\nEXT:\r\n" +
                        "LOCATION: http://" + Address + "/description.xml\r\nSERVER: Linux/3.14.0 UPnP/1.0 IpBridge/1.24.0\r\n" +
                        "hue-bridgeid: 001788FFFE000001\r\nST: upnp:rootdevice\r\nUSN: uuid:2f402f80-da50-11e1-9b23-001788000001::upnp:rootdevice\r\n\r\n");
                    await mSsdp.SendAsync(answer, answer.Length, search.RemoteEndPoint);
                    Log?.Invoke("[hue] answered a search from " + search.RemoteEndPoint);
                }
            }
        }

        string Description()
        {
            return "<?xml version=\"1.0\"?><root xmlns=\"urn:schemas-upnp-org:device-1-0\"><URLBase>http://" + Address + "/</URLBase>" +
                "<device><deviceType>urn:schemas-upnp-org:device:Basic:1</deviceType><friendlyName>Hue bridge (" + Address + ")</friendlyName>" +
                "<modelName>Philips hue bridge 2015</modelName><serialNumber>001788000001</serialNumber></device></root>";
        }

        async Task<IResult> Register(HttpContext context)
        {
            JsonNode body = await Body(context);
            lock (mLights)
            {
                if (body?["devicetype"] == null)
                {
                    return Error(5, "/", "invalid/missing parameters in body");
                }
                if (DateTime.UtcNow > mLinkUntil)
                {
                    if (!mRefused)
                    {
                        Log?.Invoke("[hue] " + body["devicetype"] + " asked to register: link button not pressed");
                    }
                    mRefused = true;
                    return Error(101, "", "link button not pressed");
                }
                string user = Guid.NewGuid().ToString("N");
                mUsers.Add(user);
                mRefused = false;
                Log?.Invoke("[hue] registered " + body["devicetype"]);
                return Json(new JsonArray(new JsonObject { ["success"] = new JsonObject { ["username"] = user } }));
            }
        }

        IResult Reply(string user, Func<JsonNode> answer)
        {
            lock (mLights)
            {
                return mUsers.Contains(user) ? Json(answer()) : Error(1, "/", "unauthorized user");
            }
        }

        async Task<IResult> SetState(HttpContext context, string user, string id)
        {
            JsonNode body = await Body(context);
            lock (mLights)
            {
                if (!mUsers.Contains(user))
                {
                    return Error(1, "/lights/" + id + "/state", "unauthorized user");
                }
                if (!mLights.ContainsKey(id))
                {
                    return Error(3, "/lights/" + id, "resource, /lights/" + id + ", not available");
                }
                JsonObject state = mLights[id]["state"].AsObject();
                JsonArray done = new JsonArray();
                // Every key of the body is stored as sent and answered as a success, with no check
                // of its name or its value's range, and no check that the lamp is on; a real Hue
                // bridge answers an unknown parameter, a value out of range, or a change to a lamp
                // that is off with an error.
                foreach (var pair in body?.AsObject() ?? new JsonObject())
                {
                    if (pair.Key != "transitiontime")
                    {
                        state[pair.Key] = pair.Value?.DeepClone();
                    }
                    done.Add(new JsonObject { ["success"] = new JsonObject { ["/lights/" + id + "/state/" + pair.Key] = pair.Value?.DeepClone() } });
                }
                Log?.Invoke("[hue] lamp " + id + ": " + ((bool)state["on"] ? "on hue=" + state["hue"] + " sat=" + state["sat"] + " bri=" + state["bri"] : "off"));
                return Json(done);
            }
        }

        static async Task<JsonNode> Body(HttpContext context)
        {
            using (StreamReader reader = new StreamReader(context.Request.Body))
            {
                try
                {
                    return JsonNode.Parse(await reader.ReadToEndAsync());
                }
                catch (System.Text.Json.JsonException)
                {
                    return null;
                }
            }
        }

        static IResult Error(int type, string address, string description)
        {
            return Json(new JsonArray(new JsonObject { ["error"] = new JsonObject { ["type"] = type, ["address"] = address, ["description"] = description } }));
        }

        static IResult Json(JsonNode node)
        {
            return Results.Text(node.ToJsonString(), "application/json");
        }
    }
}
