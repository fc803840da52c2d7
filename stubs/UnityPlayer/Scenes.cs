// Stand-in for the engine's player/host: builds each scene's objects (the engine's scene files).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityPlayer
{
    public static class Scenes
    {
        public static void Register()
        {
            var b = Engine.SceneBuilders;
            b["Main"] = BuildMain;
            b["Title"] = () => new GameObject("Title", typeof(TitleScene));
            b["GirlRoom"] = () => Room("GirlRoom", typeof(GirlRoomScene), ("窗帘", -16), ("酒店指南", 8), ("门", 24));
            b["BoyRoom"] = () => Room("BoyRoom", typeof(BoyRoomScene), ("弗莱斯特", -18), ("不明药物", -2), ("空调遥控板", 6), ("浴室", 14), ("门", 24));
            b["CenterRoom"] = () => Room("CenterRoom", typeof(CenterRoomScene), ("镜子台", -20), ("浴室", -12), ("床", 8), ("台灯", 14), ("门", 24));
            b["Lobby"] = () => Room("Lobby", typeof(LobbyScene), ("Leave", -20), ("走廊门", -12), ("袖珍喷泉", -5), ("餐厅门", 8), ("弗莱斯特", 15), ("妮娜", 22));
            b["Restaurant"] = () => Room("Restaurant", typeof(RestaurantScene), ("门", -22), ("第一桌", -14), ("第二桌", -8), ("第三桌", -2),
                ("第四桌", 4), ("第五桌", 10), ("弗莱斯特", 17), ("妮娜", 22));
            b["Aisle"] = () => Plain("Aisle");
            b["Beach"] = () => Plain("Beach");
            b["Test"] = Test;
        }

        static GameObject Obj(string name, Transform parent, float x, float y, params Type[] types)
        {
            var go = new GameObject(name, types);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            return go;
        }

        static GameObject UI(string name, Transform parent, float x, float y, float w, float h, params Type[] types)
        {
            var go = Obj(name, parent, x, y, types.Prepend(typeof(RectTransform)).ToArray());
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            return go;
        }

        static void BuildMain()
        {
            var main = new GameObject("Main");
            Obj("Main Camera", main.transform, 0, 0, typeof(Camera)).tag = "MainCamera";
            UI("MainCanvas", main.transform, 960, 540, 1920, 1080, typeof(Canvas));
            Obj("EventSystem", main.transform, 0, 0, typeof(EventSystem));
            var player = Obj("Player", main.transform, 0, -1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(PlayerController));
            player.tag = "Player";
            player.GetComponent<BoxCollider2D>().size = new Vector2(1, 2);
            Obj("Boy", main.transform, 0, -1, typeof(SpriteRenderer));
            foreach (var t in new[] { typeof(global::Main), typeof(UIManager), typeof(GlobalSceneManager), typeof(AudioManager), typeof(DownloadUtil) })
                main.AddComponent(t);
        }

        // Room root named as the scene; inspectable children (trigger, tag Survey, inactive hint child); "Leave" is collider-only.
        static void Room(string scene, Type controller, params (string name, float x)[] items)
        {
            var root = new GameObject(scene, typeof(SpriteRenderer));
            foreach (var (name, x) in items)
            {
                bool leave = name == "Leave";
                var go = Obj(name, root.transform, x, scene == "BoyRoom" && name == "弗莱斯特" ? -0.76f : -1f,
                    leave ? new[] { typeof(BoxCollider2D) } : new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) });
                var box = go.GetComponent<BoxCollider2D>();
                box.size = new Vector2(2, 4);
                box.isTrigger = true;
                if (!leave) go.tag = "Survey";
                Obj("提示", go.transform, 0, 2.5f, typeof(SpriteRenderer)).SetActive(false);
            }
            root.AddComponent(controller);
        }

        // A scene without its own controller still takes the title menu down, as the rooms do.
        static void Plain(string scene)
        {
            new GameObject(scene);
            UIManager.Instance.DestoryUI("Title");
        }

        static void Test()
        {
            UIManager.Instance.DestoryUI("Title");
            new GameObject("AudioTest", typeof(AudioTest));
            new GameObject("DownloadTest", typeof(DownloadTest));
            var canvas = GameObject.Find("MainCanvas").transform;
            var knife = UI("AkiKnife", canvas, 0, 0, 1920, 1080);
            var root = UI("Root_N", knife.transform, 0, 0, 1920, 1080, typeof(Image));
            UI("Aki_N", root.transform, 0, 0, 20, 30, typeof(Image)).SetActive(false);
            knife.AddComponent<AkiKnifeController>().action = () => Debug.Log("AkiKnife action");
            var panel = UI("Panel", canvas, 0, 0, 1920, 1080);
            UI("Button_N", panel.transform, -200, 0, 240, 80, typeof(Image), typeof(Button));
            UI("Drag_N", panel.transform, 200, 0, 100, 100, typeof(Image));
            panel.AddComponent<PanelControllerTest>();
        }
    }
}
