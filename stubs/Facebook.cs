// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that is not rebuilt: signs in locally, prints shares.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
    }

    public interface ILoginResult : IResult { }

    public interface IShareResult : IResult { }

    public static class FB
    {
        class Result : ILoginResult, IShareResult
        {
            public string Error { get { return null; } }
        }

        public static bool IsLoggedIn { get; private set; }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // Always succeeds, ignores the permissions and needs no FB.Init, while the real SDK
            // requires FB.Init first and can fail or be cancelled.
            IsLoggedIn = true;
            if (callback != null)
                callback(new Result());
        }

        public static void ShareLink(Uri contentURL, string contentTitle = "", string contentDescription = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
        {
            Console.WriteLine("ShareLink " + (contentURL == null ? "" : contentURL.OriginalString));
            if (callback != null)
                callback(new Result());
        }
    }
}
