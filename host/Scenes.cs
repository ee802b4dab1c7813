using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's scene files: each scene the game switches to, as the list of the game's components it
/// holds with the inspector values the scripts read. Inspector references to art and layout get blank
/// placeholder objects, made by one general step (<see cref="Fill"/>).
/// </summary>
public static class Scenes
{
    /// <summary>Sizes of the inspector arrays, as the scripts index them.</summary>
    static readonly Dictionary<string, int> sizes = new Dictionary<string, int>
    {
        { "LevelSelection.Levels", 150 }, { "LevelSelection.Stickers", 151 }, { "LevelSelection.Highlight", 150 },
        { "LevelSelection.Worlds", 7 }, { "LevelSelection.Story", 6 }, { "LevelSelection.PhaseCompleteAnim", 7 },
        { "GamePlay.Stars", 3 }, { "RewardSystem.Cards", 3 }, { "SettingsMenu.LanguageButton", 12 },
        { "Tutorial.tutorialUI", 3 }, { "Tutorial.tutorialLevel", 3 }, { "Tutorial.tutorialAnim", 3 },
        { "Converstion.messages", 29 }, { "Converstion.videoClips", 3 },
    };

    /// <summary>The panels that are up when their scene opens; every other placeholder object starts hidden.</summary>
    static readonly HashSet<string> shown = new HashSet<string>
    {
        "TitleScreen.menu", "TitleScreen.removeAds", "LevelSelection.Levels", "LevelSelection.Worlds",
        "GamePlay.gamePlayScreen", "GamePlay.board", "GamePlay.powerUpButtons", "GamePlay.MovesBadge", "GamePlay.TimeBadge",
        "GamePlay.stickerBadge", "GamePlay.retry", "RewardSystem.Cards",
    };

    /// <summary>How each placeholder looked when its scene was built, before the scripts ran.</summary>
    public static readonly Dictionary<GameObject, bool> Initial = new Dictionary<GameObject, bool>();

    /// <summary>Whether the object was shown when its scene was built, before the scripts ran.</summary>
    public static bool ShownAtFirst(GameObject go)
    {
        for (var t = go.transform; t != null; t = t.parent)
            if (!(Initial.TryGetValue(t.gameObject, out bool active) ? active : t.gameObject.activeSelf)) return false;
        return true;
    }

    public static void Register()
    {
        Engine.RegisterScene(Host.FirstScene, () =>
        {
            Make("Managers", typeof(MainManager), typeof(LevelManager), typeof(GameManager), typeof(PlayerManager),
                typeof(StoryManager), typeof(HintController), typeof(AdManager), typeof(NotificationManager),
                typeof(SocialManager), typeof(ICloudHandler), typeof(GameData));
            Make<AudioManager>();
            Camera();
            Make<TitleScreen>(t => { t.currentIntro = TitleScreen.IntroState.Logo; t.logo = true; });
        });
        PlayScenes.Register();
        Engine.RegisterScene("Title", () =>
        {
            Camera();
            Make<TitleScreen>(t => { t.currentIntro = TitleScreen.IntroState.Title; t.title = true; });
            Make<SettingsMenu>();
        });
        Engine.RegisterScene("Story", () =>
        {
            Camera();
            var story = Make<TabletInteraction>();
            Make<Converstion>().transform.SetParent(story.Story1.transform);
            Make<Converstion>().transform.SetParent(story.Story2.transform);
        });
        Engine.RegisterScene("Level", () =>
        {
            Camera();
            // WorldUI reads GameManager.isStart in its Start before LevelSelection's clears it.
            Make<WorldUI>();
            // Every level's button is locked in the scene; the map opens the ones played.
            foreach (var level in Make<LevelSelection>().Levels) level.transform.GetChild(2).GetComponent<UnityEngine.UI.Button>().interactable = false;
            Make<CameraManager>(c => c.cam = UnityEngine.Camera.main);
            Make<StickerMenu>();
            Make<ShopMenu>();
            Make<LifeSystem>();
            Make<BatteryManager>();
            // The cards sit in the cards panel and show with it.
            var rewards = Make<RewardSystem>();
            foreach (var card in rewards.Cards) card.transform.SetParent(rewards.CardsMenu.transform, false);
            Make<RewardTimeManager>();
            Make<RealTimeCounter>();
            Make<RandomizeAnimation>(r => { r.gameObject.AddComponent<Animator>(); r.maxRange = 3; });
        });
        Engine.RegisterScene("Wheel", () => Make<ExampleWheelController>(w => { w.gameObject.AddComponent<Rigidbody>(); w.acceleration = 1f; }));
    }

    /// <summary>The scene's "Main Camera", tagged as Camera.main finds it.</summary>
    public static GameObject Camera()
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.AddComponent<Camera>();
        go.transform.position = new Vector3(0, 0, -10);
        return go;
    }

    /// <summary>One scene object holding the given components, each filled in with placeholders.</summary>
    public static GameObject Make(string name, params Type[] types)
    {
        var go = new GameObject(name);
        foreach (var t in types) Fill(go.AddComponent(t));
        return go;
    }

    public static T Make<T>(Action<T> set = null) where T : Component
    {
        var c = new GameObject(typeof(T).Name).AddComponent<T>();
        set?.Invoke(c);
        Fill(c);
        return c;
    }

    /// <summary>
    /// Gives every empty inspector reference of the component (objects, engine components, clips and sprites,
    /// and arrays of them) a blank placeholder, a child of the component's object named after the field.
    /// </summary>
    public static void Fill(Component c)
    {
        for (var type = c.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                string name = type.Name + "." + f.Name;
                // Unity's serializer gives a string field an empty string, never null.
                if (f.FieldType == typeof(string) && f.GetValue(c) == null) f.SetValue(c, "");
                if (f.FieldType.IsArray)
                {
                    var element = f.FieldType.GetElementType();
                    if (f.GetValue(c) != null || !Blank(element) || !sizes.TryGetValue(name, out int n)) continue;
                    var array = Array.CreateInstance(element, n);
                    for (int i = 0; i < n; i++) array.SetValue(Placeholder(element, name + "[" + i + "]", c), i);
                    f.SetValue(c, array);
                }
                else if (Blank(f.FieldType) && f.GetValue(c) as UnityEngine.Object == null)
                    f.SetValue(c, Placeholder(f.FieldType, name, c));
            }
    }

    static bool Blank(Type t)
    {
        return t == typeof(GameObject) || t == typeof(AudioClip) || t == typeof(Sprite) || t == typeof(Texture)
            || typeof(Component).IsAssignableFrom(t) && t.Assembly == typeof(GameObject).Assembly && !t.IsAbstract;
    }

    static object Placeholder(Type t, string name, Component owner)
    {
        if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        var go = Engine.Placeholder(name);
        go.transform.SetParent(owner.transform, false);
        go.SetActive(t != typeof(GameObject) || shown.Contains(name.Split('[')[0]));
        Initial[go] = go.activeSelf;
        return t == typeof(GameObject) ? go : (object)go.GetComponent(t);
    }
}
