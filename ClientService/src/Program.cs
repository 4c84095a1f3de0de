using System;
using System.Threading;

namespace evberia.ClientManager.ClientService
{
    /// <summary>
    /// clientservice.exe [profile [terminalID [customerID]]]: runs the client service until Ctrl-C or
    /// until its standard input ends.
    /// </summary>
    public class Program
    {
        private static readonly TimeSpan LoopPeriod = TimeSpan.FromSeconds(5);

        public static int Main(string[] args)
        {
            string profilePath = args.Length > 0 ? args[0] : ClientService.DefaultProfilePath;
            string terminalID = args.Length > 1 ? args[1] : "";
            int customerID = args.Length > 2 ? int.Parse(args[2]) : 0;

            ManualResetEvent stop = new ManualResetEvent(false);
            Console.CancelKeyPress += delegate(object sender, ConsoleCancelEventArgs e)
            {
                e.Cancel = true;
                stop.Set();
            };
            Thread input = new Thread(delegate()
            {
                while (Console.In.ReadLine() != null)
                {
                }
                stop.Set();
            });
            input.IsBackground = true;
            input.Start();

            ClientService service = new ClientService(profilePath, terminalID, customerID);
            service.Start();
            Console.WriteLine("clientservice running; Ctrl-C or end of input stops it");
            do
            {
                service.Tick();
            }
            while (!stop.WaitOne(LoopPeriod, false));
            service.Stop();
            return 0;
        }
    }
}
