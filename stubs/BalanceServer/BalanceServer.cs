// Stand-in for the blockchain API that BtcBalance asks for an address's balance: a small loopback
// HTTP server. GET .../addrs/{address} answers JSON with the address's total_received, summed from
// the ledger file beside this one (ledger.txt); an unknown address gets 404.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class BalanceServer
{
    private static readonly string LedgerFile = Path.Combine(AppContext.BaseDirectory, "BalanceServer", "ledger.txt");
    private static HttpListener listener;

    /// <summary>
    /// Starts the server once, on a free port of 127.0.0.1, and returns its address.
    /// </summary>
    public static string Start()
    {
        if (listener == null)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }
        return listener.Prefixes.First();
    }

    private static void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context = listener.GetContext();
            string[] path = context.Request.Url.AbsolutePath.Trim('/').Split('/');
            long? received = path.Length >= 2 && path[path.Length - 2] == "addrs" ? TotalReceived(path[path.Length - 1]) : null;
            byte[] body = Encoding.UTF8.GetBytes(received.HasValue
                ? "{\"address\":\"" + path[path.Length - 1] + "\",\"total_received\":" + received.Value + "}"
                : "{\"error\":\"address not found\"}");
            context.Response.StatusCode = received.HasValue ? 200 : 404;
            context.Response.ContentType = "application/json";
            context.Response.KeepAlive = false;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }

    private static long? TotalReceived(string address)
    {
        var payments = File.ReadAllLines(LedgerFile)
            .Where(line => !line.StartsWith("#"))
            .Select(line => line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            .Where(fields => fields.Length == 2 && fields[0] == address)
            .ToList();
        return payments.Count == 0 ? null : payments.Sum(fields => long.Parse(fields[1]));
    }
}
