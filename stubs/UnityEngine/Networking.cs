// Stand-in for the engine's web requests: a local path or file:// URI is read from disk, done on the next frame.
using System;
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
        public override bool isDone => webRequest.isDone;
    }

    public class UnityWebRequest
    {
        long doneFrame = long.MaxValue;
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isDone => Engine.frame >= doneFrame;

        public UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // The file is read synchronously and a read failure silently leaves empty text; Unity
            // reports failures through the request's result and error instead.
            try { downloadHandler.text = File.ReadAllText(url.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url); }
            catch (Exception) { }
            doneFrame = Engine.frame + 1;
            return new UnityWebRequestAsyncOperation { webRequest = this };
        }
    }
}
