// Replaces SmugMug's API 1.3.0 for Mambo on this machine: the JSON calls that SmugFunc, SmugmugUploadHelper and
// MainWindow make, and smugmug.auth.checkAccessToken on the REST (XML) address, which MainWindow's getRequired reads.
// Each access token belongs to one SmugMug account, with its categories, sub-categories (under a category or
// under another sub-category), albums and uploaded images, kept in ServerState.
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using System.Xml.Linq;

/// <summary>
/// Answers the SmugMug JSON, REST and upload addresses from memory. Each request's oauth_token
/// picks an account from the shared server state, and under that state's lock the request reads or
/// adds categories, sub-categories, albums and images. Ids come from one counter shared by all
/// accounts.
/// </summary>
class SmugAccount
{
    public string Id, Name;
    public List<SmugNode> Categories = new(), SubCategories = new(), Albums = new();
    public List<JsonObject> Images = new();
}

// a category, sub-category or album: Parent is the category or sub-category that holds it
class SmugNode
{
    public int Id;
    public string Name;
    public SmugNode Parent;

    [JsonIgnore]
    public SmugNode Root => Parent == null ? this : Parent.Root;
    public JsonObject Ref() => new JsonObject { ["id"] = Id, ["Name"] = Name };
}

static class SmugMugApi
{
    static ServerState State => ServerState.Current;

    public static int NextId() => Interlocked.Increment(ref State.LastId);

    static JsonObject Fail(int code, string message) => new JsonObject { ["stat"] = "fail", ["code"] = code, ["message"] = message };

    static JsonObject Ok(string method, string name, JsonNode value) => new JsonObject { ["stat"] = "ok", ["method"] = method, [name] = value };

    static SmugAccount Account(HttpRequest request)
    {
        lock (State) { return State.AccessTokens.GetValueOrDefault(request.Query["oauth_token"].ToString()); }
    }

    static SmugNode Find(List<SmugNode> nodes, string id) => nodes.FirstOrDefault(n => n.Id.ToString() == id);

    static JsonArray List(IEnumerable<SmugNode> nodes, Func<SmugNode, JsonObject> item) => new JsonArray(nodes.Select(n => (JsonNode)item(n)).ToArray());

