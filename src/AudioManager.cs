/*
 * Singleton sound player. Load looks for a clip by name under each AudioTypeEnum folder in enum
 * order, creates a child GameObject with its own AudioSource and caches it by name. Play, PlayBgm
 * and Stop all bump the item's fade counter. A Fade coroutine only goes on while the counter still
 * equals the value it started with, so any newer play or stop cancels a running fade. Volume is
 * read again from GameSettings by type each time it is applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 从Resources/Audio/{BGM,SE,VOICE}加载声音，每个名字一个AudioSource，音量取自GameSettings
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    private Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();

    void Awake()
    {
        Instance = this;
    }

    public AudioItem Load(string name)
    {
        AudioItem item;
        // A cached item whose AudioSource was destroyed is rebuilt, and the new item overwrites
        // the dictionary entry.
        if (items.TryGetValue(name, out item) && item.source)
            return item;
        foreach (AudioTypeEnum type in Enum.GetValues(typeof(AudioTypeEnum)))
        {
            AudioClip clip = Resources.Load<AudioClip>("Audio/" + type + "/" + name);
            if (clip == null)
                continue;
            GameObject go = new GameObject(name);
            go.transform.SetParent(transform, false);
            item = new AudioItem { source = go.AddComponent<AudioSource>(), type = type };
            item.source.clip = clip;
            item.source.volume = Volume(type);
            return items[name] = item;
        }
        Debug.Log("未找到音频：" + name);
        return null;
    }

    private float Volume(AudioTypeEnum type)
    {
        GameSettings settings = ScriptableObjectUtil.GetGameSettings();
        return type == AudioTypeEnum.BGM ? settings.bgm : type == AudioTypeEnum.SE ? settings.se : settings.voice;
    }

    // 播放一次（音效、人声）
    public void Play(string name)
    {
        AudioItem item = Load(name);
        if (item == null)
            return;
        // Bumping fade here keeps an earlier fade-out from stopping this sound later.
        item.fade++;
        item.source.volume = Volume(item.type);
        item.source.loop = false;
        item.source.Play();
    }

    public void PlayBgm(string name)
    {
        PlayBgm(name, false);
    }

    // 循环播放，fade为true时1秒内淡入；已在播放的不会重新开始
    public void PlayBgm(string name, bool fade)
    {
        AudioItem item = Load(name);
        if (item == null)
            return;
        item.fade++;
        item.source.loop = true;
        // A BGM that is already playing keeps its position. With fade it ramps from its current
        // volume to the setting instead of restarting from zero.
        if (!item.source.isPlaying)
        {
            item.source.volume = fade ? 0 : Volume(item.type);
            item.source.Play();
        }
        if (fade)
            StartCoroutine(Fade(item, true, item.fade));
        else
            item.source.volume = Volume(item.type);
    }

    public void Stop(string name)
    {
        AudioItem item;
        if (items.TryGetValue(name, out item))
            Stop(item, false);
    }

    public void StopAll()
    {
        StopAll(false);
    }

    // fade为true时1秒内淡出后停止
    public void StopAll(bool fade)
    {
        foreach (AudioItem item in items.Values)
            Stop(item, fade);
    }

    public void StopAllVoice()
    {
        foreach (AudioItem item in items.Values)
        {
            if (item.type == AudioTypeEnum.VOICE)
                Stop(item, false);
        }
    }

    private void Stop(AudioItem item, bool fade)
    {
        if (!item.source)
            return;
        item.fade++;
        if (fade && item.source.isPlaying)
            StartCoroutine(Fade(item, false, item.fade));
        else
            item.source.Stop();
    }

    public void RefreshVolume(AudioTypeEnum type)
    {
        foreach (AudioItem item in items.Values)
        {
            if (item.type == type && item.source)
                item.source.volume = Volume(type);
        }
    }

    // 1秒内把音量渐变到目标（淡出后停止）；期间有新的播放/停止则放弃
    private IEnumerator Fade(AudioItem item, bool fadeIn, int id)
    {
        float from = item.source.volume;
        for (float t = 0; t < 1; t += Time.deltaTime)
        {
            if (item.fade != id || !item.source)
                yield break;
            // The ramp is linear: going from 0.2 toward a setting of 0.8, the volume is 0.5 at t =
            // 0.5.
            item.source.volume = from + ((fadeIn ? Volume(item.type) : 0) - from) * t;
            yield return null;
        }
        if (item.fade != id || !item.source)
            yield break;
        if (!fadeIn)
            item.source.Stop();
        // After a fade-out the volume goes back to the setting, so the next Play is audible.
        item.source.volume = Volume(item.type);
    }
}
