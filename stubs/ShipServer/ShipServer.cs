// A stand-in for the game's ship server, the page addShip posts to: a small program listening on
// http://127.0.0.1:PORT/ that takes the `username` and `ship` fields of a POST, keeps them in memory
// and answers with what it stored. Start: dotnet run --project stubs/ShipServer -- PORT
// and set addShip.addShipURL to "http://127.0.0.1:PORT/".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public static class ShipServer
{
    public static readonly List<string> ships = new List<string>();

    public static HttpListener Start(int port)
    {
        HttpListener server = new HttpListener();
        server.Prefixes.Add("http://127.0.0.1:" + port + "/");
        server.Start();
        new Thread(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext request = server.GetContext();
                    try { Answer(request); } catch (Exception) { request.Response.Abort(); }
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return server;
    }

    static void Answer(HttpListenerContext request)
    {
        var form = HttpUtility.ParseQueryString(new StreamReader(request.Request.InputStream).ReadToEnd());
        string ship = form["username"] + ": " + form["ship"];
        lock (ships) ships.Add(ship);
        byte[] answer = Encoding.UTF8.GetBytes("Stored " + ship);
        request.Response.OutputStream.Write(answer, 0, answer.Length);
        request.Response.Close();
    }

    static void Main(string[] args)
    {
        Start(int.Parse(args[0]));
        Console.WriteLine("Ship server on http://127.0.0.1:" + args[0] + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}
