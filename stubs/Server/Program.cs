// Stand-in for the app's web servers: version file, account server and movie service, on 127.0.0.1.
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

if (args.Length < 1 || !int.TryParse(args[0], out int port))
{
    Console.Error.WriteLine("usage: Server PORT [DATADIR]");
    return 2;
}
string defaultDir = Path.Combine(AppContext.BaseDirectory, "data");
string dataDir = args.Length > 1 ? Path.GetFullPath(args[1]) : defaultDir;
var accounts = new Dictionary<string, string>();   // name -> password, kept in memory only
var jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

// A file of DATADIR, or of the shipped data/ when DATADIR lacks it.
string DataFile(string name)
{
    string p = Path.Combine(dataDir, name);
    return File.Exists(p) ? p : Path.Combine(defaultDir, name);
}

// The query's pairs in order (a key may repeat), URL-decoded with + as space.
List<KeyValuePair<string, string>> ParseQuery(string rawUrl)
{
    var list = new List<KeyValuePair<string, string>>();
    int q = rawUrl.IndexOf('?');
    if (q < 0) return list;
    foreach (string part in rawUrl.Substring(q + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
    {
        int eq = part.IndexOf('=');
        string k = eq < 0 ? part : part.Substring(0, eq), v = eq < 0 ? "" : part.Substring(eq + 1);
        list.Add(new(WebUtility.UrlDecode(k), WebUtility.UrlDecode(v)));
    }
    return list;
}

// The action and name come in the query; the password only in a POST's form body.
string Account(List<KeyValuePair<string, string>> query, List<KeyValuePair<string, string>> form)
{
    var a = query.Where(kv => kv.Key == "a").Select(kv => kv.Value).ToList();
    string action = a.ElementAtOrDefault(0), name = a.ElementAtOrDefault(1);
    string pass = form.FirstOrDefault(kv => kv.Key == "p").Value;
    if (string.IsNullOrEmpty(name)) return "no account name";
    lock (accounts)
    {
        switch (action)
        {
            case "r":
                if (accounts.ContainsKey(name)) return "user exists";
                if (pass == null) return "no password";
                accounts[name] = pass;
                return "OK";
            case "li":
                if (!accounts.TryGetValue(name, out string known)) return "no such user";
                return known == (pass ?? "") ? "OK" : "wrong password";
            case "h":
                return accounts.ContainsKey(name) ? "OK" : "no such user";
            default:
                return "unknown action";
        }
    }
}

JsonObject Movies(List<KeyValuePair<string, string>> query)
{
    string Get(string key) => query.FirstOrDefault(kv => kv.Key == key).Value;
    string action = Get("a"), keyword = Get("k");
    if (string.IsNullOrEmpty(keyword)) return new JsonObject { ["result"] = "no keyword" };
    var catalogue = JsonNode.Parse(File.ReadAllText(DataFile("catalogue.json")));
    IEnumerable<JsonNode> Matching(string list) =>
        catalogue[list].AsArray().Where(n => ((string)n["title"]).Contains(keyword, StringComparison.Ordinal));
    switch (action)
    {
        case "tp":
            return new JsonObject
            {
                ["result"] = "OK",
                ["albums"] = new JsonArray(Matching("albums").Select(n => n.DeepClone()).ToArray()),
            };
        case "v":
            const int perPage = 10;
            if (!int.TryParse(Get("page"), out int page) || page < 1) page = 1;
            return new JsonObject
            {
                ["result"] = "OK",
                ["videos"] = new JsonArray(Matching("videos").Skip((page - 1) * perPage).Take(perPage)
                    .Select(n => n.DeepClone()).ToArray()),
            };
        default:
            return new JsonObject { ["result"] = "unknown action" };
    }
}

void Send(HttpListenerResponse res, int status, string type, string body)
{
    byte[] bytes = Encoding.UTF8.GetBytes(body);
    res.StatusCode = status;
    res.ContentType = type + "; charset=utf-8";
    res.ContentLength64 = bytes.Length;
    res.OutputStream.Write(bytes, 0, bytes.Length);
    res.Close();
}

void Handle(HttpListenerContext ctx)
{
    try
    {
        var req = ctx.Request;
        string path = req.Url.AbsolutePath;
        var query = ParseQuery(req.RawUrl ?? "");
        bool post = req.HttpMethod == "POST" && path == "/usraccount.php";
        var form = post ? ParseQuery("?" + new StreamReader(req.InputStream).ReadToEnd()) : new();
        if (req.HttpMethod != "GET" && !post)
            Send(ctx.Response, 404, "text/plain", "not found");
        else if (path == "/version.info")
            Send(ctx.Response, 200, "text/plain", File.ReadAllText(DataFile("version.info")));
        else if (path == "/usraccount.php")
            Send(ctx.Response, 200, "application/json",
                JsonSerializer.Serialize(new JsonObject { ["result"] = Account(query, form) }, jsonOptions));
        else if (path == "/movie_service.php")
            Send(ctx.Response, 200, "application/json", JsonSerializer.Serialize(Movies(query), jsonOptions));
        else
            Send(ctx.Response, 404, "text/plain", "not found");
    }
    catch (Exception e)
    {
        Console.Error.WriteLine("error: " + e.Message);
        try { Send(ctx.Response, 500, "text/plain", "server error"); } catch { }
    }
}

var listener = new HttpListener();
listener.Prefixes.Add($"http://127.0.0.1:{port}/");
listener.Start();
Console.WriteLine($"listening on http://127.0.0.1:{port}");
while (true)
{
    var ctx = listener.GetContext();
    _ = Task.Run(() => Handle(ctx));
}
