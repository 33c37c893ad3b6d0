// Stand-in for Iron, the ASP.NET SignalR 2 hub server that 039 SignalRClient talks to with
// Microsoft.AspNet.SignalR.Client 2.4.2, written by hand from the SignalR 2 protocol with long
// polling only (the client's other transports are refused, so it falls back to long polling):
//   /signalr/negotiate                 connection id and token, no WebSockets
//   /signalr/connect?transport=longPolling   {"C":…,"S":1,"M":[]} at once
//   /signalr/start                     {"Response":"started"}
//   /signalr/send   (form data={"H","M","A","I"})   the hub method's result {"I":…[,"R"|"E"]}
//   /signalr/poll, /signalr/reconnect  held up to 20 s until the hub pushes something for the connection
//   /signalr/abort                     ends the connection
// Hubs ChemicalHub, ProviderHub and ConsumerHub. Methods answered: HandleNotifyConnectionEstablishedCommand
// (the device is noted as connected), HandleKeepAliveCommand (pushes HandleKeptAliveEvent with the
// command's correlation id), HandlePingCommand (pushes HandlePongEvent with its message),
// HandleLongRunningRequest (answers a LongRunningResponse with the request's correlation id once
// its TimeToWaitInSeconds, at most 60, have passed); any other method gets an error result. Messages are JSON as Newtonsoft writes them by default (PascalCase).
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using System.Threading.Channels;

namespace Servers;

/// <summary>
/// Keeps each hub connection in a process-wide dictionary keyed by its id and serves long polling
/// only. Negotiate creates a connection. Send runs a hub method, which may queue pushed events in
/// the connection's outbox. Poll and reconnect drain that outbox, holding the request until
/// something arrives or time runs out.
/// </summary>
public static class Iron
{
    private static readonly string[] HubNames = { "ChemicalHub", "ProviderHub", "ConsumerHub" };

    private sealed class Connection
    {
        public string Id;
        public string DeviceId;
        public string Hub;
        public int Cursor;
        public DateTime LastSeenUtc = DateTime.UtcNow;
        public readonly Channel<JsonObject> Outbox = Channel.CreateUnbounded<JsonObject>();
    }

    private static readonly ConcurrentDictionary<string, Connection> Connections = new ConcurrentDictionary<string, Connection>();

    public static void Map(RouteGroupBuilder group)
    {
        group.MapGet("/signalr/negotiate", (HttpContext context) =>
        {
            var query = context.Request.Query;
            var hub = HubOf(query["connectionData"]);
            if (hub == null)
                return Results.BadRequest("unknown hub in connectionData " + query["connectionData"]);
            // Idle connections are dropped only when a new client negotiates, and only after two
            // minutes without a request, unlike ASP.NET SignalR, which ends a connection on its
            // own once its DisconnectTimeout (30 s in this reply) has passed.
            DropIdle();
            var connection = new Connection { Id = Guid.NewGuid().ToString("D"), DeviceId = query["deviceId"], Hub = hub };
            Connections[connection.Id] = connection;
            // The ConnectionToken here is the bare connection id, unlike ASP.NET SignalR, which
            // hands out a protected token distinct from the ConnectionId.
            return Results.Text(new JsonObject
            {
                ["Url"] = "/signalr",
                ["ConnectionToken"] = connection.Id,
                ["ConnectionId"] = connection.Id,
                ["KeepAliveTimeout"] = 20.0,
                ["DisconnectTimeout"] = 30.0,
                ["ConnectionTimeout"] = 110.0,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = (string)query["clientProtocol"] ?? "1.5",
                ["TransportConnectTimeout"] = 5.0,
                ["LongPollDelay"] = 0.0,
            }.ToJsonString(Servers.Json.Out), "application/json");
        });

        group.Map("/signalr/connect", (HttpContext context) =>
        {
            if (context.Request.Query["transport"] != "longPolling")
                return Results.BadRequest("only long polling is served here");
            var connection = Find(context);
            if (connection == null)
                return Results.BadRequest("unknown connection token");
            Console.WriteLine($"Iron: device {connection.DeviceId} connecting to {connection.Hub}");
            return Json(new JsonObject { ["C"] = Cursor(connection), ["S"] = 1, ["M"] = new JsonArray() });
        });

        group.Map("/signalr/start", (HttpContext context) =>
            Find(context) == null ? Results.BadRequest("unknown connection token") : Json(new JsonObject { ["Response"] = "started" }));

        group.MapPost("/signalr/send", async (HttpContext context) =>
        {
            var connection = Find(context);
            if (connection == null)
                return Results.BadRequest("unknown connection token");
            // The client posts "data=<invocation>" form-encoded, without always naming the content type.
            using var reader = new StreamReader(context.Request.Body);
            var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(await reader.ReadToEndAsync());
            JsonObject invocation;
            try
            {
                invocation = JsonNode.Parse(form.TryGetValue("data", out var data) ? (string)data : string.Empty) as JsonObject;
            }
            catch (Exception)
            {
                invocation = null;
            }
            if (invocation == null)
                return Results.BadRequest("data is not a hub invocation");
            return Json(await Invoke(connection, invocation));
        });

        group.Map("/signalr/poll", (Delegate)Poll);
        group.Map("/signalr/reconnect", (Delegate)Poll);

        group.Map("/signalr/abort", (HttpContext context) =>
        {
            var connection = Find(context);
            if (connection != null && Connections.TryRemove(connection.Id, out _))
                Console.WriteLine($"Iron: device {connection.DeviceId} left {connection.Hub}");
            return Results.Ok();
        });
    }

