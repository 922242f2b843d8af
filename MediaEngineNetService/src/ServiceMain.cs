/*
 * Picks the host: an interactive session runs the service in the console until Escape is pressed,
 * and any other session hands it to ServiceBase.Run.
 */
using System;
using System.ServiceProcess;

namespace MediaEngine.Net.Service
{
    static class ServiceMain
    {
        static void Main()
        {
            if (Environment.UserInteractive)
            {
                var service = new RTCService();
                service.ConsoleStart();
                Console.WriteLine("Press ESC to stop...");
                ConsoleKeyInfo info;
                do
                {
                    // ReadKey(true) does not echo the key, and the loop ignores every key except
                    // Escape.
                    info = Console.ReadKey(true);
                } while (info.Key != ConsoleKey.Escape);
                service.ConsoleStop();
                service.Dispose();
            }
            else
            {
                ServiceBase.Run(new ServiceBase[]
                {
                    new RTCService()
                });
            }
        }
    }
}
