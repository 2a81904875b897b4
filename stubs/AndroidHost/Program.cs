// Stands in for the Android host: does what Android does to start BraraTor.Droid, as its manifest says (the
// application's OnCreate, then the launcher activity, SplashActivity, which starts MainActivity), and lets a
// person use the shown page from the terminal. The app's own Console output goes to logcat, as on Android.
//   tap <id>  type <id> <text>  choose <n>  pull <id>  open <notification>  back  quit
// <id> is an AutomationId, a toolbar item or a text shown; "list#n" (or "#n") is row n of a list, "list#n/<id>" a view
// in it, "list#" (or "#") the list.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Runtime;
using Android.StandIn;
using BraraTor.Droid;

static class Program
{
    const string Usage = "tap <id> | type <id> <text> | choose <n> | pull <id> | open <notification> | back | quit";

    static TextWriter terminal;

    static void Main()
    {
        terminal = Console.Out;
        Console.SetOut(new Logcat());
        terminal.WriteLine("BraraTor on the Android host stand-in (files in " + Host.Home + "); " + Usage);
        Host.Closed += (sender, e) => Environment.Exit(0);
        Host.Start(Host.Invoke(() => new MainApplication(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)).Result);
        new Thread(Watch) { IsBackground = true }.Start();
        string line;
        while ((line = Console.ReadLine()?.Trim()) != null && line != "quit")
        {
            var words = line.Split(' ', 2);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            try
            {
                Run(words[0], rest).GetAwaiter().GetResult();
            }
            catch (Exception ex)
            {
                terminal.WriteLine("! " + ex.Message);
            }
        }
    }

    static Task Run(string command, string rest)
    {
        switch (command)
        {
            case "tap": return Screen.Tap(rest);
            case "type": return Screen.Type(rest.Split(' ')[0], rest.Substring(rest.Split(' ')[0].Length).Trim());
            case "choose": return Screen.Choose(int.Parse(rest));
            case "pull": return Screen.Pull(rest);
            case "open": return Screen.Open(int.Parse(rest));
            case "back": return Screen.Back();
            case "": return Task.CompletedTask;
        }
        throw new ArgumentException(Usage);
    }

    /// <summary>Prints the screen when it has changed and stays so for a moment, and each new toast.</summary>
    static void Watch()
    {
        string printed = null, seen = null;
        int toasts = 0;
        while (true)
        {
            Thread.Sleep(250);
            var toasted = Host.Toasts;
            foreach (var toast in toasted.Skip(toasts))
                terminal.WriteLine("-- toast: " + toast);
            toasts = toasted.Count;
            var screen = Screen.Render().Result;
            if (screen == seen && screen != printed)
                terminal.WriteLine(printed = screen);
            seen = screen;
        }
    }

    /// <summary>Console output, line by line, into logcat under Xamarin.Android's tag.</summary>
    sealed class Logcat : TextWriter
    {
        readonly StringBuilder line = new StringBuilder();

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            if (value == '\n')
            {
                Android.Util.Log.Info("mono-stdout", line.ToString().TrimEnd('\r'));
                line.Clear();
            }
            else
                line.Append(value);
        }
    }
}
