// Stand-in for Oxygen, the OAuth2 / OpenID Connect sign-in service, as 041 OxygenAuthenticator
// (which scrapes the login page), 037/038 Oxide and the Xamarin.Auth stand-in use it:
//   GET  /identity/connect/authorize  → 302 to the login page of a new sign-in request
//   GET  /identity/login?signin=…     → the login form; its "modelJson" element holds the
//                                        HTML-encoded model with antiForgery {name, value} and,
//                                        after a failed try, errorMessage
//   POST /identity/login?signin=…     → 302 to redirect_uri?code=…&state=… (authorization code) or
//                                        redirect_uri#id_token=…&access_token=… (implicit)
//   GET  /identity/                   → the redirect target: a plain "signed in" page
//   POST /identity/connect/token      → grants authorization_code, password and refresh_token
// Access and identity tokens are JWTs signed with HMAC-SHA256 (Tokens), carrying exp, sub, name
// and, in the access token, scope. The accounts are those that Potassium's registration and the
// Cerium routes made (state.json); the clients are in data/oxygen-clients.json.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;

namespace Servers;

public static class Oxygen
{
    private const string AntiForgeryName = "idsrv.xsrf";
    private const int AccessTokenSeconds = 3600;

    private sealed class SignIn
    {
        public string ClientId, RedirectUri, ResponseType, Scope, State, Nonce, AntiForgery;
        public DateTime ExpiresUtc;
    }

    private sealed class CodeGrant
    {
        public string Username, ClientId, RedirectUri, Scope, Nonce;
        public DateTime ExpiresUtc;
    }

    private static readonly Dictionary<string, SignIn> SignIns = new Dictionary<string, SignIn>();
    private static readonly Dictionary<string, CodeGrant> Codes = new Dictionary<string, CodeGrant>();
    private static readonly object Gate = new object();

