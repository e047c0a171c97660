// All that the replacement holds (the backend's users, the SmugMug accounts, their tokens and the last id given),
// saved whole to one JSON file after each change and loaded when it starts, so that it keeps them across a restart.
// The file is the setting dataFile, by default mambo-server.json in the folder it runs from.
using System.Text.Json;
using System.Text.Json.Serialization;

class ServerState
{
    public Dictionary<string, BackendUser> Users = new(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, SmugAccount> Accounts = new(), RequestTokens = new(), AccessTokens = new();
    public int LastId = 1000;

    // the one state of the server, and the lock of all that reads or changes it
    public static ServerState Current = new();

    static string path, saved;
    static readonly JsonSerializerOptions options = new() { IncludeFields = true, ReferenceHandler = ReferenceHandler.Preserve };

    public static void Load(string file)
    {
        path = file;
        if (!File.Exists(path))
            return;
        saved = File.ReadAllText(path);
        Current = JsonSerializer.Deserialize<ServerState>(saved, options);
        Current.Users = new(Current.Users, StringComparer.OrdinalIgnoreCase);
    }

    public static void Save()
    {
        lock (Current)
        {
            string json = JsonSerializer.Serialize(Current, options);
            if (json == saved)
                return;
            File.WriteAllText(path + ".tmp", json);
            File.Move(path + ".tmp", path, true);
            saved = json;
        }
    }
}
