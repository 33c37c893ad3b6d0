// Stand-in for the SAS generation service (021 SasGenerationClient, used by 033's download and
// upload clients and 040's event hub uploader): POST /SasGeneration/Provision… with an Oxygen
// access token (scope aluminumsasgenerator) answers a JSON string:
//   ProvisionBlobStoreContainerSasToken/{account host}/{container}/{rights}
//       → https://{account host}/{container}?{service SAS}   (the container is made for Write)
//   ProvisionBlobStoreBlobSasToken/{account host}/{container}/{blob}/{rights}
//       → https://{account host}/{container}/{blob}?{service SAS}
//   ProvisionServiceBusQueueSasToken/{namespace host}/{queue}/{rights}, ProvisionEventHubSasToken/{namespace host}/{hub}
//       → "SharedAccessSignature sr=…&sig=…&se=…&skn=send"
// Rights are BlobStoreAccessRights names (Read, Write, List, ListWrite, or a comma list): Read → r,
// Write → c and w, List → l. The signatures are real: made with the account keys that Azurite
// checks. Also the event hub hosts (*.servicebus.windows.net): POST /{hub}/messages with such a
// token, as 021 EventHubSasClient sends telemetry (and 017 AzureServiceBusPortableRestClient a queue
// message, to /{queue}.request/messages).
using System.Text.Json.Nodes;

namespace Servers;

public static class SasGeneration
{
    private static readonly TimeSpan Lifetime = TimeSpan.FromHours(2);

    public static void Map(RouteGroupBuilder group, Tokens tokens, BlobAccounts blobs)
    {
        group.MapPost("/SasGeneration/ProvisionBlobStoreContainerSasToken/{account}/{container}/{rights}",
            (string account, string container, string rights, HttpRequest request) =>
                BlobToken(tokens, blobs, request, account, container, null, rights));

        group.MapPost("/SasGeneration/ProvisionBlobStoreBlobSasToken/{account}/{container}/{blob}/{rights}",
            (string account, string container, string blob, string rights, HttpRequest request) =>
                BlobToken(tokens, blobs, request, account, container, blob, rights));

        group.MapPost("/SasGeneration/ProvisionServiceBusQueueSasToken/{ns}/{queue}/{rights}",
            (string ns, string queue, string rights, HttpRequest request) => ServiceBusToken(tokens, blobs, request, ns, queue));

        group.MapPost("/SasGeneration/ProvisionEventHubSasToken/{ns}/{hub}",
            (string ns, string hub, HttpRequest request) => ServiceBusToken(tokens, blobs, request, ns, hub));
    }

    private static async Task<IResult> BlobToken(Tokens tokens, BlobAccounts blobs, HttpRequest request, string accountHost, string container, string blob, string rights)
    {
        var claims = tokens.Bearer(request, "aluminumsasgenerator");
        if (claims == null)
            return Results.Unauthorized();
        var account = blobs.AccountOf(accountHost);
        if (account == null || !accountHost.Contains('.'))
            return Results.NotFound($"no storage account {accountHost}");
        var permissions = Permissions(rights);
        if (permissions == null)
            return Results.BadRequest($"unknown rights '{rights}'");
        container = container.ToLowerInvariant();

        if (permissions.Contains('w'))
        {
            if (!await blobs.EnsureContainerAsync(account, container))
                return Results.BadRequest($"cannot make the container '{container}'");
        }
        else if (!await blobs.ContainerExistsAsync(account, container))
        {
            return Results.NotFound($"no container {container} in {account}");
        }

        var path = blob == null ? container : container + "/" + Uri.EscapeDataString(blob);
        var url = $"https://{accountHost.ToLowerInvariant()}/{path}?{blobs.ServiceSas(account, container, blob, permissions, Lifetime)}";
        Console.WriteLine($"SAS: {rights} ({permissions}) for {account}/{path} to {claims["sub"]}");
        return Results.Text(JsonValue.Create(url).ToJsonString(Json.Out), "application/json");
    }

    private static IResult ServiceBusToken(Tokens tokens, BlobAccounts blobs, HttpRequest request, string ns, string entity)
    {
        var claims = tokens.Bearer(request, "aluminumsasgenerator");
        if (claims == null)
            return Results.Unauthorized();
        if (!ns.EndsWith(".servicebus.windows.net", StringComparison.OrdinalIgnoreCase))
            return Results.NotFound($"no Service Bus namespace {ns}");
        var token = blobs.ServiceBusToken($"https://{ns}/{entity}", Lifetime);
        Console.WriteLine($"SAS: Service Bus token for {ns}/{entity} to {claims["sub"]}");
        return Results.Text(JsonValue.Create(token).ToJsonString(Json.Out), "application/json");
    }

    /// <summary>BlobStoreAccessRights as the client writes it ("Read", "ListWrite", "Read, List", or the number) → SAS permissions in their fixed order.</summary>
    private static string Permissions(string rights)
    {
        int flags = 0;
        if (int.TryParse(rights, out var number))
        {
            flags = number;
        }
        else
        {
            foreach (var name in Uri.UnescapeDataString(rights).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                switch (name)
                {
                    case "Read": flags |= 1; break;
                    case "Write": flags |= 2; break;
                    case "List": flags |= 4; break;
                    case "ListWrite": flags |= 6; break;
                    default: return null;
                }
            }
        }
        if (flags == 0 || flags > 7)
            return null;
        return ((flags & 1) != 0 ? "r" : "") + ((flags & 2) != 0 ? "cw" : "") + ((flags & 4) != 0 ? "l" : "");
    }
}

/// <summary>The event hubs of the telemetry namespaces: messages posted with a token from the SAS generation service are counted and logged.</summary>
public static class EventHub
{
    private static int _received;

    public static void Map(RouteGroupBuilder group, BlobAccounts blobs)
    {
        group.MapPost("/{hub}/messages", async (string hub, HttpContext context) =>
        {
            var resource = blobs.VerifyServiceBusToken(context.Request.Headers.Authorization.ToString());
            var expected = $"https://{context.Request.Host.Host}/{hub}".ToLowerInvariant();
            if (resource == null || resource.TrimEnd('/') != expected)
                return Results.Unauthorized();
            using var reader = new StreamReader(context.Request.Body);
            var body = await reader.ReadToEndAsync();
            var count = Interlocked.Increment(ref _received);
            Console.WriteLine($"Event hub {context.Request.Host.Host}/{hub}: message {count} ({body.Length} characters)");
            return Results.StatusCode(201);
        });
    }
}
