/*
 * Loads the settings, the global status and seven room status objects once, in the static
 * constructor that runs on first use of the class, and keeps them for the getters. Room statuses
 * are keyed by their type, so GetRoomStatus and the reset and save loops reach them through dic.
 * WriteConfig stores each object as JSON in the config folder under its type name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ScriptableObjectUtil
{
    private static GameSettings gameSettings;
    private static GameStatus gameStatus;
    public static Dictionary<Type, AbstractStatus> dic;
    static ScriptableObjectUtil()
    {
        dic = new Dictionary<Type, AbstractStatus>();
        gameSettings = LoadConfig<GameSettings>();
        gameStatus = LoadConfig<GameStatus>();
        dic.Add(typeof(AisleStatus), LoadConfig<AisleStatus>());
        dic.Add(typeof(BeachStatus), LoadConfig<BeachStatus>());
        dic.Add(typeof(BoyRoomStatus), LoadConfig<BoyRoomStatus>());
        dic.Add(typeof(CenterRoomStatus), LoadConfig<CenterRoomStatus>());
        dic.Add(typeof(GirlRoomStatus), LoadConfig<GirlRoomStatus>());
        dic.Add(typeof(LobbyStatus), LoadConfig<LobbyStatus>());
        dic.Add(typeof(RestaurantStatus), LoadConfig<RestaurantStatus>());
    }

    /// <summary>
    /// Returns null when the config file is missing; on Android, where the file check can't see
    /// inside the package, the data comes from Resources.
    /// </summary>
    private static T LoadConfig<T>() where T : UnityEngine.Object
    {
        // Adding a Type to a string uses its full name, so AisleStatus maps to
        // config/AisleStatus.config under the streaming assets path.
        string path = Path.Combine(Application.streamingAssetsPath, "config", typeof(T) + ".config");
        if (Application.platform == RuntimePlatform.Android || File.Exists(path))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return Resources.Load("ScriptableObject/" + typeof(T), typeof(T)) as T;
            }
            else
            {
                string str = File.ReadAllText(path);
                return JsonConvert.DeserializeObject<T>(str);
            }
        }
        return default(T);
    }

    public static void WriteConfig(UnityEngine.Object config)
    {
        // Writes pretty-printed JSON and overwrites any existing file for that type.
        string str = JsonUtility.ToJson(config, true);
        File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "config", config.GetType() + ".config"), str);
    }

    public static GameSettings GetGameSettings()
    {
        return gameSettings;
    }
    public static GameStatus GetGameStatus()
    {
        return gameStatus;
    }
    public static T GetRoomStatus<T>() where T : AbstractStatus
    {
        // The indexer throws KeyNotFoundException for any type not added in the static
        // constructor, such as TestStatus.
        return (T)dic[typeof(T)];
    }

    /// <summary>
    /// Resets the global status and each room status, then writes each room status to disk.
    /// </summary>
    public static void Recovery()
    {
        gameStatus.recovery();
        foreach (var kvp in dic)
        {
            kvp.Value.recovey();
            WriteConfig(kvp.Value);
        }
    }

    public static void SaveAll()
    {
        foreach (var kvp in dic)
        {
            WriteConfig(kvp.Value);
        }
        WriteConfig(gameStatus);
        WriteConfig(gameSettings);
    }
}
