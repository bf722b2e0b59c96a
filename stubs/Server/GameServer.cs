// Stands in for the game's server: answers /save/, /introduce/, /getsave/ and /rate/ from profiles kept in memory.
// Run: dotnet run --project stubs/Server [port]   (port: argument, else env GAME_SERVER_PORT, else 8642)
// In tests (reference stubs/Server/Server.csproj): string url= GameServer.Start(0);  (0 = a free port)
//   PlayerPrefs.SetString("ServerUrl", url);  seed with GameServer.NewProfile(name) / GameServer.Profiles;  GameServer.Stop();
// Answer: {"error": code or null, "data": {...}, "time": unix seconds}; form fields in, as WWWForm posts them.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

public static class GameServer
{
    public static Dictionary<int, ServerProfile> Profiles= new Dictionary<int, ServerProfile>();

    private static HttpListener _listener;
    private static int _nextId= 1;

    public static void Main(string[] args)
    {
        string port= args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        Console.WriteLine("Game server stand-in at " + Start(string.IsNullOrEmpty(port) ? 8642 : int.Parse(port)));
        Thread.Sleep(Timeout.Infinite);
    }

    // Listens on 127.0.0.1/localhost at port (0 picks a free one); returns the base address.
    public static string Start(int port)
    {
        Stop();
        if (port == 0)
        {
            TcpListener t= new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            port= ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
        }
        _listener= new HttpListener();
        _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        _listener.Prefixes.Add("http://localhost:" + port + "/");
        _listener.Start();
        HttpListener l= _listener;
        Thread th= new Thread(() => Serve(l));
        th.IsBackground= true;
        th.Start();
        return "http://localhost:" + port + "/";
    }

    // Stops listening and forgets all profiles.
    public static void Stop()
    {
        if (_listener != null) _listener.Close();
        _listener= null;
        lock (Profiles)
        {
            Profiles.Clear();
            _nextId= 1;
        }
    }

    public static ServerProfile NewProfile(string name)
    {
        lock (Profiles)
        {
            ServerProfile p= new ServerProfile();
            p.Id= _nextId++;
            p.Name= string.IsNullOrEmpty(name) ? "Driver" + p.Id : name;
            p.UniqueId= Guid.NewGuid().ToString("N");
            p.SaveKey= Guid.NewGuid().ToString("N");
            Profiles[p.Id]= p;
            return p;
        }
    }

    // Answers one request after another on its own thread until Stop.
    private static void Serve(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext c;
            try { c= listener.GetContext(); }
            catch (Exception) { return; }
            string body= new StreamReader(c.Request.InputStream).ReadToEnd();
            Dictionary<string, object> res;
            lock (Profiles) res= Answer(c.Request.Url.AbsolutePath, HttpUtility.ParseQueryString(body));
            if (res == null)
            {
                c.Response.StatusCode= 404;
            }
            else
            {
                res["time"]= DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                byte[] b= Encoding.UTF8.GetBytes(JsonSerializer.Serialize(res));
                c.Response.ContentType= "application/json";
                c.Response.OutputStream.Write(b, 0, b.Length);
            }
            c.Response.Close();
        }
    }

    private static Dictionary<string, object> Answer(string path, NameValueCollection a)
    {
        ServerProfile p= null;
        int id;
        if (int.TryParse(a["id"], out id)) Profiles.TryGetValue(id, out p);

        switch (path)
        {
        case "/save/":
            // With an id the caller must hold its unique id; without, its unique id finds it, else a new profile.
            if (a["id"] != null)
            {
                if (p == null) return Reply("errNoProfile", null);
                if (p.UniqueId != a["uniqueid"]) return Reply("errNoAccess", new Dictionary<string, object> { { "id", -1 } });
            }
            else
            {
                foreach (ServerProfile o in Profiles.Values) if (a["uniqueid"] != null && o.UniqueId == a["uniqueid"]) p= o;
                if (p == null) p= NewProfile(null);
            }
            string name= a["name"];
            if (!string.IsNullOrEmpty(name) && name != p.Name)
            {
                foreach (ServerProfile o in Profiles.Values) if (o.Name == name) return Reply("errNameNotAvailable", Identity(p));
                p.Name= name;
            }
            return Reply(null, Identity(p));
        case "/introduce/":
            if (p == null) return Reply("errNoProfile", null);
            if (p.UniqueId != a["uniqueid"]) return Reply("errNoAccess", null);
            p.Token= Guid.NewGuid().ToString("N");
            Dictionary<string, object> d= new Dictionary<string, object> {
                { "funds", p.Funds }, { "jobs", p.Jobs }, { "fuelprice", p.FuelPrice }, { "advalue", p.AdValue },
                { "token", p.Token }, { "statserial", p.StatSerial }, { "secure", p.Secure }, { "savekey", p.SaveKey },
                { "items", p.Items }, { "vehicles", p.Vehicles }, { "iap", p.Iap } };
            if (p.Info != null) d["info"]= p.Info;
            return Reply(null, d);
        case "/getsave/":
            if (p == null) return Reply("errNoProfile", null);
            return Reply(null, new Dictionary<string, object> { { "savekey", p.SaveKey }, { "save", p.Save } });
        case "/rate/":
            // Rating once pays the ad value.
            if (p == null) return Reply("errNoProfile", null);
            if (p.Token == null || p.Token != a["token"]) return Reply("errNoAccess", null);
            if (p.Rated) return Reply("errRated", null);
            p.Rated= true;
            p.Funds+= p.AdValue;
            return Reply(null, new Dictionary<string, object> { { "funds", p.Funds } });
        }
        return null;
    }

    private static Dictionary<string, object> Identity(ServerProfile p)
    {
        return new Dictionary<string, object> { { "id", p.Id }, { "name", p.Name }, { "uniqueid", p.UniqueId }, { "savekey", p.SaveKey } };
    }

    private static Dictionary<string, object> Reply(string error, Dictionary<string, object> data)
    {
        return new Dictionary<string, object> { { "error", error }, { "data", data ?? new Dictionary<string, object>() } };
    }
}
