/*
 * Singleton that runs download tasks: Begin runs at once, then a coroutine sends a GET to the
 * task's url and hands the request to Finish whether it succeeded or not.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

// 下载工具：在协程里发出请求，完成后交给任务处理
public class DownloadUtil : MonoBehaviour
{
    public static DownloadUtil Instance;

    void Awake()
    {
        Instance = this;
    }

    public void Download(AbstractDownloadTask task)
    {
        task.Begin();
        StartCoroutine(Request(task));
    }

    private IEnumerator Request(AbstractDownloadTask task)
    {
        UnityWebRequest request = UnityWebRequest.Get(task.url);
        yield return request.SendWebRequest();
        task.Finish(request);
    }
}
