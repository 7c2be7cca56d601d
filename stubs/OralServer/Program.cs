// Stand-in for the clinic's HTTP backend (which cannot be had here): serves the actions that the
// program and the so library call, over an SQLite database it creates at start.
// Usage: mono OralServer.exe [port] [database file]
using System;
using System.Threading;

namespace OralServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8020;
            string dbFile = args.Length > 1 ? args[1] : "oralserver.db";
            Server server = new Server(port, dbFile);
            server.Start();
            Console.WriteLine("OralServer listening on " + server.Address + " with database " + dbFile);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
