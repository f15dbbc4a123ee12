// Stand-in for Firebase Analytics: prints each event and keeps the list of logged events; sends nothing.
using System;
using System.Collections.Generic;

namespace Firebase.Analytics
{
    public static class FirebaseAnalytics
    {
        public static readonly List<string> loggedEvents = new List<string>();

        public static void LogEvent(string name)
        {
            loggedEvents.Add(name);
            Console.WriteLine("[analytics] " + name);
        }
    }
}
