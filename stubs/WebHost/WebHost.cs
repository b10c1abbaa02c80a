// Stand-in for the two web hosts the game calls, which cannot be reached here:
// files.gamehost.example (game.txt: the ad unit ids as JSON; blackhole.png: the ad picture, a
// blank placeholder) and api.timezonedb.com (for the request's zone=, that zone's local wall-clock
// time as Unix seconds in "timestamp", from the system's time-zone data; an unknown zone gets
// "status":"FAILED" and a message). One small HTTP server on 127.0.0.1 that the engine's WWW
// reaches as its proxy (the http_proxy setting), so the game's URLs stay as they are.
// Settings: --port N (default 8787); --date yyyy-MM-dd or WEBHOST_DATE: the date the time service
// answers with (the time of day stays the zone's), so that several days can be tried.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public sealed class WebHost : IDisposable
{
    readonly TcpListener listener;
    /// <summary>The date the time service answers with; null: today.</summary>
    public DateTime? Date;
    /// <summary>The instant (UTC) the time service answers for; null: the clock.</summary>
    public DateTime? Now;
    public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

    public WebHost(int port)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Task.Run(Accept);
    }

    public void Dispose() { listener.Stop(); }

    public static int Main(string[] args)
    {
        int port = 8787;
        string date = Environment.GetEnvironmentVariable("WEBHOST_DATE");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--date") date = args[i + 1];
        }
        using (var host = new WebHost(port))
        {
            if (!string.IsNullOrEmpty(date)) host.Date = DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
            Console.WriteLine("web hosts on 127.0.0.1:" + host.Port + (host.Date.HasValue ? ", date " + date : ""));
            Task.Delay(-1).Wait();
        }
        return 0;
    }

    async Task Accept()
    {
        while (true)
        {
            TcpClient client;
            try { client = await listener.AcceptTcpClientAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Serve(client));
        }
    }

    void Serve(TcpClient client)
    {
        using (client)
        using (NetworkStream stream = client.GetStream())
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            string requestLine = reader.ReadLine();
            string host = null, line;
            while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                if (line.StartsWith("Host:", StringComparison.OrdinalIgnoreCase)) host = line.Substring(5).Trim();
            string[] parts = (requestLine ?? "").Split(' ');
            if (parts.Length < 2) return;
            // A proxy gets the absolute URL; a plain request the path and a Host header.
            Uri url = parts[1].StartsWith("http://") ? new Uri(parts[1]) : new Uri("http://" + host + parts[1]);
            byte[] body;
            string type;
            int status = 200;
            if (url.Host == "files.gamehost.example" && url.AbsolutePath == "/game.txt")
            {
                type = "text/plain";
                body = Encoding.UTF8.GetBytes("{\"androidbanner\":\"stand-in-banner\",\"androidinertial\":\"stand-in-interstitial\",\"androidrewarded\":\"stand-in-rewarded\"}");
            }
            else if (url.Host == "files.gamehost.example" && url.AbsolutePath == "/blackhole.png")
            {
                type = "image/png";
                body = BlankPng(481, 854);
            }
            else if (url.Host == "api.timezonedb.com")
            {
                type = "application/json";
                string zone = System.Web.HttpUtility.ParseQueryString(url.Query)["zone"] ?? "";
                if (TimeZoneInfo.TryFindSystemTimeZoneById(zone, out TimeZoneInfo info))
                {
                    DateTime now = TimeZoneInfo.ConvertTimeFromUtc(Now ?? DateTime.UtcNow, info);
                    if (Date.HasValue) now = Date.Value.Date + now.TimeOfDay;
                    long timestamp = (long)(DateTime.SpecifyKind(now, DateTimeKind.Utc) - DateTime.UnixEpoch).TotalSeconds;
                    body = Encoding.UTF8.GetBytes("{\"status\":\"OK\",\"zoneName\":\"" + zone + "\",\"timestamp\":" + timestamp + "}");
                }
                else body = Encoding.UTF8.GetBytes("{\"status\":\"FAILED\",\"message\":\"Record not found.\"}");
            }
            else
            {
                status = 404;
                type = "text/plain";
                body = Encoding.UTF8.GetBytes("not found");
            }
            string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Not Found") + "\r\nContent-Type: " + type
                + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            stream.Write(body);
        }
    }

    /// <summary>A black RGB picture in the PNG format.</summary>
    static byte[] BlankPng(int width, int height)
    {
        var raw = new MemoryStream();
        using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            for (int y = 0; y < height; y++) z.Write(new byte[1 + width * 3]);
        var png = new MemoryStream();
        png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
        var header = new MemoryStream();
        header.Write(BigEndian(width));
        header.Write(BigEndian(height));
        header.Write(new byte[] { 8, 2, 0, 0, 0 });
        Chunk(png, "IHDR", header.ToArray());
        Chunk(png, "IDAT", raw.ToArray());
        Chunk(png, "IEND", new byte[0]);
        return png.ToArray();
    }

    static byte[] BigEndian(int value) { return new[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value }; }

    static void Chunk(Stream png, string kind, byte[] data)
    {
        byte[] typeAndData = Encoding.ASCII.GetBytes(kind);
        Array.Resize(ref typeAndData, 4 + data.Length);
        data.CopyTo(typeAndData, 4);
        png.Write(BigEndian(data.Length));
        png.Write(typeAndData);
        uint crc = 0xFFFFFFFF;
        foreach (byte b in typeAndData)
        {
            crc ^= b;
            for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
        }
        png.Write(BigEndian((int)~crc));
    }
}
