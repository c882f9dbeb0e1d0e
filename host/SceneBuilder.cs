// The scene Unity would load: every object made inactive, given its components and the fields
// the inspector would set, then activated root by root so Awake sees its fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Static helpers that build the scene. Build is the only entry point, and every other method here
/// is reached from it, directly or through another builder, in the order Build calls them.
/// </summary>
public static class SceneBuilder
{
    /// <summary>
    /// 2 pages × 4 levels gives eight modern level items named Level 1 to Level 8. TrollLevels
    /// gives four troll items numbered 1 to 4.
    /// </summary>
    public const int LevelPages = 2, LevelsPerPage = 4, TrollLevels = 4;

    public static void Build()
    {
        // Both the default culture for new threads and the current thread's culture are set to
        // invariant, so numbers print and parse as "3.2" and not "3,2" on any machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.NewScene();

        // The roots, in the order Engine.Roots lists them.
        var camera = Make("Main Camera", null, typeof(Camera));
        // The two AudioSources are added in this order. BuildGameController takes sources[0] as
        // the music source and sources[1] as the effect source, so swapping them here swaps their
        // roles.
        var controller = Make("GameController", null, typeof(AudioSource), typeof(AudioSource),
            typeof(GameController), typeof(SoundController), typeof(FacebookController));
        var player = Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Player));
        // Built with UI rather than Make, so the canvas gets a RectTransform like every page under
        // it.
        var canvas = UI("Canvas", null, typeof(PageManager));
        // Prefabs is a root but is left out of the activation loop below, so it and every template
        // under it stay inactive.
        var prefabs = Make("Prefabs", null);

        BuildCamera(camera);
        Tag(player, "Player", "Player");
        // Must run before BuildPrefabs, which needs the GameData returned here and sets the Bullet
        // of the Boss made here.
        var data = BuildGameController(controller);
        BuildPrefabs(prefabs.transform, data);
        // The canvas builder receives the GameController component so it can assign the views,
        // pages and boards it creates.
        BuildCanvas(canvas.transform, controller.GetComponent<GameController>());

        // These two references are set only after every child exists and while all roots are still
        // inactive.
        var gc = controller.GetComponent<GameController>();
        gc.Player = player.GetComponent<Player>();
        gc.GameCamera = camera.GetComponent<Camera>();

        foreach (var root in new[] { camera, controller, player, canvas })
            root.SetActive(true);
        player.SetActive(false); // Awake has run; the player is shown when a map starts
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A new object under parent (or an inactive root), with the components in order.</summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        // A RectTransform has to be passed to the GameObject constructor because it takes the
        // place of the Transform. Every other type is added afterwards in the listed order, and a
        // type listed twice gives two components, as with the two AudioSources.
        var go = new GameObject(name, components.Where(t => t == typeof(RectTransform)).ToArray());
        // A root starts inactive. A child keeps its own active flag but is inactive in the
        // hierarchy as long as its root is inactive.
        if (parent == null)
            go.SetActive(false);
        else
        {
            go.transform.SetParent(parent);
            // A child starts at its parent's origin; At moves it from there.
            go.transform.localPosition = Vector3.zero;
        }
        foreach (var type in components.Where(t => t != typeof(RectTransform)))
            go.AddComponent(type);
        return go;
    }

    /// <summary>A UI object: as Make, with a RectTransform.</summary>
    static GameObject UI(string name, Transform parent, params Type[] components)
    {
        // Prepending RectTransform puts it in the list Make hands to the constructor.
        return Make(name, parent, components.Prepend(typeof(RectTransform)).ToArray());
    }

    /// <summary>
    /// When no layer name is given, only the tag changes and the layer stays as it was.
    /// </summary>
    static GameObject Tag(GameObject go, string tag, string layer = null)
    {
        go.tag = tag;
        if (layer != null)
            go.layer = LayerMask.NameToLayer(layer);
        return go;
    }

    /// <summary>
    /// Only colliders on the object itself are switched to triggers; colliders on its children are
    /// left as they are.
    /// </summary>
    static GameObject Trigger(GameObject go)
    {
        foreach (var c in go.GetComponents<Collider2D>())
            c.isTrigger = true;
        return go;
    }

    /// <summary>
    /// Sets the local position, so x and y are relative to the parent and z is always 0.
    /// </summary>
    static GameObject At(GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static Button Button(string name, Transform parent)
    {
        return UI(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    static Text Text(string name, Transform parent, string text = "")
    {
        var t = UI(name, parent, typeof(Text)).GetComponent<Text>();
        t.text = text;
        return t;
    }

    /// <summary>
    /// A sprite that carries only a name, which is enough for Shell.Format to print it as 'name'.
    /// </summary>
    static Sprite Sprite(string name) { return new Sprite { name = name }; }

    /// <summary>Every public field of type T still null gets make(field name), as art dragged in.</summary>
    static void FillNamed<T>(object target, Func<string, T> make) where T : class
    {
        // Matches only public instance fields whose type is exactly T and skips any field already
        // set. For example, every empty AudioClip field on SoundController gets a clip named after
        // that field.
        foreach (var f in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (f.FieldType == typeof(T) && f.GetValue(target) == null)
                f.SetValue(target, make(f.Name));
    }

    /// <summary>Runs the method carrying [ContextMenu(item)], as the editor's menu does.</summary>
    static void RunContextMenu(object target, string item)
    {
        // The attribute is matched by type name and by its first constructor argument. First
        // throws if no method carries [ContextMenu(item)], and the method found is invoked with no
        // arguments.
        var method = target.GetType()
            .GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
            .First(m => m.GetCustomAttributesData().Any(a => a.AttributeType.Name == "ContextMenuAttribute"
                && a.ConstructorArguments.Count > 0 && (string)a.ConstructorArguments[0].Value == item));
        method.Invoke(target, null);
    }

    // ---------------------------------------------------------------- roots

    static void BuildCamera(GameObject go)
    {
        Tag(go, "MainCamera");
        // z = -10 puts the camera in front of the z = 0 plane that At places everything on.
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.GetComponent<Camera>();
        cam.aspect = 16f / 9f;
        cam.orthographicSize = 3.2f;
        // The view area: things entering it wake up, things leaving it are dropped.
        var active = Tag(Trigger(Make("Active", go.transform, typeof(BoxCollider2D))), "Active");
        // The box matches the visible area: width 2 × 3.2 × 16/9 ≈ 11.38, height 2 × 3.2 = 6.4.
        active.GetComponent<BoxCollider2D>().size = new Vector2(2 * cam.orthographicSize * cam.aspect, 2 * cam.orthographicSize);
        // Below the view: what falls into it is gone.
        var bottom = At(Tag(Trigger(Make("Bottom", go.transform, typeof(BoxCollider2D))), "Bottom"), 0, -4.2f);
        bottom.GetComponent<BoxCollider2D>().size = new Vector2(2 * cam.orthographicSize * cam.aspect, 1);
    }

    static GameData BuildGameController(GameObject go)
    {
        var t = go.transform;
        var sound = go.GetComponent<SoundController>();
        var sources = go.GetComponents<AudioSource>();
        sound.MusicSource = sources[0];
        sound.EffectSource = sources[1];
        // Every empty AudioClip field becomes a clip named after its field.
        FillNamed(sound, name => new AudioClip { name = name });

        var data = Make("GameData", t, typeof(GameData)).GetComponent<GameData>();
        // Every empty public Sprite field of GameData gets a sprite named after the field.
        FillNamed(data, Sprite);

        data.FinishTrans = Make("FinishTrans", t, typeof(SpriteRenderer), typeof(BoxCollider2D)).transform;
        // The finish and the key are triggers placed under GameController but switched off here,
        // so activating the root leaves them hidden.
        Tag(Trigger(data.FinishTrans.gameObject), "Finish").SetActive(false);
        data.Key = Make("Key", t, typeof(SpriteRenderer), typeof(BoxCollider2D)).transform;
        Trigger(data.Key.gameObject).SetActive(false);

        // This boss lives in the scene and has a Gun child. Its Bullet is filled later by
        // BuildPrefabs.
        var boss = Tag(Make("Boss", t, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Boss)), "Fire", "Monster");
        Make("Gun", boss.transform);
        data.Boss = boss.transform;

        // May sits at (6, -1) relative to GameController. Its body, collider and tags are on the
        // MayTrans child, which is handed to the May script.
        var may = Make("May", t, typeof(May));
        At(may, 6, -1);
        var mayTrans = Make("MayTrans", may.transform, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D));
        Tag(mayTrans, "May", "Monster");
        may.GetComponent<May>().MayTrans = mayTrans.transform;
        data.May = may.transform;

        // Made with Make, not UI, so these Image objects have a plain Transform.
        data.Background1 = Make("Background1", t, typeof(Image)).GetComponent<Image>();
        data.Background2 = Make("Background2", t, typeof(Image)).GetComponent<Image>();
        // Four materials per layer, named with suffixes _0 to _3. Each background starts on the
        // material at index 0.
        data.BgLayer1 = Enumerable.Range(0, 4).Select(i => new Material { name = "BgLayer1_" + i }).ToList();
        data.BgLayer2 = Enumerable.Range(0, 4).Select(i => new Material { name = "BgLayer2_" + i }).ToList();
        data.Background1.material = data.BgLayer1[0];
        data.Background2.material = data.BgLayer2[0];
        return data;
    }

    static void BuildCanvas(Transform canvas, GameController gc)
    {
        // HomePage
        var home = UI("HomePage", canvas, typeof(BasePage)).transform;
        UI("About", home, typeof(Image), typeof(Button), typeof(ButtonAbout));
        UI("Facebook", home, typeof(Image), typeof(Button), typeof(ButtonFacebook));
        var setting = Button("Setting", home);
        // Each lambda reads PageManager.Instance at click time, not now. The page names must match
        // the objects made below: ModernPage, TrollPage and StagePage.
        Button("Play", home).onClick.AddListener(() => PageManager.Instance.ShowPage("ModernPage", true));
        Button("Troll", home).onClick.AddListener(() => PageManager.Instance.ShowPage("TrollPage", true));
        Button("Stage", home).onClick.AddListener(() => PageManager.Instance.ShowPage("StagePage", true));

        // SettingPage: the board with its close button and the two sound switches
        var settingPage = UI("SettingPage", canvas, typeof(BasePage)).transform;
        // The board has to exist before the HomePage Setting button can be wired to open it.
        var board = UI("SettingBoard", settingPage, typeof(Image), typeof(SettingBoard)).GetComponent<SettingBoard>();
        setting.onClick.AddListener(board.ShowBoardSetting);
        Button("Close", board.transform).onClick.AddListener(board.CloseBoard);
        // Music and Sound share the ButtonMusic script. The key gives both the ButtonName and the
        // sprite names, for example MusicOn and MusicOff.
        foreach (var key in new[] { "Music", "Sound" })
        {
            var music = UI(key, board.transform, typeof(Image), typeof(Button), typeof(ButtonMusic)).GetComponent<ButtonMusic>();
            music.ButtonName = key;
            music.MusicOn = Sprite(key + "On");
            music.MusicOff = Sprite(key + "Off");
        }

        // ModernPage: background, pages of level items, one dot a page
        var modern = UI("ModernPage", canvas, typeof(ModernPage));
        var page = modern.GetComponent<ModernPage>();
        page.ImgBackground = UI("Background", modern.transform, typeof(Image)).GetComponent<Image>();
        page.ImgBackground.material = new Material { name = "ModernBackground" };
        var scroll = UI("ScrollView", modern.transform, typeof(HorizontalScrollSnap));
        page.Scroll = scroll.GetComponent<HorizontalScrollSnap>();
        var content = UI("Content", scroll.transform).transform;
        var level = 0;
        for (var p = 1; p <= LevelPages; p++)
        {
            // Pages sit 1280 units apart: page 1 at x = 0, page 2 at x = 1280.
            var levels = At(UI("Page " + p, content), (p - 1) * 1280, 0).transform;
            for (var k = 0; k < LevelsPerPage; k++)
            {
                // The prefix ++ numbers items across pages: page 1 holds Level 1–4 and page 2
                // holds Level 5–8. On each page the items sit at x = -300, -100, 100 and 300.
                var item = UI("Level " + ++level, levels, typeof(Image), typeof(ModernLevelItem));
                At(item, k * 200 - 300, 0);
                Text("LevelName", item.transform);
            }
        }
        // Runs only after all eight items are under Content. It throws if ModernPage has no method
        // marked [ContextMenu("InitLevel")].
        RunContextMenu(page, "InitLevel");
        var dots = UI("Dots", modern.transform, typeof(DotManager));
        dots.GetComponent<DotManager>().Scroll = page.Scroll;
        for (var p = 1; p <= LevelPages; p++)
            At(UI("Dot " + p, dots.transform, typeof(Image)), p * 40 - 60, 0);
        gc.SelectStateModern = modern;
        gc.ModernPage = page;

        // TrollPage and StagePage
        var troll = UI("TrollPage", canvas, typeof(TrollPage)).GetComponent<TrollPage>();
        // The cast holds because UI always gives a RectTransform.
        troll.Title = (RectTransform)UI("Title", troll.transform).transform;
        troll.PannelContain = UI("PannelContain", troll.transform).transform;
        for (var k = 1; k <= TrollLevels; k++)
            UI("Level " + k, troll.PannelContain, typeof(Image), typeof(TrollItem)).GetComponent<TrollItem>().LevelInfor.Level = k;
        gc.TrollPage = troll;
        var stage = UI("StagePage", canvas, typeof(StagePage)).GetComponent<StagePage>();
        stage.Title = (RectTransform)UI("Title", stage.transform).transform;

        // GamePage: counters, timer, pause button and board, game board
        var game = UI("GamePage", canvas, typeof(BasePage)).transform;
        gc.ScoreView = Text("Score", game, "0");
        // The Life text starts from gc.Life as it stands now, before GameController wakes. Score
        // and Coin start at "0".
        gc.LifeView = Text("Life", game, gc.Life.ToString());
        gc.CoinView = Text("Coin", game, "0");
        var time = UI("Time", game, typeof(Text), typeof(TimeCountDown));
        // The countdown writes to the Text component on its own object.
        time.GetComponent<TimeCountDown>().TimeView = time.GetComponent<Text>();
        Button("PauseButton", game).onClick.AddListener(gc.ButtonPause);
        var pause = UI("Pause", game, typeof(Image), typeof(BoardPause));
        var boardPause = pause.GetComponent<BoardPause>();
        Button("Continue", pause.transform).onClick.AddListener(boardPause.ButtonContinue);
        var homeButton = Button("Home", pause.transform);
        homeButton.onClick.AddListener(boardPause.ButtonHome);
        boardPause.TxtButtonHome = Text("Text", homeButton.transform, "Home");
        // The pause board and the game board start hidden, but their components are already wired
        // into GameController.
        pause.SetActive(false);
        gc.Pause = pause;
        var gameBoard = UI("GameBoard", game, typeof(Image), typeof(GameBoard));
        gameBoard.SetActive(false);
        gc.GameBoard = gameBoard.GetComponent<GameBoard>();
        UI("TouchPad", game, typeof(Image), typeof(TouchPadEvent));

        // ContinuePage gets no children and no wiring.
        UI("ContinuePage", canvas, typeof(ContinuePage));
    }

    // ---------------------------------------------------------------- prefabs

    /// <summary>A block hit from below: solid box on the root, its picture and animator on child 0.</summary>
    static GameObject Block(string name, Transform root, Type script)
    {
        // The root is solid and tagged Ground on the Ground layer. Its picture and animator sit on
        // the child Render.
        var go = Tag(Make(name, root, typeof(BoxCollider2D), script), "Ground", "Ground");
        Make("Render", go.transform, typeof(SpriteRenderer), typeof(Animator));
        return go;
    }

    /// <summary>A walking enemy: body on the root, child "Animation" to draw it, a round foot.</summary>
    static GameObject Walker(string name, Transform root, Type script)
    {
        // The body and the round Foot child carry the same tag and layer.
        var go = Tag(Make(name, root, typeof(Rigidbody2D), typeof(BoxCollider2D), script), "Mons", "Monster");
        Make("Animation", go.transform, typeof(SpriteRenderer), typeof(Animator));
        Tag(Make("Foot", go.transform, typeof(CircleCollider2D)), "Mons", "Monster");
        return go;
    }

    /// <summary>A flyer that falls over when killed: body on the root, head box on child 0.</summary>
    static GameObject Flyer(string name, Transform root, Type script, string tag)
    {
        // The tag is chosen by the caller, for example "Sao" or "Bird". The Head child gets the
        // same tag and the Monster layer.
        var go = Tag(Make(name, root, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), script), tag, "Monster");
        Tag(Make("Head", go.transform, typeof(BoxCollider2D)), tag, "Monster");
        return go;
    }

    /// <summary>Something that hurts on touch.</summary>
    static GameObject Fire(string name, Transform root, params Type[] extra)
    {
        // SpriteRenderer and BoxCollider2D come first and the extra components follow. The whole
        // object is a trigger tagged Fire.
        var comps = new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(extra).ToArray();
        return Tag(Trigger(Make(name, root, comps)), "Fire", "Monster");
    }

    /// <summary>Something to stand on.</summary>
    static GameObject Ground(string name, Transform root, params Type[] extra)
    {
        var comps = new[] { typeof(SpriteRenderer), typeof(BoxCollider2D) }.Concat(extra).ToArray();
        return Tag(Make(name, root, comps), "Ground", "Ground");
    }

    /// <summary>
    /// Same shape as the scene boss in BuildGameController, but placed under Prefabs and given its
    /// bullet at once.
    /// </summary>
    static GameObject BossTemplate(string name, Transform root, GameObject bullet)
    {
        var go = Tag(Make(name, root, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Boss)), "Fire", "Monster");
        Make("Gun", go.transform);
        go.GetComponent<Boss>().Bullet = bullet;
        return go;
    }

    static void BuildPrefabs(Transform r, GameData d)
    {
        // One bullet template is shared by the scene boss and both boss templates.
        var bossBullet = Fire("BossBullet", r, typeof(BossBullet));
        d.Boss.GetComponent<Boss>().Bullet = bossBullet;

        // map pieces
        d.MapTile = Make("MapTile", r, typeof(SpriteRenderer));
        d.Collider = Make("Collider", r, typeof(PolygonCollider2D));
        d.TileBoxColliderPrefab = Make("TileBoxColliderPrefab", r, typeof(BoxCollider2D));
        d.MLimit = Tag(Trigger(Make("MLimit", r, typeof(BoxCollider2D))), "MLimit");
        d.ChuiOng = Trigger(Make("ChuiOng", r, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(ChuiOng)));
        // The TextMesh label under ChuiOng starts inactive.
        Make("Label", d.ChuiOng.transform, typeof(MeshRenderer), typeof(TextMesh)).SetActive(false);
        d.OtherMapPipe = Trigger(Make("OtherMapPipe", r, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(OtherMapPipe)));

        // blocks and what comes out of them
        d.Stone1 = Block("Stone1", r, typeof(Stone));
        d.SecretBox = Block("SecretBox", r, typeof(SecretBox));
        d.NamAn = Block("NamAn", r, typeof(NamAn));
        d.TienAn = Block("TienAn", r, typeof(TienAn));
        // Built like any block, then retagged Untagged on the Default layer and turned into a
        // trigger. This replaces the Ground tag and the solid collider that Block gave it.
        d.HiddenBox = Tag(Trigger(Block("HiddenBox", r, typeof(HiddenBox))), "Untagged", "Default");
        d.Coin = Tag(Trigger(Make("Coin", r, typeof(SpriteRenderer), typeof(BoxCollider2D))), "Coin");
        d.CoinUp = Make("CoinUp", r, typeof(SpriteRenderer), typeof(Animator), typeof(AutoSaveAnimation));
        d.ScoreUp = Make("ScoreUp", r, typeof(MeshRenderer), typeof(TextMesh), typeof(ScoreUp));
        d.CenterUp = Tag(Trigger(Make("CenterUp", r, typeof(BoxCollider2D), typeof(CenterUp))), "CenterUp");
        d.Mushroom = Tag(Make("Mushroom", r, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Mushroom)), "Mushroom");
        // The Mushroom root keeps a solid box. Its child circle is a trigger with the same tag.
        Tag(Trigger(Make("Trigger", d.Mushroom.transform, typeof(CircleCollider2D))), "Mushroom");
        d.Sao = Flyer("Sao", r, typeof(Sao), "Sao");
        d.Break = Make("Break", r, typeof(StoneBreak));
        // The four pieces sit at the corners ±0.14: Piece 1 top-left, 2 top-right, 3 bottom-right,
        // 4 bottom-left.
        var corners = new[] { new Vector2(-0.14f, 0.14f), new Vector2(0.14f, 0.14f), new Vector2(0.14f, -0.14f), new Vector2(-0.14f, -0.14f) };
        for (var i = 0; i < corners.Length; i++)
            At(Make("Piece " + (i + 1), d.Break.transform, typeof(SpriteRenderer), typeof(Rigidbody2D)), corners[i].x, corners[i].y);

        // enemies
        d.Monster1 = Walker("Monster1", r, typeof(Monster1));
        d.Monster2 = Walker("Monster2", r, typeof(Monster2));
        d.Monster3 = Walker("Monster3", r, typeof(Monster3));
        // Tagged Fire and given no Rigidbody2D. Its own collider, renderer and animator are handed
        // to the script fields just below.
        d.Monster4 = Tag(Make("Monster4", r, typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(Monster4)), "Fire", "Monster");
        var cactus = d.Monster4.GetComponent<Monster4>();
        cactus.Box = d.Monster4.GetComponent<BoxCollider2D>();
        cactus.Render = d.Monster4.GetComponent<SpriteRenderer>();
        cactus.Ani = d.Monster4.GetComponent<Animator>();
        d.Bird = Flyer("Bird", r, typeof(Bird), "Bird");
        // Bird2 and Monster6 share the Bird2 tag.
        d.Bird2 = Tag(Make("Bird2", r, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Bird2)), "Bird2", "Monster");
        d.Monster6 = Tag(Make("Monster6", r, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Monster6)), "Bird2", "Monster");
        d.SpawnFish = Make("SpawnFish", r, typeof(SpawnFish));
        d.Fish = Fire("Fish", r, typeof(Rigidbody2D));
        d.Boss1 = BossTemplate("Boss1", r, bossBullet);
        d.Boss2 = BossTemplate("Boss2", r, bossBullet);

        // traps
        d.Fire1 = Fire("Fire1", r);
        d.Fire2 = Fire("Fire2", r);
        d.FireUpDown = Fire("FireUpDown", r);
        d.FireRotate = Fire("FireRotate", r);
        d.Motor = Fire("Motor", r);
        d.EnemyBullet2 = Fire("EnemyBullet2", r);
        d.BarUpDown = Make("BarUpDown", r, typeof(Animator), typeof(UpDown));
        // The root has no collider. Only its Bar child, built by Fire, is a hurting trigger.
        Fire("Bar", d.BarUpDown.transform);

        // things to stand on
        d.Gun = Ground("Gun", r);
        d.Loxo = Ground("Loxo", r, typeof(Animator), typeof(Loxo));
        d.PlatformHorizontal = Ground("PlatformHorizontal", r, typeof(platform_horizontal));
        // Both horizontal platforms use the same script and differ only in name.
        d.PlatformHorizontalBig = Ground("PlatformHorizontalBig", r, typeof(platform_horizontal));
        d.PlatformHVertical = Ground("PlatformHVertical", r, typeof(platform_base));
        d.PlatformZigzag = Ground("PlatformZigzag", r, typeof(platform_zigzag));
        d.PlatformGravity = Ground("PlatformGravity", r, typeof(Rigidbody2D), typeof(platform_gravity));
        d.StandDestroyBlock = Ground("StandDestroyBlock", r, typeof(stand_destroy_block));
    }
}
