/*
 * Pressing T builds a path under Application.dataPath and passes it to DownloadUtil as a
 * DownloadScript task, logging before and after the call.
 */
using UnityEngine;

public class DownloadTest : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.T))
        {
            Debug.Log("开始下载");
            string path = Application.dataPath + "/Tests/DownloadTest.cs";
            DownloadUtil.Instance.Download(new DownloadScript(path));
            Debug.Log("下载完成");
        }
    }
}
