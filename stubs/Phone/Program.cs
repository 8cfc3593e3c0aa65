// Stand-in for the phone itself: hosts the app on the Forms platform stand-in, shows its screen
// after each command and reads the user's commands (and dialog answers) from standard input.
//   dotnet run --project stubs/Phone -- http://127.0.0.1:PORT     (or env NORNETRA_SERVER_URL)
using System;
using System.Threading;

namespace Phone
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var serverUrl = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("NORNETRA_SERVER_URL");
            if (string.IsNullOrEmpty(serverUrl))
            {
                Console.Error.WriteLine("usage: Phone SERVER_URL   (or set NORNETRA_SERVER_URL)");
                return 2;
            }
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Platform.Echo = Console.IsInputRedirected;
            Platform.AnswerTimeout = null; // the user may think as long as they like
            Platform.Closed += () => { Console.Out.Flush(); Environment.Exit(0); };

            // One reader: stdin lines go into the one input queue that commands and dialogs share.
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    Platform.Input.Add(line);
                Platform.Input.CompleteAdding();
            }) { IsBackground = true, Name = "stdin" }.Start();

            Platform.Print($"[phone] server {serverUrl}; {Commands.Help}");
            Platform.Start(serverUrl);
            Platform.PrintScreen();
            while (true)
            {
                // Commands are taken only when the phone is idle, so an answer a dialog is waiting
                // for is never taken as a command.
                Platform.WaitIdle();
                string command;
                try { command = Platform.Input.Take(); }
                catch (InvalidOperationException) { break; } // input ended
                if (Platform.Echo)
                    Platform.Print("> " + command);
                if (!Platform.Execute(command))
                    break;
                Platform.PrintScreen();
            }
            Platform.Print("[phone off]");
            return 0;
        }
    }
}
