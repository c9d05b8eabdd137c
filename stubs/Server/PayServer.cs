// Stand-in for the game's server (not the real one): pay record over HTTP, WeChat orders over TCP, on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public static class PayServer
{
    public const string HttpPrefix = "http://127.0.0.1:8001/";
    public const int TcpPort = 7577;

    private class Client
    {
        public TcpClient Tcp;
        public NetworkStream Stream;

        public void Send(string msg)
        {
            byte[] data = Encoding.UTF8.GetBytes(msg);
            lock (this)
            {
                Stream.Write(data, 0, data.Length);
            }
        }
    }

    private class Order
    {
        public string Goods;
        public string Count;
        public Client Client;
        public bool Paid;
        public bool Delivered;
    }

    private static readonly object sync = new object();
    private static readonly HashSet<string> paidDevices = new HashSet<string>();
    private static readonly Dictionary<string, Order> orders = new Dictionary<string, Order>();
    private static readonly List<Client> clients = new List<Client>();
    private static HttpListener http;
    private static TcpListener tcp;

    public static void Main()
    {
        Start();
        Console.WriteLine("HTTP " + HttpPrefix);
        Console.WriteLine("TCP  127.0.0.1:" + TcpPort);
        Thread.Sleep(Timeout.Infinite);
    }

    public static void Start()
    {
        lock (sync)
        {
            if (http != null)
            {
                return;
            }
            http = new HttpListener();
            http.Prefixes.Add(HttpPrefix);
            http.Start();
            tcp = new TcpListener(IPAddress.Loopback, TcpPort);
            tcp.Start();
            HttpListener h = http;
            TcpListener t = tcp;
            new Thread(() => HttpLoop(h)) { IsBackground = true }.Start();
            new Thread(() => AcceptLoop(t)) { IsBackground = true }.Start();
        }
    }

    // Frees both ports and forgets all devices, orders and clients.
    public static void Stop()
    {
        lock (sync)
        {
            if (http == null)
            {
                return;
            }
            http.Close();
            tcp.Stop();
            http = null;
            tcp = null;
            foreach (Client c in clients)
            {
                c.Tcp.Close();
            }
            clients.Clear();
            orders.Clear();
            paidDevices.Clear();
        }
    }

    // Test only: the pay record of this device says paid.
    internal static void MarkDevicePaid(string deviceId)
    {
        lock (sync)
        {
            paidDevices.Add(deviceId);
        }
    }

    // Test only: this order is paid, so its props are sent to the client that made it.
    internal static void MarkOrderPaid(string orderId)
    {
        Order order;
        lock (sync)
        {
            if (!orders.TryGetValue(orderId, out order) || order.Paid)
            {
                return;
            }
            order.Paid = true;
        }
        order.Client.Send("sendProps," + order.Goods + "," + order.Count + "," + orderId);
    }

    // Test only: the client confirmed it got the props of this paid order.
    internal static bool IsOrderDelivered(string orderId)
    {
        lock (sync)
        {
            Order order;
            return orders.TryGetValue(orderId, out order) && order.Delivered;
        }
    }

    private static void HttpLoop(HttpListener listener)
    {
        while (true)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            try
            {
                const string prefix = "/pay/get_mac_info/";
                string path = ctx.Request.Url.AbsolutePath;
                string deviceId = path.StartsWith(prefix) ? Uri.UnescapeDataString(path.Substring(prefix.Length)) : "";
                bool paid;
                lock (sync)
                {
                    paid = paidDevices.Contains(deviceId);
                }
                byte[] body = Encoding.UTF8.GetBytes("{\"p1\": \"" + (paid ? "True" : "False") + "\"}");
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception)
            {
                ctx.Response.Abort();
            }
        }
    }

    private static void AcceptLoop(TcpListener listener)
    {
        while (true)
        {
            Client client;
            try
            {
                TcpClient t = listener.AcceptTcpClient();
                client = new Client { Tcp = t, Stream = t.GetStream() };
            }
            catch (Exception)
            {
                return;
            }
            lock (sync)
            {
                clients.Add(client);
            }
            new Thread(() => ClientLoop(client)) { IsBackground = true }.Start();
        }
    }

    // The client sends one message per write, without delimiters.
    private static void ClientLoop(Client client)
    {
        byte[] buffer = new byte[1024];
        try
        {
            while (true)
            {
                int n = client.Stream.Read(buffer, 0, buffer.Length);
                if (n <= 0)
                {
                    break;
                }
                Handle(client, Encoding.UTF8.GetString(buffer, 0, n));
            }
        }
        catch (Exception)
        {
        }
        lock (sync)
        {
            clients.Remove(client);
        }
        client.Tcp.Close();
    }

    private static void Handle(Client client, string msg)
    {
        string[] f = msg.Split(',');
        if (f.Length == 3 && f[0] == "WeChatPay")
        {
            string orderId = Guid.NewGuid().ToString("N");
            lock (sync)
            {
                orders[orderId] = new Order { Goods = f[1], Count = f[2], Client = client };
            }
            string[] fields = { "wx_standin", "mch_standin", orderId, Guid.NewGuid().ToString("N"),
                DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(), "Sign=WXPay" };
            client.Send("WeChatPay," + string.Join(",", fields) + "," + Md5Hex(string.Join(",", fields)));
        }
        else if (f.Length == 3 && f[0].StartsWith("getProps"))
        {
            // "getProps" + goods + "," + count + "," + order
            string goods = f[0].Substring("getProps".Length);
            lock (sync)
            {
                Order order;
                if (orders.TryGetValue(f[2], out order) && order.Paid && order.Goods == goods && order.Count == f[1])
                {
                    order.Delivered = true;
                }
            }
        }
    }

    private static string Md5Hex(string s)
    {
        using (MD5 md5 = MD5.Create())
        {
            byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(s));
            return BitConverter.ToString(hash).Replace("-", "");
        }
    }
}