    public static void Map(RouteGroupBuilder group, Paths paths, Store store, Tokens tokens)
    {
        group.MapGet("/identity/connect/authorize", (HttpContext context) =>
        {
            var query = context.Request.Query;
            var client = FindClient(paths, query["client_id"]);
            var redirectUri = (string)query["redirect_uri"];
            var responseType = ((string)query["response_type"] ?? string.Empty).Trim();
            if (client == null)
                return Page(400, "Unknown client", "The application asking you to sign in is not known here: " + WebUtility.HtmlEncode(query["client_id"]));
            if (!IsOwnRedirect(context, redirectUri))
                return Page(400, "Invalid redirect", "The address to return to is not one of this service's: " + WebUtility.HtmlEncode(redirectUri));
            // Only code, token and id_token token pass here; OpenID Connect also defines
            // response_type=id_token on its own, which this code turns away with a 400 page.
            if (responseType != "code" && responseType != "token" && responseType != "id_token token")
                return Page(400, "Unsupported response type", WebUtility.HtmlEncode(responseType));

            var id = Hex(16);
            lock (Gate)
                SignIns[id] = new SignIn
                {
                    ClientId = (string)client["clientId"], RedirectUri = redirectUri, ResponseType = responseType,
                    Scope = AllowedScope(client, query["scope"]), State = query["state"], Nonce = query["nonce"],
                    AntiForgery = Hex(16), ExpiresUtc = DateTime.UtcNow.AddMinutes(15),
                };
            return Results.Redirect($"https://{context.Request.Host.Value}/identity/login?signin={id}");
        });

        group.MapGet("/identity/login", (HttpContext context) =>
        {
            var signIn = FindSignIn(context.Request.Query["signin"]);
            return signIn == null ? Page(400, "Sign-in expired", "Go back to the app and start again.") : LoginPage(context, signIn, null, null);
        });

        group.MapPost("/identity/login", async (HttpContext context) =>
        {
            string id = context.Request.Query["signin"];
            var signIn = FindSignIn(id);
            if (signIn == null)
                return Page(400, "Sign-in expired", "Go back to the app and start again.");
            var form = await context.Request.ReadFormAsync();
            string username = ((string)form["username"] ?? string.Empty).Trim();
            if (form[AntiForgeryName] != signIn.AntiForgery)
                return LoginPage(context, signIn, username, "The sign-in form has expired; please try again.");
            var account = FindAccount(store, username);
            if (account == null || !Passwords.Verify(form["password"], account.PasswordHash))
            {
                Console.WriteLine($"Oxygen: sign-in refused for '{username}'");
                return LoginPage(context, signIn, username, "Invalid username or password");
            }

            lock (Gate)
                SignIns.Remove(id);
            Console.WriteLine($"Oxygen: '{account.Username}' signed in through the login page ({signIn.ResponseType})");
            var separator = signIn.RedirectUri.Contains('?') ? "&" : "?";
            if (signIn.ResponseType == "code")
            {
                var code = Hex(16);
                lock (Gate)
                    Codes[code] = new CodeGrant
                    {
                        Username = account.Username, ClientId = signIn.ClientId, RedirectUri = signIn.RedirectUri,
                        Scope = signIn.Scope, Nonce = signIn.Nonce, ExpiresUtc = DateTime.UtcNow.AddMinutes(5),
                    };
                var state = string.IsNullOrEmpty(signIn.State) ? string.Empty : "&state=" + Uri.EscapeDataString(signIn.State);
                return Results.Redirect(signIn.RedirectUri + separator + "code=" + code + state);
            }

            var issued = Issue(context, tokens, store, account, signIn.ClientId, signIn.Scope, signIn.Nonce, withRefresh: false);
            var fragment = new StringBuilder();
            // The fragment carries an id_token for response_type=token as well, whereas under
            // OAuth 2.0 and OpenID Connect a bare token response returns only the access token.
            fragment.Append("id_token=").Append(issued["id_token"]);
            if (signIn.ResponseType != "id_token")
                fragment.Append("&access_token=").Append(issued["access_token"]).Append("&token_type=Bearer&expires_in=").Append(AccessTokenSeconds);
            fragment.Append("&scope=").Append(Uri.EscapeDataString(signIn.Scope));
            if (!string.IsNullOrEmpty(signIn.State))
                fragment.Append("&state=").Append(Uri.EscapeDataString(signIn.State));
            return Results.Redirect(signIn.RedirectUri + "#" + fragment);
        });

        // The redirect target: where the browser (or 041, following the redirects) ends up.
        group.MapGet("/identity/", () => Page(200, "Signed in", "You are signed in. You may close this page and return to the app."));

        group.MapPost("/identity/connect/token", async (HttpContext context) =>
        {
            var form = context.Request.HasFormContentType ? await context.Request.ReadFormAsync() : FormCollection.Empty;
            var (clientId, secret) = ClientCredentials(context.Request, form);
            var client = FindClient(paths, clientId);
            if (client == null || (!string.IsNullOrEmpty((string)client["secret"]) && (string)client["secret"] != secret))
                return Error(401, "invalid_client");

            switch ((string)form["grant_type"])
            {
                case "authorization_code":
                {
                    CodeGrant grant;
                    lock (Gate)
                    {
                        Codes.TryGetValue(form["code"].ToString(), out grant);
                        Codes.Remove(form["code"].ToString());
                    }
                    if (grant == null || grant.ExpiresUtc < DateTime.UtcNow || grant.ClientId != clientId)
                        return Error(400, "invalid_grant");
                    if (grant.RedirectUri != form["redirect_uri"])
                        return Error(400, "invalid_grant", "redirect_uri does not match the authorize request");
                    var account = FindAccount(store, grant.Username);
                    if (account == null)
                        return Error(400, "invalid_grant");
                    return Json.Result(Issue(context, tokens, store, account, clientId, grant.Scope, grant.Nonce, withRefresh: true));
                }
                case "password":
                {
                    var account = FindAccount(store, ((string)form["username"] ?? string.Empty).Trim());
                    if (account == null || !Passwords.Verify(form["password"], account.PasswordHash))
                    {
                        Console.WriteLine($"Oxygen: password grant refused for '{form["username"]}'");
                        return Error(400, "invalid_grant", "Invalid username or password");
                    }
                    Console.WriteLine($"Oxygen: '{account.Username}' signed in (password grant)");
                    return Json.Result(Issue(context, tokens, store, account, clientId, AllowedScope(client, form["scope"]), null, withRefresh: true));
                }
                case "refresh_token":
                {
                    string presented = form["refresh_token"];
                    var grant = store.Write(s =>
                    {
                        var found = s.RefreshGrants.FirstOrDefault(g => g.Token == presented);
                        s.RefreshGrants.RemoveAll(g => g.Token == presented || g.ExpiresUtc < DateTime.UtcNow);
                        return found;
                    });
                    if (grant == null || grant.ExpiresUtc < DateTime.UtcNow || grant.ClientId != clientId)
                        return Error(400, "invalid_grant");
                    var account = FindAccount(store, grant.Username);
                    if (account == null)
                        return Error(400, "invalid_grant");
                    // Any scope sent with a refresh_token request is ignored and the stored
                    // grant's scope is reused, while RFC 6749 lets the client ask for a narrower
                    // scope on refresh.
                    return Json.Result(Issue(context, tokens, store, account, clientId, grant.Scope, null, withRefresh: true));
                }
                default:
                    return Error(400, "unsupported_grant_type");
            }
        });
    }