    private static async Task<IResult> Poll(HttpContext context)
    {
        var connection = Find(context);
        if (connection == null)
            return Results.BadRequest("unknown connection token");
        var messages = new JsonArray();
        using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(context.RequestAborted))
        {
            // A poll is held at most 20 s here, unlike ASP.NET SignalR, which holds a long poll
            // for its ConnectionTimeout, given as 110 s in the negotiate reply; an empty reply
            // just leads the client to poll again.
            timeout.CancelAfter(TimeSpan.FromSeconds(20));
            try
            {
                if (await connection.Outbox.Reader.WaitToReadAsync(timeout.Token))
                {
                    while (connection.Outbox.Reader.TryRead(out var message))
                        messages.Add(message);
                }
            }
            catch (OperationCanceledException)
            {
            }
        }
        connection.LastSeenUtc = DateTime.UtcNow;
        return Json(new JsonObject { ["C"] = Cursor(connection), ["M"] = messages });
    }

    /// <summary>Runs a hub method for the connection and gives its result message.</summary>
    private static async Task<JsonObject> Invoke(Connection connection, JsonObject invocation)
    {
        var id = invocation["I"]?.ToString() ?? "0";
        var method = (string)invocation["M"];
        var argument = (invocation["A"] as JsonArray)?.FirstOrDefault() as JsonObject;
        var correlationId = (string)argument?["CorrelationId"] ?? Guid.NewGuid().ToString("D");
        switch (method)
        {
            case "HandleNotifyConnectionEstablishedCommand":
                connection.DeviceId = (string)argument?["DeviceId"] ?? connection.DeviceId;
                Console.WriteLine($"Iron: device {connection.DeviceId} connected to {connection.Hub}");
                return new JsonObject { ["I"] = id };
            case "HandleKeepAliveCommand":
                Push(connection, "HandleKeptAliveEvent", Event("HandleKeptAliveEvent", correlationId));
                return new JsonObject { ["I"] = id };
            case "HandlePingCommand":
                var pong = Event("HandlePongEvent", correlationId);
                pong["Message"] = (string)argument?["Message"];
                Push(connection, "HandlePongEvent", pong);
                return new JsonObject { ["I"] = id };
            case "HandleLongRunningRequest":
                var seconds = Math.Clamp((int?)argument?["TimeToWaitInSeconds"] ?? 0, 0, 60);
                await Task.Delay(TimeSpan.FromSeconds(seconds));
                Console.WriteLine($"Iron: {connection.Hub} answered a long-running request after {seconds} s");
                return new JsonObject { ["I"] = id, ["R"] = Event("HandleLongRunningResponse", correlationId) };
            default:
                Console.WriteLine($"Iron: {connection.Hub}.{method} from {connection.DeviceId} is not handled");
                return new JsonObject { ["I"] = id, ["E"] = $"The hub method '{method}' is not served by this stand-in." };
        }
    }

    private static JsonObject Event(string invokeName, string correlationId) => new JsonObject
    {
        ["Id"] = Guid.NewGuid().ToString("D"),
        ["CorrelationId"] = correlationId,
        ["DateTimeOffset"] = DateTimeOffset.Now.ToString("o"),
        ["InvokeName"] = invokeName,
    };

    private static void Push(Connection connection, string method, JsonObject argument)
    {
        connection.Outbox.Writer.TryWrite(new JsonObject { ["H"] = connection.Hub, ["M"] = method, ["A"] = new JsonArray(argument) });
    }

    private static string Cursor(Connection connection) => Interlocked.Increment(ref connection.Cursor).ToString();

    private static Connection Find(HttpContext context)
    {
        var token = (string)context.Request.Query["connectionToken"];
        if (token != null && Connections.TryGetValue(token, out var connection))
        {
            connection.LastSeenUtc = DateTime.UtcNow;
            return connection;
        }
        return null;
    }

    /// <summary>connectionData=[{"Name":"ChemicalHub"}] → the hub's name as this server spells it.</summary>
    private static string HubOf(string connectionData)
    {
        try
        {
            var name = (string)(JsonNode.Parse(connectionData ?? "[]") as JsonArray)?.FirstOrDefault()?["Name"]
                       ?? (string)(JsonNode.Parse(connectionData ?? "[]") as JsonArray)?.FirstOrDefault()?["name"];
            return HubNames.FirstOrDefault(h => string.Equals(h, name, StringComparison.OrdinalIgnoreCase));
        }
        catch (Exception)
        {
            return null;
        }
    }

    private static void DropIdle()
    {
        foreach (var connection in Connections.Values.Where(c => c.LastSeenUtc < DateTime.UtcNow.AddMinutes(-2)))
            Connections.TryRemove(connection.Id, out _);
    }

    private static IResult Json(JsonObject body) => Results.Text(body.ToJsonString(Servers.Json.Out), "application/json");
}
