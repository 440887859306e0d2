// Stand-in for the Facebook SDK (a sign-in service): Init and PublishInstall call back, Login logs in and
// grants the asked permission, GET /me/permissions answers the granted ones, and what would be sent
// (posts, app requests, feed stories) is printed.
using System;
using System.Collections.Generic;

namespace Facebook
{
    public delegate void FacebookDelegate(FBResult result);
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isGameShown);

    public enum HttpMethod { GET, POST }

    public class FBResult
    {
        public string Text { get; private set; }

        public FBResult(string text)
        {
            Text = text;
        }
    }

    public static class FB
    {
        static List<string> granted = new List<string>();

        public static bool IsLoggedIn { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            Console.WriteLine("facebook: init");
            onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            IsLoggedIn = true;
            granted.Add(scope);
            Console.WriteLine("facebook: logged in, granted " + string.Join(",", granted));
            // Login here succeeds at once and grants the scope, with an empty result; the real SDK
            // shows a login dialog, which the player can cancel or fail.
            callback(new FBResult(""));
        }

        public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData)
        {
            if (method == HttpMethod.GET && query == "/me/permissions")
            {
                callback(new FBResult("{\"data\":[{\"" + string.Join("\":1,\"", granted) + "\":1}]}"));
                return;
            }
            List<string> fields = new List<string>();
            if (formData != null)
                foreach (KeyValuePair<string, string> pair in formData) fields.Add(pair.Key + "=" + pair.Value);
            Console.WriteLine("facebook: " + method + " " + query + " " + string.Join("&", fields));
            callback(new FBResult("true"));
        }

        public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients, string data, string title, FacebookDelegate callback)
        {
            Console.WriteLine("facebook: app request: " + message);
            callback(new FBResult(""));
        }

        public static void Feed(string toId, string link, string linkName, string linkCaption, string linkDescription, string picture,
                                string mediaSource, string actionName, string actionLink, string reference, Dictionary<string, string[]> properties, FacebookDelegate callback)
        {
            // Feed here never calls the callback, unlike the real SDK, which calls it when the
            // feed dialog closes.
            Console.WriteLine("facebook: feed: " + linkName + " " + linkCaption + " " + link);
        }

        public static void PublishInstall(FacebookDelegate callback)
        {
            Console.WriteLine("facebook: install published");
            callback(new FBResult(""));
        }
    }
}
