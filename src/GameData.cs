/*
 * Builds playable levels from Tiled-style JSON files in Resources. It spawns pooled tiles,
 * pickups, enemies, platforms and colliders as children of this object, and it writes camera
 * limits into GameController. There are two loading paths. LoadTiles followed by LoadLevel reads
 * grid maps with 0.56-unit cells and a fixed layer order. LoadModernMap reads maps with 0.32-unit
 * cells whose object layers are dispatched by name. Both paths use LoadBackground, which chooses
 * the tile art and background materials from the troll flag, Mode, CurState and CurLevel. The
 * Create helpers share the scratch field _pos and the offset _center, and RemoveAllChild recycles
 * everything parented here before a grid map is rebuilt.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

#endregion

/// <summary>
/// Shared instance reached through Singleton&lt;GameData&gt;.Instance. Its public fields are
/// prefabs and sprites set in the Inspector. Almost every method reads or writes state on
/// Singleton&lt;GameController&gt;.Instance, so GameController must exist before any loader runs.
/// </summary>
public class GameData : Singleton<GameData>
{
    [Header("Select level")] public Sprite UnLockLevelImg;

    public Sprite LockLevelImg;

    [Header("Select troll level")] public Sprite UnLockLevelTrollImg;

    public Sprite LockLevelTrollImg;

    /// <summary>
    /// Selects which branch of LoadBackground applies when the troll flag is off. A value of 3 uses
    /// the level-cycle rules and 1 uses the state/level text rules. Any other value leaves tiledMap
    /// and background at whatever they held before.
    /// </summary>
    public int Mode = 0;

    public List<GameObject> MonsterMay = new List<GameObject>();

    /// <summary>
    /// Exit pipes (OngRa true) collected by CreateChuiOng. LoadLevel clears both lists before
    /// building, so they only ever hold the pipes of the current grid map.
    /// </summary>
    public List<ChuiOng> OngRas = new List<ChuiOng>();
    /// <summary>
    /// Entry pipes (OngRa false), filled by CreateChuiOng alongside OngRas.
    /// </summary>
    public List<ChuiOng> OnVaos = new List<ChuiOng>();

    public int GachVo = 50;

    public int FishScore = 200;
    public int TienBox = 200;
    public int Bird1Score = 200;

    public int KeoScore = 200;

    public int Monster1Score = 100;
    public int Monster2Score = 100;
    public int Monster3Score = 100;
    /// <summary>
    /// Tile sprites for grid maps, loaded by LoadTiles from Maps/map{tiledMap}. CreateMap indexes
    /// this array with the tile id minus one, and elements 4, 5 and 6 become the stone sprites.
    /// </summary>
    public Sprite[] TilesImg;
    public Sprite NamTo;
    public Sprite NamDan;
    public Sprite NamMang;
    /// <summary>
    /// Map size in cells, read from the JSON "width" and "height". The grid loops, the camera
    /// limits and CreateOtherMap's walk over the flat tile array all depend on it, so it must be
    /// set before any tile is created.
    /// </summary>
    public int Width;
    public int Height;

    /// <summary>
    /// Used only for MaxLeng in LoadLevel; the camera limits and tile placement use _size instead.
    /// </summary>
    public float TiledSize = 0.56f;
    /// <summary>
    /// Current cell size in world units. LoadLevel sets it to 0.56 and LoadModernMap sets it to
    /// 0.32. CreateOtherMap and the camera limits read it, so each loader assigns it before
    /// building anything.
    /// </summary>
    private float _size = 0.56f;
    /// <summary>
    /// FinishTrans, Key, Boss and May are scene objects that the loaders move and toggle rather
    /// than spawn. CreateItem places FinishTrans and Key, and CreateMonster places Boss and shows
    /// May. LoadModernMap and ResetAll hide some of them.
    /// </summary>
    public Transform FinishTrans;
    public Transform Key;
    public Transform Boss;
    public Transform May;

    public GameObject MapTile;
    public GameObject Coin;
    public GameObject Stone1; //5
    public GameObject SecretBox; //3
    public GameObject HiddenBox;
    public GameObject Mushroom;
    public GameObject CoinUp;
    public GameObject Monster1;
    public GameObject Monster2;
    public GameObject Monster3;
    public GameObject Monster4;
    public GameObject Monster5;
    public GameObject Monster6;
    public GameObject Monster7;
    public GameObject Monster8;

    public GameObject Break; //Bar go vỡ

    public GameObject Fire1;
    public GameObject BarUpDown;
    public GameObject MLimit; //Chướng ngại vật
    public GameObject CenterUp;
    public GameObject PlayerBullet; //Đạn của Player
    public GameObject EnemyBullet; //Đạn của Monster trên mặt đất
    public GameObject Gun;

    public GameObject Fish;
    public GameObject SpawnFish;
    public GameObject Bird2;

    public GameObject Collider;

    public GameObject Fire2;
    public GameObject Loxo;
    public GameObject ChuiOng;

    public GameObject NamAn;
    public GameObject TienAn;

    public GameObject Bird;
    public GameObject Sao; //Hiện lên từ SecretBox

    public GameObject ScoreUp;

    public GameObject Firework;
    public GameObject EnemyBullet2;

    /// <summary>
    /// Box sprites whose source depends on the map style. LoadLevel copies the three stone sprites
    /// into them, while LoadModernMap takes them from the destroyblock and bonusblock sheets. The
    /// bonus, hidden and destroy-block spawners read them later.
    /// </summary>
    public Sprite ImgBoxActived;

    public Sprite ImgBoxNormal;
    public Sprite ImgWhatBox;

    [Header("Prefabs")]
    public GameObject TilePrefab;

    public GameObject ColliderPrefab;
    public GameObject TileBoxColliderPrefab; //Collider dạng hộp cho tường

    public GameObject BlockPrefabs; //Ground
    public GameObject CoinPrefabs; //Xu
    public GameObject FireUpDown; //Chướng ngại vật
    public GameObject FireRotate; //Chướng ngại vật
    public GameObject CoinBoxHidden; //Box coin ẩn
    public GameObject MushroomHiddenBox; //Box mushroom ẩn
    public GameObject MushroomBox; //Box mushroom
    public GameObject CoinBonus; //Bonus coin
    public GameObject CoinBox; //Box coin
    public GameObject StarBox; //Box star
    public GameObject Star; //Star
    public GameObject HiddenCoinBox;
    public GameObject ScoreText;
    public GameObject Pipe;

    public GameObject HuongDan;
    public GameObject BayChong;
    public GameObject GunBullet2; //Chướng ngại vật

    [Header("Other map")]
    public GameObject PlatformHorizontal;

    public GameObject PlatformHorizontalBig;
    public GameObject PlatformHVertical;
    public GameObject PlatformZigzag;
    public GameObject PlatformGravity;
    public GameObject Motor;
    public GameObject OtherMapPipe;
    public GameObject StandDestroyBlock;
    public GameObject Boss1;
    public GameObject Boss2;

    [Header("Tile")]
    public Sprite[] ImgTiles;

    /// <summary>
    /// Player start point for LoadModernMap, written by SetPlayerPosition. It keeps its previous
    /// value when a map has no "player" layer or the map file is missing.
    /// </summary>
    private Vector2 _playerInitPosition;
    /// <summary>
    /// Pipe transforms recorded by CreateOtherMapPipe for exit, fall and spawn pipes. When a map
    /// has several pipes of one type, the last one created is the one kept.
    /// </summary>
    public Transform FallTransform = null;
    public Transform ExitTransform = null;
    public Transform SpawnTransform = null;
    /// <summary>
    /// Scratch position shared by CreateMap, CreateItem and CreateMonster. Each call overwrites
    /// both components before use, so an offset applied in one case does not leak into the next
    /// cell.
    /// </summary>
    private Vector2 _pos;
    /// <summary>
    /// Offset added to every grid-map position and to pipe and polygon positions. Nothing in this
    /// class writes it, so it stays at (0,0).
    /// </summary>
    private Vector2 _center;

    /// <summary>
    /// Stone sprites set by LoadTiles from TilesImg[4], [6] and [5]. They are used for bricks, the
    /// various boxes, and LoadLevel's box sprites.
    /// </summary>
    public Sprite Stone1Sprite { get; set; }
    public Sprite Stone2Sprite { get; set; }
    public Sprite Stone3Sprite { get; set; }
    public Image Background1;
    public Image Background2;

    /// <summary>
    /// Index into BgLayer1 and BgLayer2 chosen by LoadBackground. Because it ranges from 0 to 3,
    /// both lists need at least four materials.
    /// </summary>
    public int background;
    public List<Material> BgLayer1;
    public List<Material> BgLayer2;

    [HideInInspector]
    public Vector2 ScaleLeft = new Vector2(-1f, 1f);

    [HideInInspector]
    public Vector2 ScaleRight = new Vector2(1f, 1f);

    /// <summary>
    /// Art number used by LoadTiles to build the path Maps/map{tiledMap}. LoadBackground assigns
    /// values from 1 to 5.
    /// </summary>
    public int tiledMap = 1;

    #region Load Map Mode1

    /// <summary>
    /// Chooses tiledMap and background, then applies the matching background materials. Troll
    /// levels 1 to 4 map directly to art 1–4 and background 0–3. Other modes follow the Mode
    /// branches below. The result feeds LoadTiles for grid maps and is also used by LoadModernMap.
    /// </summary>
    public void LoadBackground()
    {
        if (GameController.IsTroll)
        {
            if (Singleton<GameController>.Instance.CurLevel == 1)
            {
                tiledMap = 1;
                background = 0;
            }
            else if (Singleton<GameController>.Instance.CurLevel == 2)
            {
                tiledMap = 2;
                background = 1;
            }
            else if (Singleton<GameController>.Instance.CurLevel == 3)
            {
                tiledMap = 3;
                background = 2;
            }
            else if (Singleton<GameController>.Instance.CurLevel == 4)
            {
                tiledMap = 4;
                background = 3;
            }
            else
            {
                // Integer Random.Range excludes its upper bound, so troll levels beyond 4 get art
                // 1 to 4 and background 0 to 3, chosen independently of each other.
                tiledMap = Random.Range(1, 5);
                background = Random.Range(0, 4);
            }
        }
        else if (Mode == 3)
        {
            // CurLevel % 16 + 1 yields a position from 1 to 16 that repeats every 16 levels. For
            // example, CurLevel 5 gives 6 and background 1, CurLevel 15 gives 16 and background 3,
            // and CurLevel 16 gives 1 and background 0.
            int levelInCycle = Singleton<GameController>.Instance.CurLevel % 16 + 1;
            if (levelInCycle <= 4)
            {
                background = 0;
            }
            else if (levelInCycle <= 8)
            {
                background = 1;
            }
            else if (levelInCycle <= 12)
            {
                background = 2;
            }
            else if (levelInCycle <= 16)
            {
                background = 3;
            }
            // Every tenth level from 10 to 80 uses art 5. Otherwise levels up to 10 use art 1 and
            // all later levels use art 2. The check order matters, because level 10 would also
            // pass the "<= 10" test.
            if (Singleton<GameController>.Instance.CurLevel == 10 || Singleton<GameController>.Instance.CurLevel == 20 || Singleton<GameController>.Instance.CurLevel == 30 ||
                Singleton<GameController>.Instance.CurLevel == 40 || Singleton<GameController>.Instance.CurLevel == 50 ||
                Singleton<GameController>.Instance.CurLevel == 60 || Singleton<GameController>.Instance.CurLevel == 70 ||
                Singleton<GameController>.Instance.CurLevel == 80)
            {
                tiledMap = 5;
            }
            else if (Singleton<GameController>.Instance.CurLevel <= 10)
            {
                tiledMap = 1;
            }
            else
            {
                tiledMap = 2;
            }
        }
        else if (Mode == 1)
        {
            // Joins state and level as text, so state 2 level 1 gives "21". The tests below use
            // Contains, which matches a pair anywhere in the string, and within each if/else chain
            // the first branch that matches decides the value.
            var stateLevel = Singleton<GameController>.Instance.CurState + string.Empty + Singleton<GameController>.Instance.CurLevel;
            if (stateLevel.Contains("11") || stateLevel.Contains("21") || stateLevel.Contains("22") || stateLevel.Contains("31") || stateLevel.Contains("32") || stateLevel.Contains("41") || stateLevel.Contains("52") || stateLevel.Contains("61") || stateLevel.Contains("62") || stateLevel.Contains("71") || stateLevel.Contains("72") || stateLevel.Contains("81") || stateLevel.Contains("82") || stateLevel.Contains("83") ||
                stateLevel.Contains("51"))
            {
                tiledMap = 1;
            }
            else if (stateLevel.Contains("12") || stateLevel.Contains("42"))
            {
                tiledMap = 2;
            }
            else if (stateLevel.Contains("13") || stateLevel.Contains("23") || stateLevel.Contains("33") || stateLevel.Contains("43") || stateLevel.Contains("53") || stateLevel.Contains("63") || stateLevel.Contains("73"))
            {
                tiledMap = 3;
            }

            // Background is decided by a separate chain, so art and background can come from
            // different branches. A string that matches nothing in a chain leaves that value
            // unchanged from the previous load.
            if (stateLevel.Contains("11") || stateLevel.Contains("21") || stateLevel.Contains("22") || stateLevel.Contains("41") || stateLevel.Contains("51") || stateLevel.Contains("52") || stateLevel.Contains("71") || stateLevel.Contains("72") || stateLevel.Contains("81") || stateLevel.Contains("82") ||
                stateLevel.Contains("83"))
            {
                background = 0;
            }
            else if (stateLevel.Contains("31") || stateLevel.Contains("12") || stateLevel.Contains("32") || stateLevel.Contains("42") || stateLevel.Contains("61") || stateLevel.Contains("62"))
            {
                background = 1;
            }
            else if (stateLevel.Contains("13") || stateLevel.Contains("23") || stateLevel.Contains("33") || stateLevel.Contains("43") || stateLevel.Contains("53") || stateLevel.Contains("63") || stateLevel.Contains("73"))
            {
                background = 2;
            }

            // Character 1 is the second character of the text. With a single-digit state, that is
            // the first digit of the level: state 3 level 4 gives "34", so the override applies
            // with art 4 and background 3. The text must be at least two characters long.
            if (stateLevel[1].ToString() == "4")
            {
                tiledMap = 4;
                background = 3;
            }
        }
        // The background index must be within both material lists. Resetting the _MainTex offset
        // to zero makes each load start from an unscrolled background.
        Background1.material = BgLayer1[background];
        Background2.material = BgLayer2[background];
        Background1.material.SetTextureOffset("_MainTex", Vector2.zero);
        Background2.material.SetTextureOffset("_MainTex", Vector2.zero);
    }

    /// <summary>
    /// Calls LoadBackground first so tiledMap is current, then loads that sheet and picks the stone
    /// sprites. It must run before LoadLevel, which copies these sprites into the box sprites. The
    /// sheet needs at least seven sprites because element 6 is read.
    /// </summary>
    public void LoadTiles(int map)
    {
        LoadBackground();
        var path = "Maps/map" + tiledMap;
        TilesImg = Resources.LoadAll<Sprite>(path);
        Stone1Sprite = TilesImg[4];
        Stone2Sprite = TilesImg[6];
        Stone3Sprite = TilesImg[5];
    }

    /// <summary>
    /// Recycles every direct child of this object, which is where the map loaders parent their
    /// pieces.
    /// </summary>
    void RemoveAllChild()
    {
        while (transform.childCount > 0)
        {
            var t = transform.GetChild(0);
            // Detaching first removes the child from this transform, so childCount drops on every
            // pass and the loop ends regardless of what Recycle does with the object.
            t.SetParent(null);
            t.Recycle();
        }
    }

    /// <summary>
    /// Builds a grid map from Maps/level{map}_{level}; map 2 level 3, for example, reads
    /// Maps/level2_3. When ChuiVao is set, the map named by MapVao is used instead. Layers 0 to 2
    /// are flat id arrays for tiles, items and monsters. Layer 3 holds collider objects, and an
    /// optional layer 4 holds ChuiOng pipes.
    /// </summary>
    public void LoadLevel(int map, int level)
    {
        Singleton<GameController>.Instance.LifeView.gameObject.SetActive(true);
        var path = string.Format("Maps/level{0}_{1}", map, level);
        if (Singleton<GameController>.Instance.ChuiVao)
        {
            path = "Maps/" + Singleton<GameController>.Instance.MapVao;
        }

        var spDestroyBlock = Resources.LoadAll<Sprite>("OtherMapImages/destroyblock_new");
        var spBonusBlock = Resources.LoadAll<Sprite>("OtherMapImages/bonusblock");

        // Box sprites come from the current stone sprites, so LoadTiles must already have run for
        // this map.
        ImgBoxNormal = Stone1Sprite;
        ImgBoxActived = Stone3Sprite;
        ImgWhatBox = Stone2Sprite;

        OngRas.Clear();
        OnVaos.Clear();

        // Previous pieces are recycled before new ones are spawned, so objects from the old map
        // never mix with the new ones under this transform.
        RemoveAllChild();

        // Resources.Load returns null when no asset matches the path, and reading .text would then
        // throw, so the path must name an existing TextAsset.
        var jsonStr = Resources.Load<TextAsset>(path).text;
        var jsonObj = JSON.Parse(jsonStr);
        Width = Convert.ToInt32(jsonObj["width"].Value);
        Height = Convert.ToInt32(jsonObj["height"].Value);

        // Restores the grid cell size in case LoadModernMap last set it to 0.32.
        _size = 0.56f;
        Singleton<GameController>.Instance.LengMove = 0;

        // MinX is half the view width minus half a cell; aspect 1.5 and size 5 give 7.5 - 0.28 =
        // 7.22. With Width 100, MaxX is 56 - 7.22 - 0.56 = 48.22. With Height 15, MinY is -8.4 + 5
        // + 0.28 = -3.12. Rows run downward from y 0, which is why MaxY is 0.
        Singleton<GameController>.Instance.MinX = Singleton<GameController>.Instance.GameCamera.aspect * Singleton<GameController>.Instance.GameCamera.orthographicSize - _size / 2;
        Singleton<GameController>.Instance.MaxX = Width * _size - Singleton<GameController>.Instance.MinX - _size;
        Singleton<GameController>.Instance.MinY = -Height * _size + Singleton<GameController>.Instance.GameCamera.orthographicSize + _size / 2;
        Singleton<GameController>.Instance.MaxY = 0;
        // MaxLeng is the map width minus the full view width, measured with Camera.main rather
        // than GameCamera.
        Singleton<GameController>.Instance.MaxLeng = Width * TiledSize - 2 * Camera.main.orthographicSize * Camera.main.aspect;

        var layers = jsonObj["layers"];
        // The arrays are row-major, so cell (i, j) sits at index i * Width + j. Each layer array
        // must therefore hold at least Width * Height entries.
        for (var i = 0; i < Height; i++)
        {
            for (var j = 0; j < Width; j++)
            {
                CreateMap(i, j, layers[0]["data"][(i * Width + j)].Value);
                CreateItem(i, j, layers[1]["data"][(i * Width + j)].Value);
                CreateMonster(i, j, layers[2]["data"][(i * Width + j)].Value);
            }
        }

        // Layer 3 must exist. The pipe layer is read only when the file has five or more layers.
        CreateCollider(layers[3]["objects"]);

        if (layers.Count >= 5)
        {
            CreateChuiOng(layers[4]["objects"]);
        }
    }

    /// <summary>
    /// Clears the map and hides the finish, player and May. Objects that CreateMushroom,
    /// CreateCoinUp and CreateBreak parented to GameController are not children of this object, so
    /// they are not recycled here.
    /// </summary>
    public void ResetAll()
    {
        RemoveAllChild();
        FinishTrans.gameObject.SetActive(false);
        Singleton<GameController>.Instance.Player.gameObject.SetActive(false);
        Singleton<GameData>.Instance.May.gameObject.SetActive(false);
    }

    /// <summary>
    /// Turns each rectangle object into a ChuiOng trigger. Sizes and positions are pixels divided
    /// by 100, and the rectangle's top-left origin is moved to its centre so the collider covers
    /// the drawn area.
    /// </summary>
    public void CreateChuiOng(JSONNode objects)
    {
        foreach (var obj in objects.Childs)
        {
            var item = ChuiOng.Spawn();
            item.transform.SetParent(transform);
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            float w = (float) Convert.ToDouble(obj["width"].Value);
            float h = (float) Convert.ToDouble(obj["height"].Value);

            item.GetComponent<BoxCollider2D>().size = new Vector3(w / 100f, h / 100f);
            item.name = "ChuiOng";
            // Example: x 560, y 112, w 112, h 56 gives a centre x of 5.6 - 0.28 + 0.56 = 5.88 and
            // a centre y of -1.12 + 0.28 - 0.28 = -1.12. The 0.28 aligns pixel origins with cell
            // centres at multiples of 0.56.
            item.transform.localPosition = new Vector3(x / 100f - 0.28f + _center.x + w / 100f / 2, -y / 100f + 0.28f + _center.y - h / 100f / 2);
            var ongchui = item.GetComponent<ChuiOng>();
            // The Level text decides the pipe's role. Text containing "toi" is tested first and
            // makes an entry pipe; otherwise text containing "ra" makes an exit pipe. Text
            // matching neither leaves Map unset and adds the pipe to neither list.
            var mapName = obj["properties"]["Level"].Value;
            if (mapName.Contains("toi"))
            {
                mapName = mapName.Replace("toi_", string.Empty);
                ongchui.Map = mapName;
                ongchui.OngRa = false;
                OnVaos.Add(ongchui);
                if (mapName.Contains("_"))
                {
                    var child = ongchui.transform.GetChild(0);
                    // The label is the part before the first underscore once "level" is removed;
                    // "toi_level3_2" becomes "level3_2" and then shows "3".
                    child.GetComponent<TextMesh>().text = mapName.Replace("level", string.Empty).Split('_')[0];
                    child.gameObject.SetActive(true);
                }
                if (Singleton<GameController>.Instance.ChuiVao)
                {
                    // Inside a map entered through a pipe the label is hidden, even if it was just
                    // switched on above.
                    ongchui.transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            else if (mapName.Contains("ra"))
            {
                mapName = mapName.Replace("ra_", string.Empty);
                ongchui.Map = mapName;
                ongchui.OngRa = true;
                OngRas.Add(ongchui);
            }

            //Đánh dấu Ống nằm ngang
            ongchui.OngNgang = false;
            // Only the presence of the Ngang property matters; its value is never read.
            if (obj["properties"]["Ngang"] != null)
            {
                ongchui.OngNgang = true;
            }
        }
    }

    /// <summary>
    /// Uses only objects that have a "polygon" array; other objects in the layer are skipped. Point
    /// values are relative to the object's origin, divided by 100 and negated in y. They are parsed
    /// with Convert.ToInt32, so each must be an integer string.
    /// </summary>
    private void CreateCollider(JSONNode objects)
    {
        foreach (var obj in objects.Childs)
        {
            if (obj["polygon"] != null)
            {
                var item = Collider.Spawn();
                item.transform.SetParent(transform);

                List<Vector2> points = new List<Vector2>();
                float x = (float) Convert.ToDouble(obj["x"].Value);
                float y = (float) Convert.ToDouble(obj["y"].Value);
                item.name = "polygon";
                var polygonCollider = item.GetComponent<PolygonCollider2D>();
                foreach (var p in obj["polygon"].Childs)
                {
                    points.Add(new Vector2(Convert.ToInt32((string) p["x"]) / 100f, -Convert.ToInt32((string) p["y"]) / 100f));
                }
                polygonCollider.points = points.ToArray();
                // The object origin is shifted by half a cell (0.28) so that it lines up with tile
                // centres, which sit at multiples of 0.56.
                item.transform.localPosition = new Vector3(x / 100f - 0.28f + _center.x, -y / 100f + 0.28f + _center.y);
                item.layer = LayerMask.NameToLayer("Ground");
                item.tag = "Ground";
            }
        }
    }

    /// <summary>
    /// Spawns one tile sprite for a non-empty cell. The id is 1-based, so id 1 uses TilesImg[0],
    /// and ids beyond the sheet length would throw.
    /// </summary>
    public void CreateMap(int r, int c, string id)
    {
        if (id != "0")
        {
            _pos.y = -r * 0.56f + _center.y;
            _pos.x = c * 0.56f + _center.x;
            var obj = MapTile.Spawn(_pos);
            obj.transform.SetParent(transform);
            var tileRenderer = obj.GetComponent<SpriteRenderer>();
            tileRenderer.sprite = TilesImg[Convert.ToInt32(id) - 1];
            // These ids draw at sorting order 10, in front of other sprites. All other tiles draw
            // at -100, behind everything.
            if (id == "15" || id == "16" || id == "22" || id == "23" || id == "52" || id == "53" || id == "59" || id == "60")
            {
                tileRenderer.sortingOrder = 10;
            }
            else
            {
                tileRenderer.sortingOrder = -100;
            }
            obj.name = "GroundImg";
        }
    }

    /// <summary>
    /// Maps an item-layer id to a spawned prefab and sets its sprite, name and box type. Ids not
    /// listed create nothing. Some ids move existing objects instead of spawning, so item stays
    /// null for them and nothing is reparented.
    /// </summary>
    public void CreateItem(int r, int c, string id)
    {
        if (id != "0")
        {
            _pos.y = -r * 0.56f + _center.y;
            _pos.x = c * 0.56f + _center.x;
            GameObject item = null;
            switch (id)
            {
                case "26":
                    item = Coin.Spawn(_pos);
                    item.name = "Coin";
                    break;
                case "5":
                    item = Stone1.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    item.name = "Brick";
                    break;
                case "7":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    item.name = "CoinSecret";
                    // Grid ids 7, 38 and 18 set SecretBox Type to 1, 2 and 3. CreateBonusBox uses
                    // the same three types for its coin, mush and star entries.
                    item.GetComponent<SecretBox>().Type = 1;
                    break;
                case "24":
                    // The Loxo is placed half a cell (0.28) below the cell centre.
                    item = Loxo.Spawn(_pos - new Vector2(0, 0.28f));
                    item.name = "Loxo";
                    break;
                case "38":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    item.name = "Mushroom";
                    item.GetComponent<SecretBox>().Type = 2;
                    break;
                case "36":
                    item = TienAn.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    item.name = "TienAn";
                    break;
                case "37":
                    item = NamAn.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    item.name = "NamMangAnGach";
                    item.GetComponent<NamAn>().NamMang = true;
                    break;

                case "50":
                    item = NamAn.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    item.name = "NamToAnGach";
                    item.GetComponent<NamAn>().NamMang = false;
                    break;

                case "33":
                    item = Gun.Spawn(_pos);
                    item.name = "Gun";
                    break;
                case "46":
                    item = HiddenBox.Spawn(_pos);
                    item.name = "HiddenBox_Mushroom";
                    // Grid ids 46, 17 and 40 set HiddenBox Type to 1, 2 and 3. CreateHiddenBlocks
                    // uses the same types 1 and 2 for its mush and coin entries.
                    item.GetComponent<HiddenBox>().Type = 1;
                    break;
                case "17":
                    item = HiddenBox.Spawn(_pos);
                    item.name = "HiddenBox_Coin";
                    item.GetComponent<HiddenBox>().Type = 2;
                    break;
                case "40":
                    item = HiddenBox.Spawn(_pos);
                    item.name = "HiddenBox_Sao";
                    item.GetComponent<HiddenBox>().Type = 3;
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone1Sprite;
                    // Unlike the other hidden boxes, this one is solid: it is a non-trigger
                    // collider on the Ground layer and shows the stone sprite.
                    item.GetComponent<BoxCollider2D>().isTrigger = false;
                    item.gameObject.layer = LayerMask.NameToLayer("Ground");
                    break;
                case "18":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = Stone2Sprite;
                    item.name = "Sao";
                    item.GetComponent<SecretBox>().Type = 3;
                    break;
                case "45":
                    // Id 45 marks the player start; it moves the player and spawns nothing.
                    Singleton<GameController>.Instance.Player.transform.position = _pos;
                    break;
                case "41":
                    item = MLimit.Spawn(_pos);
                    item.name = "MLimit";
                    break;
                case "58":
                    item = Fire2.Spawn(_pos);
                    item.name = "MLimit";
                    break;
                case "42":
                    item = MLimit.Spawn(_pos);
                    item.name = "MLimit";
                    break;
                case "32":
                    item = BarUpDown.Spawn(_pos);
                    item.name = "BarUpDown";
                    break;
                case "31":
                    FinishTrans.gameObject.SetActive(true);
                    // Lowers the finish by 0.84, one and a half cells of 0.56, below the marked
                    // cell. The next call overwrites _pos, so the shift does not carry over.
                    _pos.y -= 0.84000003f;
                    FinishTrans.position = _pos;
                    break;
                case "34":
                    item = Fire1.Spawn(_pos);
                    item.name = "Fire1";
                    break;
                case "62":
                    // Id 62 places the Key, which is a scene object and is not parented here.
                    Key.gameObject.SetActive(true);
                    Key.position = _pos;
                    break;
                case "48":
                    item = EnemyBullet2.Spawn(_pos);
                    item.name = "EnemyBullet2";
                    break;
            }

            if (item != null)
            {
                item.transform.SetParent(transform);
            }
        }
    }

    /// <summary>
    /// Maps a monster-layer id to a spawned enemy. Boss and May are scene objects that are moved or
    /// shown rather than spawned.
    /// </summary>
    public void CreateMonster(int r, int c, string id)
    {
        if (id != "0")
        {
            _pos.y = -r * 0.56f + _center.y;
            _pos.x = c * 0.56f + _center.x;
            GameObject item = null;
            switch (id)
            {
                case "19":
                    item = Monster1.Spawn(_pos);
                    item.name = "Monster1";
                    break;
                case "20":
                    item = Bird.Spawn(_pos);
                    item.name = "Bird";
                    break;
                case "28":
                    item = Monster2.Spawn(_pos);
                    item.name = "Monster2";
                    break;
                case "27":
                    item = Monster3.Spawn(_pos);
                    item.name = "Monster3";
                    break;
                case "21":
                    // Monster4 is shifted half a cell right and one full cell down from its marked
                    // cell.
                    _pos.x += 0.28f;
                    _pos.y -= 0.56f;
                    item = Monster4.Spawn(_pos);
                    item.name = "Monster4";
                    break;
                case "63":
                    item = SpawnFish.Spawn(_pos);
                    item.name = "Spawn";
                    break;
                case "55":
                    item = Bird2.Spawn(_pos);
                    item.name = "Bird2";
                    // Bird2 also receives its spawn point through Init, after being spawned at the
                    // same position.
                    item.GetComponent<Bird2>().Init(_pos);
                    break;
                case "57":
                    Boss.gameObject.SetActive(true);
                    Boss.position = _pos;
                    break;
                case "14":
                    // May is only shown, not moved, so it keeps its scene position.
                    May.gameObject.SetActive(true);
                    break;
            }

            if (item != null)
            {
                item.transform.SetParent(transform);
            }
        }
    }

    /// <summary>
    /// Spawns a mushroom at runtime and forwards type to Mushroom.Init. It is parented to
    /// GameController, so RemoveAllChild does not recycle it.
    /// </summary>
    public void CreateMushroom(Vector2 pos, int type)
    {
        var item = Mushroom.Spawn(pos);
        item.GetComponent<Mushroom>().Init(type);
        item.transform.SetParent(Singleton<GameController>.Instance.transform);
    }

    public void CreateSao(Vector2 pos, int type)
    {
        // The star appears one cell (0.56) above pos. It is parented here, so the next map clear
        // recycles it.
        var item = Sao.Spawn(pos + new Vector2(0, 0.56f));
        item.transform.SetParent(transform);
    }

    public void CreateCoinUp(Vector2 pos)
    {
        // Parented to GameController like the mushroom, so RemoveAllChild leaves it alone.
        var item = CoinUp.Spawn(pos);
        item.transform.SetParent(Singleton<GameController>.Instance.transform);
    }

    /// <summary>
    /// Spawns the break effect under GameController and awards 50 points through CreateScoreUp.
    /// </summary>
    public void CreateBreak(Vector2 pos)
    {
        var item = Break.Spawn(pos);
        item.transform.SetParent(Singleton<GameController>.Instance.transform);
        CreateScoreUp(pos, 50);
    }

    public void CreateCenterUp(Vector2 pos)
    {
        var item = CenterUp.Spawn(pos);
        // Not reparented, so it stays wherever Spawn left it; Active is called immediately after
        // spawning.
        item.GetComponent<CenterUp>().Active();
    }

    /// <summary>
    /// Adds the score to GameController before refreshing the display, so the popup shows the
    /// amount gained while the total already includes it. When addCoin is true, the player is also
    /// credited with a coin through PlayerHitCoin.
    /// </summary>
    public void CreateScoreUp(Vector2 pos, int score, bool addCoin = false)
    {
        Singleton<GameController>.Instance.Score += score;
        Singleton<GameController>.Instance.SetScore();
        var item = ScoreUp.Spawn();
        item.GetComponent<ScoreUp>().Init(pos, score.ToString());
        if (addCoin)
        {
            Singleton<GameController>.Instance.PlayerHitCoin();
        }
    }

    public void CreateTextUp(Vector2 pos, string text)
    {
        // Same popup as CreateScoreUp, but it shows arbitrary text and leaves the score unchanged.
        var item = ScoreUp.Spawn();
        item.GetComponent<ScoreUp>().Init(pos, text);
    }

    public void CongDiem(int diem)
    {
    }

    #endregion

    #region Level Mode3

    /// <summary>
    /// Builds a map from OtherMaps/level{level} using 0.32-unit cells. It first resets the UI and
    /// the scene objects, then creates tile layers and object layers, and finally places the
    /// player. If the file is missing, nothing is built, but the player is still activated at the
    /// last stored start point.
    /// </summary>
    public void LoadModernMap(int level)
    {
        Singleton<GameController>.Instance.LifeView.gameObject.SetActive(false);
        LoadBackground();
        SoundController.Instance.PlayBackgroundSound(SoundController.Instance.BgSound2, true);
        May.gameObject.SetActive(false);
        Boss.gameObject.SetActive(false);
        Key.gameObject.SetActive(false);
        ManagerAds.HideBanner();
        _size = 0.32f;
        var path = string.Format("OtherMaps/level{0}", level);
        var o = Resources.Load<TextAsset>(path);
        if (o != null)
        {
            var jsonObj = JSON.Parse(o.text);
            Width = jsonObj["width"].AsInt;
            Height = jsonObj["height"].AsInt;
            //Tilesets
            var tileset = jsonObj["tilesets"][0]["image"].Value;
            tileset = tileset.Replace(".png", string.Empty);
            ImgTiles = Resources.LoadAll<Sprite>(string.Format("OtherMaps/{0}", tileset));
            //Sprite destroy block
            var spDestroyBlock = Resources.LoadAll<Sprite>("OtherMapImages/destroyblock_new");
            var spBonusBlock = Resources.LoadAll<Sprite>("OtherMapImages/bonusblock");
            // The destroyblock sheet needs at least two sprites and the bonusblock sheet at least
            // one.
            ImgBoxNormal = spDestroyBlock[0];
            ImgBoxActived = spDestroyBlock[1];
            ImgWhatBox = spBonusBlock[0];
            // Same limit formulas as in LoadLevel, but using 0.32 for _size. With aspect 1.5, size
            // 5 and Width 200, MinX is 7.34 and MaxX is 64 - 7.34 - 0.32 = 56.34.
            Singleton<GameController>.Instance.MinX = Singleton<GameController>.Instance.GameCamera.aspect * Singleton<GameController>.Instance.GameCamera.orthographicSize - _size / 2;
            Singleton<GameController>.Instance.MaxX = Width * _size - Singleton<GameController>.Instance.MinX - _size;
            Singleton<GameController>.Instance.MinY = -Height * _size + Singleton<GameController>.Instance.GameCamera.orthographicSize + _size / 2;
            Singleton<GameController>.Instance.MaxY = 0;
            var jsonArray = jsonObj["layers"].AsArray;
            var count = jsonArray.Count;
            var orderInLayer = 0;
            // Layers 0 to 2 must exist. Tile layers among them get decreasing sorting orders: if
            // all three are tile layers, layer 2 gets 0, layer 1 gets -1 and layer 0 gets -2. If
            // layer 2 is not a tile layer, layer 1 gets 0 instead. Higher-index layers therefore
            // draw in front.
            if (jsonArray[2]["type"].Value == "tilelayer")
            {
                CreateOtherMap(jsonArray[2]["data"]);
                orderInLayer--;
            }
            if (jsonArray[1]["type"].Value == "tilelayer")
            {
                CreateOtherMap(jsonArray[1]["data"], orderInLayer);
                orderInLayer--;
            }
            if (jsonArray[0]["type"].Value == "tilelayer")
            {
                CreateOtherMap(jsonArray[0]["data"], orderInLayer);
            }
            // Object layers are dispatched by their name in file order, so creation order follows
            // the file. Names not listed are ignored, and a name that appears twice is processed
            // twice.
            for (var i = 0; i < count; i++)
            {
                switch (jsonArray[i]["name"].Value)
                {
                    case "physics":
                        CreateBoxCollider(jsonArray[i]["objects"]);
                        break;
                    case "coins":
                        CreateCoinOtherMap(jsonArray[i]["objects"]);
                        break;
                    case "player":
                        SetPlayerPosition(jsonArray[i]["objects"]);
                        break;
                    case "enemies":
                        CreateMonsterOtherMap(jsonArray[i]["objects"]);
                        break;
                    case "destroyable_blocks":
                        CreateDestroyBlock(jsonArray[i]["objects"]);
                        break;
                    case "bonus_blocks":
                        CreateBonusBox(jsonArray[i]["objects"]);
                        break;
                    case "hidden_blocks":
                        CreateHiddenBlocks(jsonArray[i]["objects"]);
                        break;
                    case "platform_horizontal":
                        CreatePlatformHorizontal(jsonArray[i]["objects"]);
                        break;
                    case "platform_vertical":
                        CreatePlatformVertical(jsonArray[i]["objects"]);
                        break;
                    case "platform_vertical_multiple":
                        CreatePlatformVerticalMultiple(jsonArray[i]["objects"]);
                        break;
                    case "platform_zigzag":
                        CreatePlatformZigzag(jsonArray[i]["objects"]);
                        break;
                    case "platform_gravity":
                        CreatePlatformGravity(jsonArray[i]["objects"]);
                        break;
                    case "platform_motor":
                        CreatePlatformMotor(jsonArray[i]["objects"]);
                        break;
                    case "platform_motor_big":
                        CreatePlatformMotorBig(jsonArray[i]["objects"]);
                        break;
                    case "trap":
                        CreateTrapCollider(jsonArray[i]["objects"]);
                        break;
                    case "trampoline":
                        CreatePlatformTrampoline(jsonArray[i]["objects"]);
                        break;
                    case "hidden_bonus_level":
                        CreateOtherMapPipe(jsonArray[i]["objects"]);
                        break;
                    case "finish":
                        CreateFinish(jsonArray[i]["objects"]);
                        break;
                    case "stand_destroy_blocks":
                        CreateStandDestroyBlocks(jsonArray[i]["objects"]);
                        break;
                    case "enemies_obstacles":
                        CreateEnemiesObstacles(jsonArray[i]["objects"]);
                        break;
                }
            }
        }

        // The player is placed only after all layers are read, so the player layer's position has
        // already been stored by SetPlayerPosition.
        Singleton<GameController>.Instance.Player.Trans.position = _playerInitPosition;
        Singleton<GameController>.Instance.Player.gameObject.SetActive(true);
        Singleton<GameController>.Instance.Player.isPlaying = true;
        Singleton<GameController>.Instance.Player.SetChild();
        // A pending continue overrides the start point with the saved CheckPoint and gives two
        // units of protection. The flag is cleared first so this applies once per continue.
        if (ContinuePage.Watched)
        {
            ContinuePage.Watched = false;
            Singleton<GameController>.Instance.Player.transform.position = Singleton<GameController>.Instance.CheckPoint;
            Singleton<GameController>.Instance.Player.ShowProtect(2);
        }
    }

    /// <summary>
    /// Converts object pixels to units by dividing by 100, negating y, and shifting half a 0.32
    /// cell; x 320, y 640 becomes (3.04, -6.24). Every object overwrites the stored start, so the
    /// last object wins, and an empty layer keeps the previous value.
    /// </summary>
    public void SetPlayerPosition(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        Vector2 initPos;
        for (var i = 0; i < count; i++)
        {
            var obj = objects[i];
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            _playerInitPosition = initPos;
        }
    }

    /// <summary>
    /// Places MLimit markers named LimitMonster at each object's point, converted the same way as
    /// in SetPlayerPosition.
    /// </summary>
    private void CreateEnemiesObstacles(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = MLimit.Spawn(transform);
            var obj = objects[i];
            item.name = "LimitMonster";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.transform.localPosition = initPos;
        }
    }

    /// <summary>
    /// The block receives its position through Init rather than having it set directly.
    /// </summary>
    public void CreateStandDestroyBlocks(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = StandDestroyBlock.Spawn(transform);
            var obj = objects[i];
            item.name = "StandDestroyBlock";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<stand_destroy_block>().Init(initPos);
        }
    }

    /// <summary>
    /// Hides the finish first, so a map whose finish layer is empty ends with no finish shown. When
    /// the layer has objects, only the first one is used.
    /// </summary>
    public void CreateFinish(JSONNode objects)
    {
        FinishTrans.gameObject.SetActive(false);
        var jsonArray = objects.AsArray;
        if (jsonArray.Count > 0)
        {
            var obj = jsonArray[0];
            float x = (float) Convert.ToDouble(obj["x"].Value) / 100f - 0.16f;
            float y = -(float) Convert.ToDouble(obj["y"].Value) / 100f + 0.16f;
            FinishTrans.position = new Vector3(x, y);
            FinishTrans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    ///     Level mode3
    /// </summary>
    /// <param name="objects"></param>
    public void CreateOtherMapPipe(JSONNode objects)
    {
        // Closes the pause panel if it is open and marks the player as playing before any pipes
        // are spawned.
        if (Singleton<GameController>.Instance.Pause.activeInHierarchy)
        {
            Singleton<GameController>.Instance.Pause.SetActive(false);
        }
        Singleton<GameController>.Instance.Player.isPlaying = true;
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = OtherMapPipe.Spawn(transform);
            var obj = objects[i];
            item.name = "OtherMapPipe";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            PipeType pipeType;
            // Property "1" sets the pipe type. Missing or unknown values fall back to enter, which
            // records no transform.
            switch ((string) obj["properties"]["1"])
            {
                case "exit":
                    pipeType = PipeType.exit;
                    ExitTransform = item.transform;
                    break;
                case "fall":
                    pipeType = PipeType.fall;
                    FallTransform = item.transform;
                    break;
                case "enter":
                    pipeType = PipeType.enter;
                    break;
                case "spawn":
                    pipeType = PipeType.spawn;
                    SpawnTransform = item.transform;
                    break;
                default:
                    pipeType = PipeType.enter;
                    break;
            }
            item.GetComponent<OtherMapPipe>().Init(initPos, pipeType);
        }
    }

    /// <summary>
    /// Spawns Loxo trampolines one 0.32 cell below their converted object point.
    /// </summary>
    public void CreatePlatformTrampoline(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = Loxo.Spawn(transform);
            var obj = objects[i];
            item.name = "Loxo";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f - 0.32f;
            item.transform.localPosition = initPos;
            item.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Uses the horizontal platform prefab with Radius 2 and sets it up with InitBig.
    /// CreatePlatformMotorBig uses its own prefab and leaves the radius as the prefab has it.
    /// </summary>
    public void CreatePlatformMotor(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformHorizontal.Spawn(transform);
            var obj = objects[i];
            item.name = "Motor";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_horizontal>().Radius = 2;
            item.GetComponent<platform_base>().InitBig(initPos);
        }
    }

    /// <summary>
    /// Spawns the big platform prefab and sets it up with InitBig at the converted point.
    /// </summary>
    public void CreatePlatformMotorBig(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformHorizontalBig.Spawn(transform);
            var obj = objects[i];
            item.name = "MotorBig";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_base>().InitBig(initPos);
        }
    }

    /// <summary>
    /// Gravity platforms are set up through their own Init with the converted point.
    /// </summary>
    public void CreatePlatformGravity(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformGravity.Spawn(transform);
            var obj = objects[i];
            item.name = "Platformgravity";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_gravity>().Init(initPos);
        }
    }

    /// <summary>
    /// Zigzag platforms are set up through their own Init with the converted point.
    /// </summary>
    public void CreatePlatformZigzag(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformZigzag.Spawn(transform);
            var obj = objects[i];
            item.name = "PlatformZigzag";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_zigzag>().Init(initPos);
        }
    }

    /// <summary>
    /// Vertical platforms are set up through platform_base.Init.
    /// </summary>
    public void CreatePlatformVertical(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformHVertical.Spawn(transform);
            var obj = objects[i];
            item.name = "PlatformVertical";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_base>().Init(initPos);
        }
    }

    /// <summary>
    /// Handled the same way as single vertical platforms: same prefab and same Init, with only the
    /// object name different.
    /// </summary>
    public void CreatePlatformVerticalMultiple(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformHVertical.Spawn(transform);
            var obj = objects[i];
            item.name = "PlatformVerticalMultiple";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.GetComponent<platform_base>().Init(initPos);
        }
    }

    /// <summary>
    /// Property "1" set to "12" gives Radius 4 and "14" gives 2.8. Any other value keeps the
    /// prefab's radius.
    /// </summary>
    public void CreatePlatformHorizontal(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var item = PlatformHorizontal.Spawn(transform);
            var obj = objects[i];
            item.name = "PlatformHorizontal";
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            var properties = obj["properties"]["1"].Value;
            if (properties=="12")
            {
                item.GetComponent<platform_horizontal>().Radius = 4;
            }
            else if (properties == "14")
            {
                item.GetComponent<platform_horizontal>().Radius = 2.8f;
            }
            item.GetComponent<platform_base>().Init(initPos);
        }
    }

    /// <summary>
    /// Spawns invisible hidden boxes. Type 2 is coin and type 1 is mushroom. Entries with any other
    /// property are skipped.
    /// </summary>
    public void CreateHiddenBlocks(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            GameObject item = null;
            var obj = objects[i];
            switch (obj["properties"]["1"].Value)
            {
                case "coin":
                    // The spawn position comes from whatever _pos last held; the localPosition set
                    // after reparenting decides the final location.
                    item = HiddenBox.Spawn(_pos);
                    item.name = "HiddenBox_Coin";
                    item.GetComponent<HiddenBox>().Type = 2;
                    break;
                case "mush":
                    item = HiddenBox.Spawn(_pos);
                    item.name = "HiddenBox_Mushroom";
                    item.GetComponent<HiddenBox>().Type = 1;
                    break;
            }
            if (item == null)
            {
                continue;
            }
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.transform.SetParent(transform);
            item.transform.localPosition = initPos;
            // Clearing the sprite leaves the box with no visible image.
            item.GetComponentInChildren<SpriteRenderer>().sprite = null;
        }
    }

    /// <summary>
    /// Creates bonus boxes that all show ImgWhatBox. The box's Type (1 coin, 2 mushroom, 3 star)
    /// comes from property "1"; unknown values create nothing.
    /// </summary>
    public void CreateBonusBox(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            GameObject item = null;
            var obj = objects[i];
            switch (obj["properties"]["1"].Value)
            {
                case "coin":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = ImgWhatBox;
                    item.name = "CoinSecret";
                    item.GetComponent<SecretBox>().Type = 1;
                    break;
                case "mush":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = ImgWhatBox;
                    item.name = "Mushroom";
                    item.GetComponent<SecretBox>().Type = 2;
                    break;
                case "star":
                    item = SecretBox.Spawn(_pos);
                    item.GetComponentInChildren<SpriteRenderer>().sprite = ImgWhatBox;
                    item.name = "Sao";
                    item.GetComponent<SecretBox>().Type = 3;
                    break;
            }
            // item is null when the property was not recognised, so only created boxes are
            // positioned and parented.
            if (item)
            {
                float x = (float) Convert.ToDouble(obj["x"].Value);
                float y = (float) Convert.ToDouble(obj["y"].Value);
                Vector2 initPos;
                initPos.x = x / 100f - 0.16f;
                initPos.y = -y / 100f + 0.16f;
                item.transform.SetParent(transform);
                item.transform.localPosition = initPos;
            }
        }
    }

    /// <summary>
    /// Places breakable bricks using the Stone1 prefab and ImgBoxNormal. It depends on
    /// LoadModernMap having set that sprite beforehand.
    /// </summary>
    public void CreateDestroyBlock(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var obj = objects[i];

            var item = Stone1.Spawn(transform);
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            item.name = "5";
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.transform.localPosition = initPos;
            item.GetComponentInChildren<SpriteRenderer>().sprite = ImgBoxNormal;
            item.name = "Brick";
        }
    }

    /// <summary>
    /// Chooses an enemy prefab by property "1". Most enemies are positioned by the shared block at
    /// the end. A few set their own position and then clear item so that block skips them.
    /// </summary>
    public void CreateMonsterOtherMap(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            GameObject item = null;
            var obj = objects[i];
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            switch (obj["properties"]["1"].Value)
            {
                case "worm":
                    item = Monster1.Spawn(transform);
                    item.name = "Monster1";
                    break;
                case "snail":
                    item = Monster2.Spawn(transform);
                    item.name = "Monster2";
                    break;
                case "cactus":
                    item = Monster4.Spawn(transform);
                    item.name = "Monster4";
                    // Subtracting -0.04 moves the cactus 0.04 to the right; it is also raised by
                    // 0.36 from the converted point.
                    initPos.x -= -0.03999999f;
                    initPos.y += 0.35999998f;
                    item.transform.localPosition = initPos;
                    item = null;
                    break;
                case "frog":
                    item = Monster3.Spawn(transform);
                    item.name = "Monster3";
                    break;
                case "vbird":
                    item = Monster6.Spawn(transform);
                    item.name = "Monster6";
                    item.transform.localPosition = initPos;
                    // SetPosition is called only after the bird has been placed at its point.
                    item.GetComponent<Monster6>().SetPosition();
                    item = null;
                    break;
                case "saw":
                    item = Motor.Spawn(transform);
                    item.name = "Saw";
                    break;
                case "fireball":
                    item = FireUpDown.Spawn(transform);
                    item.name = "fireball";
                    item.transform.localPosition = initPos;
                    break;
                case "chain":
                    item = FireRotate.Spawn(transform);
                    item.name = "fireRotate";
                    item.transform.localPosition = initPos;
                    break;
                case "skeleton":
                    // Only a property "2" value of exactly "1" gives Boss1; any other value gives
                    // Boss2.
                    if (obj["properties"]["2"].Value=="1")
                    {
                        item = Boss1.Spawn(transform);
                        item.name = "Boss1";
                    }
                    else
                    {
                        item = Boss2.Spawn(transform);
                        item.name = "Boss2";
                    }
                    item.transform.localPosition = initPos;
                    break;
            }
            if (item)
            {
                item.transform.localPosition = initPos;
            }
        }
    }

    /// <summary>
    /// Places one coin at each object's converted point.
    /// </summary>
    public void CreateCoinOtherMap(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var obj = objects[i];
            var item = Coin.Spawn(transform);
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            item.name = "Coin";
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f;
            initPos.y = -y / 100f + 0.16f;
            item.transform.localPosition = initPos;
        }
    }

    /// <summary>
    /// Builds damaging trigger zones. Each rectangle's top-left pixel origin is moved to its
    /// centre. For example, x 64, y 320, w 64, h 32 gives size (0.64, 0.32) and a centre of (0.64 -
    /// 0.16 + 0.32, -3.2 + 0.16 - 0.16) = (0.8, -3.2). Each zone is placed on the Monster layer and
    /// tagged Fire.
    /// </summary>
    public void CreateTrapCollider(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var obj = objects[i];
            var item = TileBoxColliderPrefab.Spawn(transform);
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            float w = (float) Convert.ToDouble(obj["width"].Value) / 100f;
            float h = (float) Convert.ToDouble(obj["height"].Value) / 100f;
            item.name = "Trap";
            var box = item.GetComponent<BoxCollider2D>();
            box.isTrigger = true;
            box.size = new Vector2(w, h);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f + box.size.x / 2;
            initPos.y = -y / 100f + 0.16f - box.size.y / 2;
            item.transform.localPosition = initPos;
            item.layer = LayerMask.NameToLayer("Monster");
            item.tag = "Fire";
        }
    }

    /// <summary>
    /// Builds solid ground boxes with the same rectangle-to-centre conversion as
    /// CreateTrapCollider, but as non-trigger colliders on the Ground layer, tagged Ground.
    /// </summary>
    public void CreateBoxCollider(JSONNode objects)
    {
        var jsonObj = objects.AsArray;
        var count = jsonObj.Count;
        for (var i = 0; i < count; i++)
        {
            var obj = objects[i];
            var item = TileBoxColliderPrefab.Spawn(transform);
            float x = (float) Convert.ToDouble(obj["x"].Value);
            float y = (float) Convert.ToDouble(obj["y"].Value);
            float w = (float) Convert.ToDouble(obj["width"].Value) / 100f;
            float h = (float) Convert.ToDouble(obj["height"].Value) / 100f;
            item.name = "BoxCollider2D";
            var box = item.GetComponent<BoxCollider2D>();
            box.isTrigger = false;
            box.size = new Vector2(w, h);
            Vector2 initPos;
            initPos.x = x / 100f - 0.16f + box.size.x / 2;
            initPos.y = -y / 100f + 0.16f - box.size.y / 2;
            item.transform.localPosition = initPos;
            item.layer = LayerMask.NameToLayer("Ground");
            item.tag = "Ground";
        }
    }

    /// <summary>
    /// Walks the flat tile array row by row using a running index, so the array needs Width *
    /// Height entries. A value of 0 means empty. Other values index ImgTiles minus one, and each
    /// tile is placed at (c * _size, -r * _size); with 0.32, cell c 3 r 2 lands at (0.96, -0.64).
    /// Order sets how the layer sorts against the others.
    /// </summary>
    public void CreateOtherMap(JSONNode map, int order = 0)
    {
        var count = 0;
        GameObject tile;
        var pos = Vector2.zero;
        for (var r = 0; r < Height; r++)
        {
            for (var c = 0; c < Width; c++)
            {
                if (map[count].AsInt > 0)
                {
                    tile = MapTile.Spawn(transform);
                    var tileRenderer = tile.GetComponent<SpriteRenderer>();
                    tileRenderer.sprite = ImgTiles[map[count].AsInt - 1];
                    tileRenderer.sortingOrder = order;
                    pos.x = c * _size;
                    pos.y = -r * _size;
                    tile.transform.localPosition = pos;
                }
                count++;
            }
        }
    }

    #endregion
}
