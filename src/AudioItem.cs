/*
 * A sound loaded by AudioManager: its source and its folder type.
 */
using UnityEngine;

// AudioManager加载的一个声音：音源与所在文件夹（类型）
public class AudioItem
{
    public AudioSource source;
    public AudioTypeEnum type;
    // 每次播放/停止递增，使旧的淡入淡出协程失效
    public int fade;
}
