// Replaces the maker's backend, the log service and the maker's update folder of Mambo on this machine (they
// can't be had here). Users, their password and user hash, the fields each user stores, the free plan and quota,
// the click counts and the nurture tags are kept in ServerState, saved after each change; log lines are printed.
// Start it with: dotnet run --project stubs/MamboServer   (it listens on http://localhost:5080)
// --latestVersion X.Y.Z sets the version that the update folder offers (by default 1.0.1, the program's own).
using System.Text.Json.Nodes;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://localhost:5080");
builder.Logging.SetMinimumLevel(LogLevel.Warning);
var app = builder.Build();

ServerState.Load(builder.Configuration["dataFile"] ?? "mambo-server.json");
var state = ServerState.Current;
var users = state.Users;
app.Use(async (context, next) => { await next(); ServerState.Save(); });
const int FreeQuota = 500;

JsonObject Error(string message) => new JsonObject { ["status"] = "error", ["message"] = message };

async Task<JsonObject> ReadBody(HttpRequest request) => (JsonObject)JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync());

BackendUser Find(string email) { lock (state) { return email != null && users.TryGetValue(email, out var user) ? user : null; } }

JsonObject Fields(BackendUser user, string unset, params string[] names)
{
    var data = new JsonObject();
    lock (state)
    {
        foreach (var name in names)
            data[name] = user.Fields.GetValueOrDefault(name, unset);
    }
    return data;
}

JsonObject Reply(string email, Func<BackendUser, JsonObject> data)
{
    var user = Find(email);
    return user == null ? Error("Unknown user") : new JsonObject { ["status"] = "success", ["data"] = data(user) };
}

app.MapPost("/api/user/register", async (HttpRequest request) =>
{
    var body = await ReadBody(request);
    string email = (string)body["login_email"];
    lock (state)
    {
        if (users.ContainsKey(email))
            return new JsonObject { ["error"] = "User Already Exists. Please login!" };
        var user = users[email] = new BackendUser { Email = email, Password = (string)body["password"] };
        user.Apps.Add((string)body["platform"]);
        return new JsonObject { ["status"] = "success", ["user-hash"] = user.UserHash };
    }
});

app.MapPost("/api/user/login", async (HttpRequest request) =>
{
    var body = await ReadBody(request);
    var user = Find((string)body["login_email"]);
    if (user == null || user.Password != (string)body["password"])
        return Error("Login email and/or password are incorrect.");
    return new JsonObject { ["status"] = "success", ["data"] = new JsonObject { ["user_hash"] = user.UserHash, ["login_email"] = user.Email } };
});

app.MapPost("/api/user/verify", async (HttpRequest request) =>
{
    var body = await ReadBody(request);
    string email = (string)body["login_email"];
    lock (state)
    {
        if (!users.TryGetValue(email, out var user))
            user = users[email] = new BackendUser { Email = email, Password = (string)body["password"] };
        user.Apps.Add((string)body["app"]);
    }
    return new JsonObject { ["status"] = "success" };
});

// stores the fields that the program sends for a user: the connected account, the counts, the click counts
Delegate update = async (HttpRequest request) =>
{
    var body = await ReadBody(request);
    var user = Find((string)body["login_email"]);
    if (user == null)
        return Error("Unknown user");
    lock (state)
    {
        foreach (var field in (JsonObject)body["data"])
            user.Fields[field.Key] = (string)field.Value;
    }
    return new JsonObject { ["status"] = "success" };
};
app.MapPost("/api/user/update", update);
app.MapPost("/api/invite/update", update);

app.MapGet("/api/user/details", (string login_email) => Reply(login_email, user =>
    Fields(user, "", "smugmug_username_windows", "smugmug_id_windows", "token_windows", "token_secret_windows")));

app.MapGet("/api/uploader/account", (string login_email) => Reply(login_email, user => new JsonObject
{
    ["smugmug_pic_count_windows"] = user.Count("smugmug_pic_count_windows").ToString(),
    ["smugmug_vid_count_windows"] = user.Count("smugmug_vid_count_windows").ToString(),
    ["monthly_quota_smugmug_windows"] = user.Used().ToString()
}));

// the plan is always free: no call of the program can change it
app.MapGet("/api/payments/check", (string login_email) => new JsonObject { ["type"] = "free" });

app.MapGet("/api/quota", (string login_email) => Reply(login_email, user => new JsonObject { ["photo_max"] = FreeQuota, ["photo_used"] = user.Used() }));

app.MapGet("/api/invite/track", (string login_email) => Reply(login_email, user =>
    Fields(user, "0", "ambassadors", "testimonial_click", "facebook_click", "twitter_click", "linkedin_click", "email_click")));

app.MapPost("/api/nurture", async (HttpRequest request) =>
{
    var body = await ReadBody(request);
    var user = Find((string)body["login_email"]);
    if (user == null)
        return Error("Unknown user");
    lock (state) { user.Tags.Add((string)body["tag"]); }
    Console.WriteLine($"nurture: {user.Email} tagged {body["tag"]}");
    return new JsonObject { ["status"] = "success" };
});

app.MapGet("/setupfiles/Mambouploader/update/windows/SmugmugUploader_new_version.txt", () => builder.Configuration["latestVersion"] ?? "1.0.1");

app.MapPost("/log/{token}", async (string token, HttpRequest request) =>
{
    Console.WriteLine($"log [{token}]: {await new StreamReader(request.Body).ReadToEndAsync()}");
    return Results.Ok();
});

SmugMugApi.Map(app);
SmugMugSignIn.Map(app);

app.Run();

class BackendUser
{
    public string Email, Password;
    public string UserHash = Guid.NewGuid().ToString("N")[..12];
    public HashSet<string> Apps = new();
    public List<string> Tags = new();
    public Dictionary<string, string> Fields = new();

    public int Count(string field) => int.TryParse(Fields.GetValueOrDefault(field), out int n) ? n : 0;

    // photos and videos backed up, as the program last sent them
    public int Used() => Count("smugmug_pic_count_windows") + Count("smugmug_vid_count_windows");
}