    /// <summary>The token response: JWTs for access and identity, and a refresh token when offline access was granted.</summary>
    private static JsonObject Issue(HttpContext context, Tokens tokens, Store store, Account account, string clientId, string scope, string nonce, bool withRefresh)
    {
        var issuer = $"https://{context.Request.Host.Value}/identity";
        // auth_time is set to the moment of issue here, also when a code is exchanged or a refresh
        // token is used, whereas OpenID Connect defines it as the time the user actually
        // authenticated.
        var now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        var scopes = scope.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var access = new JsonObject
        {
            ["iss"] = issuer,
            ["aud"] = issuer + "/resources",
            ["exp"] = now + AccessTokenSeconds,
            ["nbf"] = now,
            ["client_id"] = clientId,
            ["scope"] = new JsonArray(scopes.Select(s => (JsonNode)s).ToArray()),
            ["sub"] = Json.Id(account.Subject),
            ["auth_time"] = now,
            ["idp"] = "idsrv",
            ["name"] = account.Name,
            ["preferred_username"] = account.Username,
            ["amr"] = new JsonArray("password"),
        };
        var identity = new JsonObject
        {
            ["iss"] = issuer,
            ["aud"] = clientId,
            ["exp"] = now + AccessTokenSeconds,
            ["nbf"] = now,
            ["iat"] = now,
            ["sub"] = Json.Id(account.Subject),
            ["auth_time"] = now,
            ["name"] = account.Name,
        };
        if (!string.IsNullOrEmpty(nonce))
            identity["nonce"] = nonce;

        // An id_token is signed whatever scopes were granted; in OpenID Connect one is issued only
        // when openid is among the requested scopes.
        var response = new JsonObject
        {
            ["id_token"] = tokens.Sign(identity),
            ["access_token"] = tokens.Sign(access),
            ["expires_in"] = AccessTokenSeconds,
            ["token_type"] = "Bearer",
        };
        if (withRefresh && scopes.Contains("offline_access"))
        {
            var refresh = Hex(32);
            store.Write(s =>
            {
                s.RefreshGrants.Add(new RefreshGrant
                {
                    Token = refresh, Username = account.Username, ClientId = clientId, Scope = scope, ExpiresUtc = DateTime.UtcNow.AddDays(30),
                });
                return 0;
            });
            response["refresh_token"] = refresh;
        }
        return response;
    }

