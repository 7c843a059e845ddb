// Stand-in for the game's web server (the real one is not reachable from here): answers on 127.0.0.1 only.
// - csTimer's time request (path ending "time-on-server.php"): this machine's local time as "d/M/yyyy - H:m:s",
//   the layout csTimer.TripTime splits (date, a separator word, time).
// - csInfo.ReadSale's sale list (any other path): an XML document with one child per number line of sale.txt, each
//   the sale percent of one store product (0 = no sale).
// Port: first argument, else GAME_SERVER_PORT, else 8731. The game reaches it through GAME_HOSTS (see start.sh).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Program
{
    public static void Main(string[] args)
    {
        int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8731");
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("GameServer listening on 127.0.0.1:" + port);
        while (true)
        {
            try
            {
                using TcpClient client = listener.AcceptTcpClient();
                using NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                string request = reader.ReadLine() ?? "";
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                string[] parts = request.Split(' ');
                string path = parts.Length > 1 ? parts[1] : "/";
                byte[] body = Encoding.UTF8.GetBytes(path.EndsWith("time-on-server.php") ? Time() : Sale());
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
                Console.WriteLine(request);
            }
            catch (IOException) { } // the client went away
        }
    }

    static string Time()
    {
        DateTime now = DateTime.Now;
        return now.Day + "/" + now.Month + "/" + now.Year + " - " + now.Hour + ":" + now.Minute + ":" + now.Second;
    }

    static string Sale()
    {
        var xml = new StringBuilder("<SALE>");
        foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "sale.txt")))
            if (line.Trim().Length > 0 && !line.StartsWith("#")) xml.Append("<PERCENT>" + line.Trim() + "</PERCENT>");
        return xml.Append("</SALE>").ToString();
    }
}
