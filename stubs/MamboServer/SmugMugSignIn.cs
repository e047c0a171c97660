// Plain stand-in for SmugMug's sign-in (the OAuth 1.0 authorisation in the browser), a sign-in service that is
// not rebuilt here. It hands out request tokens, "authorises" one for a SmugMug account named in the query
// (?name=..., else "mambo") without asking for a password, and trades it for an access token of the API replacement.
using System.Text.Json.Nodes;

static class SmugMugSignIn
{
    static readonly Dictionary<string, SmugAccount> requestTokens = new();
    static readonly Dictionary<string, SmugAccount> accounts = new();

    static string NewToken() => Guid.NewGuid().ToString("N");

    public static void Map(WebApplication app)
    {
        app.MapGet("/services/oauth/getRequestToken.mg", () =>
        {
            string token = NewToken();
            lock (requestTokens) { requestTokens[token] = null; }
            return "oauth_token=" + token + "&oauth_token_secret=" + NewToken();
        });

        app.MapGet("/services/oauth/authorize.mg", (string oauth_token, string name) =>
        {
            name ??= "mambo";
            lock (requestTokens)
            {
                if (!requestTokens.ContainsKey(oauth_token))
                    return Results.BadRequest("unknown request token");
                if (!accounts.TryGetValue(name, out var account))
                    account = accounts[name] = new SmugAccount(SmugMugApi.NextId().ToString(), name);
                requestTokens[oauth_token] = account;
            }
            return Results.Text("Access granted to " + name + ". You may close this window.");
        });

        app.MapGet("/services/oauth/getAccessToken.mg", (string oauth_token) =>
        {
            SmugAccount account;
            lock (requestTokens)
            {
                if (!requestTokens.Remove(oauth_token, out account) || account == null)
                    return Results.BadRequest("request token not authorised");
            }
            string token = NewToken();
            lock (SmugMugApi.AccessTokens) { SmugMugApi.AccessTokens[token] = account; }
            return Results.Text("oauth_token=" + token + "&oauth_token_secret=" + NewToken());
        });
    }
}
