// Stand-in for the game's server, not rebuilt: in-memory accounts on a loopback URL; Facebook tokens are not checked.
using System.Net.WebSockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace GameServer;

public class Account
{
    public int id;
    public string username, email, firstName, lastName, avatar, pushId;
    public int token, emojisFreeCount = 3;
    [JsonIgnore]
    public string password, fbToken, authToken;
    [JsonIgnore]
    public object statistics = new object(), emojis = new object[0];
}

public class Server
{
    public List<Account> Accounts = new();

    public Server(string url)
    {
        WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        builder.Services.ConfigureHttpJsonOptions(options => options.SerializerOptions.IncludeFields = true);
        WebApplication app = builder.Build();
        app.Urls.Add(url);
        app.UseWebSockets();
        app.MapPost("/client/auth/register", (HttpContext context, Dictionary<string, string> body) =>
            Accounts.Exists(a => a.username == body["username"] || a.email == body["email"]) ? error(409, "Username or email taken") : user(context, add(body)));
        app.MapPost("/client/auth/login", (HttpContext context, Dictionary<string, string> body) =>
            user(context, Accounts.Find(a => a.email == body["email"] && a.password == body["password"])));
        app.MapPost("/client/auth/fblogin", (HttpContext context, Dictionary<string, string> body) =>
            user(context, string.IsNullOrEmpty(body["fbToken"]) ? null : Accounts.Find(a => a.fbToken == body["fbToken"]) ?? add(body)));
        app.MapGet("/client/auth/check/{field}", (HttpContext context, string field) =>
            Accounts.Exists(a => (string)typeof(Account).GetField(field).GetValue(a) == context.Request.Query[field]) ? error(409, field + " taken") : Results.Json(true));
        app.MapGet("/client/accounts/me", (HttpContext context) => signedIn(context, a => Results.Json(a)));
        app.MapPut("/client/accounts/me", (HttpContext context, Dictionary<string, string> body) => signedIn(context, a => Results.Json(fill(a, body))));
        app.MapPut("/client/accounts/tokens/add", (HttpContext context, int token) => signedIn(context, a => Results.Json(a.token += token)));
        app.MapPut("/client/accounts/tokens/deduct", (HttpContext context, int token) =>
            signedIn(context, a => token > a.token ? error(400, "Not enough tokens") : Results.Json(a.token -= token)));
        app.MapPut("/client/accounts/emojis/free/deduct", (HttpContext context) =>
            signedIn(context, a => a.emojisFreeCount == 0 ? error(400, "No free emojis left") : Results.Json(--a.emojisFreeCount)));
        app.MapGet("/client/statistics", (HttpContext context) => signedIn(context, a => Results.Json(a.statistics)));
        app.MapGet("/client/emojis", (HttpContext context) => signedIn(context, a => a.emojis == null ? error(500, "No emojis") : Results.Json(a.emojis)));
        app.Map("/socket", async (HttpContext context) =>
        {
            WebSocket socket = await context.WebSockets.AcceptWebSocketAsync();
            byte[] buffer = new byte[4096];
            while ((await socket.ReceiveAsync(buffer, default)) is { MessageType: WebSocketMessageType.Text } received)
            {
                JsonNode request = JsonNode.Parse(buffer.AsSpan(0, received.Count));
                Account account = Accounts.Find(a => (string)request["type"] == "SignInRequest" && a.username == (string)request["data"]["username"] && a.authToken == (string)request["data"]["token"]);
                object answer = account == null ? new { error = "Sign in refused" } : new { account.username };
                await socket.SendAsync(JsonSerializer.SerializeToUtf8Bytes(answer), WebSocketMessageType.Text, true, default);
            }
        });
        app.StartAsync().Wait();
    }

    private Account add(Dictionary<string, string> body)
    {
        Accounts.Add(fill(new Account { id = Accounts.Count + 1, authToken = Guid.NewGuid().ToString("N") }, body));
        return Accounts.Last();
    }

    private static Account fill(Account account, Dictionary<string, string> body)
    {
        foreach (KeyValuePair<string, string> field in body.Where(f => f.Value != null))
        {
            typeof(Account).GetField(field.Key).SetValue(account, field.Value);
        }
        return account;
    }

    private IResult user(HttpContext context, Account account)
    {
        context.Response.Headers["X-AUTH-TOKEN"] = account?.authToken;
        return account == null ? error(401, "Wrong credentials") : Results.Json(account);
    }

    private IResult signedIn(HttpContext context, Func<Account, IResult> answer)
    {
        Account account = Accounts.Find(a => a.authToken == context.Request.Headers["X-AUTH-TOKEN"]);
        return account == null ? error(401, "Not signed in") : answer(account);
    }

    private static IResult error(int status, string message) => Results.Json(new { message, exceptionMessage = message }, statusCode: status);
}
