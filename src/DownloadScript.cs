/*
 * A download task that logs its URL when it begins and logs the response body as text when it
 * finishes.
 */
using UnityEngine;
using UnityEngine.Networking;

public class DownloadScript : AbstractDownloadTask
{
    public DownloadScript(string url) : base(url) { }

    public override void Begin()
    {
        Debug.Log(url);
    }

    public override void Finish(UnityWebRequest webRequest)
    {
        Debug.Log(webRequest.downloadHandler.text);
    }
}
