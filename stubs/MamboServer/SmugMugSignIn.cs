// Plain stand-in for SmugMug's sign-in (the OAuth 1.0 authorisation in the browser), a sign-in service that is
// not rebuilt here. It hands out request tokens, "authorises" one for a SmugMug account named in the query
// (?name=..., else "mambo") without asking for a password, then sends the browser to the callback address of the
// consumer key, and trades the request token for an access token of the API replacement.
static class SmugMugSignIn
{
    const string CallbackAddress = "https://www.photobackup.example/?Access=Full&Permissions=Modify&oauth_token=";

    static ServerState State => ServerState.Current;

    static string NewToken() => Guid.NewGuid().ToString("N");

    public static void Map(WebApplication app)
    {
        app.MapGet("/services/oauth/getRequestToken.mg", () =>
        {
            string token = NewToken();
            lock (State) { State.RequestTokens[token] = null; }
            return "oauth_token=" + token + "&oauth_token_secret=" + NewToken();
        });

        app.MapGet("/services/oauth/authorize.mg", (string oauth_token, string name) =>
        {
            name ??= "mambo";
            lock (State)
            {
                if (!State.RequestTokens.ContainsKey(oauth_token))
                    return Results.BadRequest("unknown request token");
                if (!State.Accounts.TryGetValue(name, out var account))
                    account = State.Accounts[name] = new SmugAccount { Id = SmugMugApi.NextId().ToString(), Name = name };
                State.RequestTokens[oauth_token] = account;
            }
            return Results.Redirect(CallbackAddress + oauth_token);
        });

        app.MapGet("/services/oauth/getAccessToken.mg", (string oauth_token) =>
        {
            string token = NewToken();
            lock (State)
            {
                if (!State.RequestTokens.Remove(oauth_token, out var account) || account == null)
                    return Results.BadRequest("request token not authorised");
                State.AccessTokens[token] = account;
            }
            return Results.Text("oauth_token=" + token + "&oauth_token_secret=" + NewToken());
        });
    }
}