    public static void Map(WebApplication app)
    {
        app.MapGet("/services/api/json/1.3.0/", (HttpRequest request) =>
        {
            string method = request.Query["method"];
            var q = request.Query;
            var account = Account(request);
            if (account == null)
                return Fail(98, "invalid/expired token");
            lock (State)
            {
                switch (method)
                {
                    case "smugmug.auth.checkAccessToken":
                        return Ok(method, "Auth", new JsonObject { ["Token"] = new JsonObject { ["id"] = q["oauth_token"].ToString() }, ["User"] = new JsonObject { ["id"] = account.Id, ["Name"] = account.Name, ["NickName"] = account.Name } });
                    case "smugmug.categories.get":
                        return Ok(method, "Categories", List(account.Categories, c => c.Ref()));
                    case "smugmug.categories.create":
                        var category = new SmugNode { Id = NextId(), Name = q["Name"] };
                        account.Categories.Add(category);
                        return Ok(method, "Category", new JsonObject { ["id"] = category.Id });
                    case "smugmug.subcategories.get":
                        var under = Find(account.Categories, q["CategoryID"]);
                        if (under == null)
                            return Fail(5, "invalid category");
                        return Ok(method, "SubCategories", List(account.SubCategories.Where(s => s.Root == under), s => s.Ref()));
                    case "smugmug.subcategories.getAll":
                        return Ok(method, "SubCategories", List(account.SubCategories, s => new JsonObject { ["id"] = s.Id, ["Name"] = s.Name, ["Category"] = s.Root.Ref() }));
                    case "smugmug.subcategories.create":
                        var parent = Find(account.Categories, q["CategoryID"]) ?? Find(account.SubCategories, q["CategoryID"]);
                        if (parent == null)
                            return Fail(5, "invalid category");
                        var subCategory = new SmugNode { Id = NextId(), Name = q["Name"], Parent = parent };
                        account.SubCategories.Add(subCategory);
                        return Ok(method, "SubCategory", new JsonObject { ["id"] = subCategory.Id });
                    case "smugmug.albums.get":
                        return Ok(method, "Albums", List(account.Albums, AlbumJson));
                    case "smugmug.albums.create":
                        // an album under no category when neither id is given
                        var holder = Find(account.SubCategories, q["SubCategoryID"]) ?? Find(account.Categories, q["CategoryID"]);
                        if (holder == null && q["SubCategoryID"] + q["CategoryID"] != "" || string.IsNullOrEmpty(q["Title"]))
                            return Fail(5, "invalid category or title");
                        var album = new SmugNode { Id = NextId(), Name = q["Title"], Parent = holder };
                        account.Albums.Add(album);
                        return Ok(method, "Album", new JsonObject { ["id"] = album.Id, ["Key"] = "k" + album.Id });
                    default:
                        return Fail(17, "invalid method");
                }
            }
        });

        // the account of a token, in XML: <rsp stat="ok"> with <Auth><User id="…" Name="…"/></Auth>, else stat="fail"
        app.MapGet("/services/api/rest/1.3.0/", (HttpRequest request) =>
        {
            var account = Account(request);
            XElement rsp;
            if (account == null)
                rsp = new XElement("rsp", new XAttribute("stat", "fail"), new XElement("err", new XAttribute("code", 98), new XAttribute("msg", "invalid/expired token")));
            else if (request.Query["method"] != "smugmug.auth.checkAccessToken")
                rsp = new XElement("rsp", new XAttribute("stat", "fail"), new XElement("err", new XAttribute("code", 17), new XAttribute("msg", "invalid method")));
            else
                rsp = new XElement("rsp", new XAttribute("stat", "ok"), new XElement("method", "smugmug.auth.checkAccessToken"), new XElement("Auth",
                    new XElement("Token", new XAttribute("id", request.Query["oauth_token"].ToString())),
                    new XElement("User", new XAttribute("id", account.Id), new XAttribute("Name", account.Name), new XAttribute("NickName", account.Name))));
            return Results.Text(rsp.ToString(), "text/xml");
        });

        // the upload of one file into an album: the body is the file, the album and name are in headers
        app.MapPost("/upload/", async (HttpRequest request) =>
        {
            var account = Account(request);
            if (account == null)
                return Fail(98, "invalid/expired token");
            using var file = new MemoryStream();
            await request.Body.CopyToAsync(file);
            lock (State)
            {
                var album = Find(account.Albums, request.Headers["X-Smug-AlbumID"]);
                if (album == null)
                    return Fail(4, "invalid album");
                if (file.Length == 0)
                    return Fail(5, "empty file");
                var image = new JsonObject { ["id"] = NextId(), ["Album"] = album.Id, ["FileName"] = Uri.UnescapeDataString(request.Headers["X-Smug-FileName"].ToString()), ["Size"] = file.Length };
                account.Images.Add(image);
                Console.WriteLine($"smugmug: {account.Name} uploaded {image["FileName"]} ({file.Length} bytes) into album {album.Name}");
                return Ok("smugmug.images.upload", "Image", new JsonObject { ["id"] = image["id"].GetValue<int>(), ["Key"] = "i" + image["id"] });
            }
        });
    }

    // an album with the root category that holds it and, when a sub-category holds it, that sub-category
    static JsonObject AlbumJson(SmugNode album)
    {
        var json = new JsonObject { ["id"] = album.Id, ["Key"] = "k" + album.Id, ["Title"] = album.Name };
        if (album.Parent != null)
            json["Category"] = album.Parent.Root.Ref();
        if (album.Parent != null && album.Parent.Parent != null)
            json["SubCategory"] = album.Parent.Ref();
        return json;
    }
}
