// Stand-in for the WP8 share plug-in (the phone's share sheet): it prints what would be shared.
using System;

namespace WP8Plugin
{
    public static class Class1
    {
        public static void ShareLink(string title, string link, string message)
        {
            Console.WriteLine("share: " + title + " " + link + " " + message);
        }
    }
}
