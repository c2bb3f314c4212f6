// Stand-in for the local-notification plug-in (BindLocalNotification): nothing is shown; the schedule is kept so it can be read.
using System.Collections.Generic;

public class BindLocalNotification
{
    public struct Entry
    {
        public int seconds;
        public string message;
    }

    static readonly Dictionary<int, Entry> s_scheduled = new Dictionary<int, Entry>();

    public static IDictionary<int, Entry> Scheduled { get { return s_scheduled; } }

    public string AppName { get; private set; }

    public BindLocalNotification(string appName) { AppName = appName; }

    public void registerLocalNotification(int id, int seconds, string message) { s_scheduled[id] = new Entry { seconds = seconds, message = message }; }
    public void cancelLocalNotification(int id) { s_scheduled.Remove(id); }
}
