// Stands in for a SharePoint site: starts SharePointServer from the command line.
using System;
using System.Threading;

namespace SharePointServer
{
    public static class Program
    {
        /// <summary>
        /// SharePointServer.exe FOLDER PORT USER PASSWORD: serves FOLDER at http://127.0.0.1:PORT/
        /// until the process is ended.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: SharePointServer.exe FOLDER PORT USER PASSWORD");
                return 2;
            }
            var server = new SharePointServer(args[0], int.Parse(args[1]), args[2], args[3]);
            server.Start();
            Console.WriteLine("Serving " + args[0] + " at " + server.Url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
