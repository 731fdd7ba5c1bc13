// The start, the host's part: one builder per scene (there are no scene files). Each makes the
// scene's root object named after the scene with the components the code expects there; the
// reflective routine (Wiring) fills the rest as Unity's serializer would. By hand only what the
// jobs need and the code cannot imply: list lengths, prefabs, colliders, animation clips with the
// events the code names, blank placeholder art, and the components that only a scene places.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
    public static class Scenes
    {
        public static Settings Current;

        /// <summary>Applies the settings and registers the five scene builders with the engine stand-in.</summary>
        public static void RegisterAll(Settings s)
        {
            Current = s;
            Host.IsEditor = s.Editor;
            Host.Language = s.Language;
            if (s.Prefs != null) Host.PlayerPrefsPath = s.Prefs;
            HSPStandIn.GameServerUrl = s.Server;
            if (s.Line != null) HSPStandIn.DataPath = s.Line;
            Hand.Setup();
            Host.RegisterScene("SceneLogo", Logo);
            Host.RegisterScene("SceneManager", Manager);
            Host.RegisterScene("SceneTitle", Title);
            Host.RegisterScene("SceneLobby", Lobby);
            Host.RegisterScene("SceneGame", Game);
        }

        static GameObject Root(string name, params Type[] comps)
        {
            Wiring.Reset();
            GameObject root = new GameObject(name);
            foreach (Type t in comps) Wiring.Add(root, t);
            return root;
        }

        static GameObject Child(GameObject parent, string name) { return Wiring.Child(parent, name); }

        static T Make<T>(GameObject parent, string name) where T : Component
        {
            return Wiring.Add<T>(Child(parent, name));
        }

        /// <summary>Prefabs live under an inactive holder that no scene shows; their clones come out active.</summary>
        static GameObject Prefab<T>(string scene, string name) where T : Component
        {
            GameObject holder = null;
            foreach (GameObject r in Host.Roots) if (r.name == scene + "Prefabs") holder = r;
            if (holder == null) { holder = new GameObject(scene + "Prefabs"); holder.active = false; }
            GameObject go = Child(holder, name);
            Wiring.Add<T>(go);
            Wiring.WireTree(go);
            return go;
        }

        // SceneLogo: the first scene; its camera clears the screen, the logo shows a second.
        static void Logo()
        {
            GameObject root = Root("SceneLogo", typeof(SceneLogo), typeof(SceneCommon));
            UISprite logo = Make<UISprite>(root, "logo");
            logo.atlas = Art.Atlas(Make<UIAtlas>(root, "atlas"));
            logo.spriteName = "logo";
            Wiring.WireTree(root);
        }

        // SceneManager: the manager and the persistent singletons, each on an object named after its class.
        static void Manager()
        {
            GameObject root = Root("SceneManager");
            Make<LineManager>(root, "LineManager");
            LormevexServer server = Make<LormevexServer>(root, "LormevexServer");
            server._currentServerInfo = new ServerInfo(LormevexServer.SERVER.DEV) { URL = Current.Server.TrimEnd('/'), gameCode = server.gameCode, version = server.clientVer };
            // The auth address as the inspector holds it (the server check replaces it), so a login
            // retried after a failed server check still reaches the server.
            server.authURL = Current.Server + "auth";
            Make<LormevexServerConnecter>(root, "LormevexServerConnecter");
            Make<PandoraManager>(root, "PandoraManager");
            Make<SoundControl>(root, "SoundControl");
            Make<HSPUnityPluginController>(root, "HSPUnityPluginController");
            SceneManager sm = Wiring.Add<SceneManager>(root);
            foreach (string a in new[] { "JapaneseAltas", "KoreanAltas", "EnglishAltas" }) Art.Atlas(Make<UIAtlas>(root, a));
            sm.JapaneseAltas = root.transform.Find("JapaneseAltas").GetComponent<UIAtlas>();
            sm.KoreanAltas = root.transform.Find("KoreanAltas").GetComponent<UIAtlas>();
            sm.EnglishAltas = sm.LocalizationAltas = root.transform.Find("EnglishAltas").GetComponent<UIAtlas>();
            Wiring.Atlas = sm.EnglishAltas;
            // The game camera carries the iPhone 5 helpers the camera's scene places.
            c_tk2dGameCamera cam = Make<c_tk2dGameCamera>(root, "cameraMain");
            sm.cameraMain = cam;
            Wiring.Add<iPhone5Camera>(cam.gameObject);
            Wiring.Add<iPhone5Scale>(cam.gameObject);
            // The loading screen: a black backdrop and the animated loading sprite.
            LoadingUI loading = Make<LoadingUI>(root, "loadingUI");
            sm.loadingUI = loading;
            loading.blackWindow = Make<UISprite>(loading.gameObject, "blackWindow");
            loading.blackWindow.spriteName = "black";
            GameObject la = Child(loading.gameObject, "loadingAnimation");
            UISprite laSprite = Wiring.Add<UISprite>(la);
            laSprite.spriteName = "lording1";
            laSprite.atlas = Wiring.Atlas;
            Wiring.Add<UISpriteAnimationCustom>(la).mPrefix = "lording";
            LoadingAnimation anim = Wiring.Add<LoadingAnimation>(la);
            anim.atlas1 = Wiring.Atlas;
            anim.atlas2 = sm.JapaneseAltas;
            // The fade cover starts stopped, as BlackWindow.Stop leaves it.
            BlackWindow black = Make<BlackWindow>(root, "blackWindow");
            sm.blackWindow = black;
            black.sprite = Make<UISprite>(black.gameObject, "sprite");
            black.sprite.spriteName = "black";
            black.transform.localPosition = new Vector3(1000f, 0f, 0f);
            black.gameObject.SetActiveRecursively(false);
            Wiring.WireTree(root);
        }

        // SceneTitle: the title with its background objects (grass, cloud, castle) and the penguin.
        static void Title()
        {
            GameObject root = Root("SceneTitle", typeof(SceneTitle), typeof(SceneCommon));
            Make<iPhone5BGShow>(root, "bg");
            Make<PenguinAnim>(root, "penguin");
            Wiring.WireTree(root);
            SceneTitle title = root.GetComponent<SceneTitle>();
            title.bgobjs[0].type = BgObject.Type.FIX;
            title.bgobjs[1].type = BgObject.Type.CLOUD;
            title.bgobjs[2].type = BgObject.Type.FIX;
        }

        // SceneLobby: the lobby manager with its popups; each list sits in its popup.
        static void Lobby()
        {
            GameObject root = Root("SceneLobby", typeof(SceneLobby), typeof(SceneCommon));
            LobbyManager lm = Make<LobbyManager>(root, "lobbyManager");
            root.GetComponent<SceneLobby>().lobbyManager = lm;
            GameObject go = lm.gameObject;
            lm.rankPopup = Make<RankPopup>(go, "rankPopup");
            lm.rankGrid = Make<RankGrid>(lm.rankPopup.gameObject, "rankGrid");
            lm.invitePopup = Make<InvitePopup>(go, "invitePopup");
            lm.inviteGrid = Make<InviteGrid>(lm.invitePopup.gameObject, "inviteGrid");
            lm.mailPopup = Make<MailPopup>(go, "mailPopup");
            lm.mailGrid = lm.mailPopup.mailGrid = Make<MailGrid>(lm.mailPopup.gameObject, "mailGrid");
            lm.lastweekPopup = Make<LastWeekPopup>(go, "lastweekPopup");
            lm.lastweekGrid = Make<LastWeekGrid>(lm.lastweekPopup.gameObject, "lastweekGrid");
            lm.giftPopup = Make<GiftPopup>(go, "giftPopup");
            lm.giftGrid = Make<GiftGrid>(lm.giftPopup.gameObject, "giftGrid");
            lm.rankGrid.grid = Make<ListGrid>(lm.rankGrid.gameObject, "grid");
            lm.rankGrid.grid.itemPrefab = Prefab<RankListItem>("SceneLobby", "RankListItem");
            lm.inviteGrid.grid = Make<ListGrid>(lm.inviteGrid.gameObject, "grid");
            lm.inviteGrid.grid.itemPrefab = Prefab<InviteListItem>("SceneLobby", "InviteListItem");
            lm.lastweekGrid.grid = Make<ListGrid>(lm.lastweekGrid.gameObject, "grid");
            lm.lastweekGrid.grid.itemPrefab = Prefab<LastWeekListItem>("SceneLobby", "LastWeekListItem");
            lm.giftGrid.grid = Make<ListGrid>(lm.giftGrid.gameObject, "grid");
            lm.giftGrid.grid.itemPrefab = Prefab<GiftListItem>("SceneLobby", "GiftListItem");
            lm.mailGrid.itemPrefab = Prefab<MailListItem>("SceneLobby", "MailListItem");
            Make<RankingBg>(root, "rankingBg");
            Wiring.WireTree(root);
        }

        // SceneGame: the game manager with its pools; the particle sparks and the sprite batcher of this scene.
        static void Game()
        {
            GameObject root = Root("SceneGame", typeof(SceneGame), typeof(SceneCommon));
            GameManager gm = Make<GameManager>(root, "gameManager");
            root.GetComponent<SceneGame>().gameManager = gm;
            gm.friendView = Make<FriendView>(gm.gameObject, "friendView");
            gm.friendView.FriendPrefab = Prefab<Friend>("SceneGame", "FriendPrefab");
            gm.BoxPrefab = Prefab<Box>("SceneGame", "BoxPrefab");
            Make<SparkManager>(root, "sparkManager");
            Make<c_tk2dAnimatedSpriteBatcher>(root, "spriteBatcher");
            CustomControl cc = Make<CustomControl>(root, "customControl");
            cc.transform.localPosition = new Vector3(1000f, 0f, 0f);
            Wiring.WireTree(root);
            // The game's popups start put away, where their SetVisible(false) leaves them.
            gm.itemRebirthPopup.SetVisible(false);
            gm.goldPopup.SetVisible(false);
            // The tower scrolls: the boxes, the friends' markers and the magnet sit in the scroll's front layer.
            foreach (Component c in new Component[] { gm.boxManager, gm.friendView, gm.magnetEffect })
                c.transform.SetParent(gm.scroll.depth1.transform, false);
        }
    }

    /// <summary>Blank placeholder art: one atlas of named blank images, a material, a texture.</summary>
    public static class Art
    {
        public static readonly List<string> SpriteNames = new List<string>();

        static Art()
        {
            string[] fixedNames = {
                "logo", "black", "lording1", "lording2", "time gauge", "timegauge_item", "result_bestScore", "result_myScore",
                "icon_candy", "icon_coin", "shop_coinbg3", "shop_coinbg4", "ranking bg1_1", "ranking bg2_1",
                "bg_ranking01", "bg_ranking02", "bg_ranking03", "button_sendHeart", "button_sendHeart2", "button_lockHeart",
                "button_receiveHeart", "button_receiveHeart2", "angel_hand_1", "angel_hand_2",
                "box_00", "box_01", "box_02", "box_10", "box_11", "box_20", "box_21", "box_22", "box_sugar", "box_magnet",
                "box_time", "box_double", "box_super", "box_gold" };
            SpriteNames.AddRange(fixedNames);
            for (int i = 1; i <= 6; i++) { SpriteNames.Add("item_0" + i); SpriteNames.Add("item_0" + i + "G"); }
            for (int i = 1; i <= 5; i++) SpriteNames.Add("box_sugar" + i);
            foreach (string p in new[] { "angel_1_", "angel_2_", "angel_3_", "angel_4_", "boom", "count", "dive", "splash", "penguin" })
                for (int i = 1; i <= 3; i++) SpriteNames.Add(p + i);
        }

        public static UIAtlas Atlas(UIAtlas atlas)
        {
            atlas.spriteList.Clear();
            foreach (string n in SpriteNames)
                atlas.spriteList.Add(new UIAtlas.Sprite { name = n, outer = new Rect(0f, 0f, 64f, 64f) });
            return atlas;
        }

        public static Material Material() { return new Material(Shader.Find("Unlit/Transparent Colored")); }

        public static Texture2D Texture() { return new Texture2D(8, 8); }

        /// <summary>A clip of the given length firing the named methods at the given times.</summary>
        public static AnimationClip Clip(string name, float length, params object[] events)
        {
            AnimationClip clip = new AnimationClip();
            clip.name = name;
            clip.length = length;
            for (int i = 0; i + 1 < events.Length; i += 2)
            {
                AnimationEvent e = new AnimationEvent();
                e.functionName = (string)events[i];
                e.time = Convert.ToSingle(events[i + 1]);
                e.messageOptions = SendMessageOptions.DontRequireReceiver;
                clip.AddEvent(e);
            }
            return clip;
        }
    }
}
