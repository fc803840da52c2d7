/*
 * DownloadUtil calls Begin before sending a GET to url, then Finish with the completed request.
 */
using UnityEngine.Networking;

// 下载任务：请求前Begin，完成后Finish
public abstract class AbstractDownloadTask
{
    public string url;

    public AbstractDownloadTask(string url)
    {
        this.url = url;
    }

    public abstract void Begin();

    public abstract void Finish(UnityWebRequest webRequest);
}
