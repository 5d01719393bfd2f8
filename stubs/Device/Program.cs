// The stand-in phone's console: launches an activity of the head, then reads commands (tap, type, pick, drag, refresh, menu, back, wait, quit) and prints the screen after each.
using System;
using System.Linq;
using System.Threading;
using Android.App;
using StandIn;

var name = args.Length > 0 ? args[0] : "MainActivity";
var activities = typeof(DordaNor.Droid.MainActivity).Assembly.GetTypes().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract).ToList();
var type = activities.FirstOrDefault(t => t.Name == name);
if (type == null)
{
    Console.Error.WriteLine($"No activity '{name}'. Activities: {string.Join(", ", activities.Select(t => t.Name))}");
    return 2;
}

try
{
    Phone.Launch(type);
    Console.Write(Screen.Render());
    string line;
    while (!Phone.Activity.IsFinishing && (line = Console.ReadLine()) != null)
    {
        var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            continue;
        Console.WriteLine($"> {line.Trim()}");
        try
        {
            switch (words[0])
            {
                case "tap": Screen.Tap(line.Trim().Substring(4).Trim()); break;
                case "type": Screen.Type(words[1], words.Length > 2 ? words[2] : ""); break;
                case "pick": Screen.Pick(words[1], int.Parse(words[2])); break;
                case "refresh": Screen.Refresh(words[1]); break;
                case "menu": Screen.Menu(); break;
                case "drag":
                    var dragged = line.Trim().Substring(5);
                    Screen.Drag(dragged.Remove(dragged.LastIndexOf(' ')).Trim(), double.Parse(dragged.Substring(dragged.LastIndexOf(' ') + 1), System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "back": Screen.Back(); break;
                case "wait": Thread.Sleep(int.Parse(words[1])); Phone.RunUntilIdle(); break;
                case "quit": return 0;
                default: Console.WriteLine("commands: tap <text or name>, type <name> <text>, pick <name> <index>, drag <text or name> <dy>, refresh <name>, menu, back, wait <ms>, quit"); continue;
            }
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
        }
        Console.Write(Screen.Render());
    }
    if (Phone.Activity.IsFinishing)
        Console.WriteLine("(the app has closed)");
    return 0;
}
catch (InvalidOperationException e) when (e.Message.StartsWith("The app stopped"))
{
    Console.Write(Screen.Render());
    Console.WriteLine(e.Message);
    Console.Error.WriteLine(e.InnerException);
    return 1;
}
