// Stand-in for the maker's update server (http://www.studio.example:8099/index.aspx), which cannot be
// had here. It listens on 127.0.0.1:8099, where the game's request arrives through the http_proxy
// setting with the full URL in its request line, and answers the update check itself: "1" when the
// newest version it was started with is above the request's Versin, else "0".
// Start: dotnet run --project stubs/UpdateServer -- NEWEST_VERSION
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

namespace UpdateServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            Version newest = Version.Parse(args.Length > 0 ? args[0] : "1.1");
            TcpListener listener = new TcpListener(IPAddress.Loopback, 8099);
            listener.Start();
            Console.WriteLine("Update server stand-in on 127.0.0.1:8099, newest version " + newest);
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    string requestLine = reader.ReadLine() ?? string.Empty;
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                        // The headers are not needed.
                    }
                    string[] parts = requestLine.Split(' ');
                    Uri url = new Uri(new Uri("http://localhost/"), parts.Length > 1 ? parts[1] : "/");
                    Version asked;
                    string reply = Version.TryParse(HttpUtility.ParseQueryString(url.Query)["Versin"], out asked)
                        && newest > asked ? "1" : "0";
                    byte[] body = Encoding.ASCII.GetBytes(reply);
                    byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: "
                        + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                    Console.WriteLine(requestLine + " -> " + reply);
                }
            }
        }
    }
}