    private static IResult LoginPage(HttpContext context, SignIn signIn, string username, string errorMessage)
    {
        string id = context.Request.Query["signin"];
        var model = new JsonObject
        {
            ["loginUrl"] = "/identity/login?signin=" + id,
            ["antiForgery"] = new JsonObject { ["name"] = AntiForgeryName, ["value"] = signIn.AntiForgery },
            ["allowRememberMe"] = false,
            ["username"] = username,
            ["errorMessage"] = errorMessage,
            ["siteName"] = "Oxygen",
        };
        var html = new StringBuilder();
        html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Sign in</title></head><body>");
        html.Append("<h1>Sign in</h1>");
        if (errorMessage != null)
            html.Append("<p class=\"error\">").Append(WebUtility.HtmlEncode(errorMessage)).Append("</p>");
        html.Append("<form method=\"post\" action=\"/identity/login?signin=").Append(WebUtility.HtmlEncode(id)).Append("\">");
        html.Append("<p><label>Username <input name=\"username\" value=\"").Append(WebUtility.HtmlEncode(username ?? string.Empty)).Append("\"></label></p>");
        html.Append("<p><label>Password <input type=\"password\" name=\"password\"></label></p>");
        html.Append("<input type=\"hidden\" name=\"").Append(AntiForgeryName).Append("\" value=\"").Append(signIn.AntiForgery).Append("\">");
        html.Append("<p><button type=\"submit\">Sign in</button></p></form>");
        html.Append("<script id=\"modelJson\" type=\"application/json\">").Append(WebUtility.HtmlEncode(model.ToJsonString())).Append("</script>");
        html.Append("</body></html>");
        return Results.Content(html.ToString(), "text/html; charset=utf-8");
    }

    private static IResult Page(int status, string title, string text) => Results.Content(
        $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>{title}</title></head><body><h1>{title}</h1><p>{text}</p></body></html>",
        "text/html; charset=utf-8", Encoding.UTF8, status);

    private static IResult Error(int status, string error, string description = null)
    {
        var body = new JsonObject { ["error"] = error };
        if (description != null)
            body["error_description"] = description;
        return Results.Text(body.ToJsonString(Json.Out), "application/json", Encoding.UTF8, status);
    }

    private static JsonNode FindClient(Paths paths, string clientId) =>
        string.IsNullOrEmpty(clientId) ? null : paths.ReadData("oxygen-clients.json").AsArray().FirstOrDefault(c => (string)c["clientId"] == clientId);

    private static Account FindAccount(Store store, string username) =>
        store.Read(s => s.Accounts.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase)));

    private static SignIn FindSignIn(string id)
    {
        lock (Gate)
            return id != null && SignIns.TryGetValue(id, out var signIn) && signIn.ExpiresUtc > DateTime.UtcNow ? signIn : null;
    }

    /// <summary>The scopes asked for that the client may have ("openid" when none is asked for).</summary>
    private static string AllowedScope(JsonNode client, string requested)
    {
        var allowed = client["scopes"].AsArray().Select(s => (string)s).ToList();
        var asked = (requested ?? "openid").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return string.Join(" ", asked.Where(allowed.Contains).Distinct());
    }

    /// <summary>The app's redirect address must be this service's own /identity/ page.</summary>
    private static bool IsOwnRedirect(HttpContext context, string redirectUri) =>
        Uri.TryCreate(redirectUri, UriKind.Absolute, out var uri) && uri.Scheme == "https"
        && string.Equals(uri.Host, context.Request.Host.Host, StringComparison.OrdinalIgnoreCase)
        && uri.AbsolutePath.TrimEnd('/') == "/identity";

    private static (string, string) ClientCredentials(HttpRequest request, IFormCollection form)
    {
        var header = request.Headers.Authorization.ToString();
        if (header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
        {
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())).Split(':', 2);
            return (Uri.UnescapeDataString(pair[0]), pair.Length > 1 ? Uri.UnescapeDataString(pair[1]) : null);
        }
        return (form["client_id"], form["client_secret"]);
    }

    private static string Hex(int bytes) => Convert.ToHexString(RandomNumberGenerator.GetBytes(bytes)).ToLowerInvariant();
}
