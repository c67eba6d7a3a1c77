/*
 * Scene.Build calls Create, which puts every script component on one Scripts object and then
 * builds the cameras, board, goals, ball, pawns, HUD, main menu and world-cup panel, storing each
 * object in the script fields that need it. Make creates every parentless object inactive and
 * records it in roots, so all of this wiring is finished before Build switches the roots on. The
 * layer an object is on, compared against the three cameras' culling masks, decides which camera
 * draws it. The scripts also receive Mask bit sets built from the same layer numbers. Materials
 * are looked up by name, so equal names share one instance over one shared blank texture.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds in code the objects the game's scene would hold, with the scripts of src/ on them and their
/// inspector fields wired. Art is a blank placeholder: named materials with a blank texture.
/// </summary>
public class Scene
{
    /// <summary>
    /// Layer indices used both as GameObject.layer values and, through Mask, as bit masks; for
    /// example, Mask(PawnLayer) is 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int PawnLayer = 8, BoardLayer = 9, ShootDirectionLayer = 10, TerrainLayer = 11, MenuLayer = 12, MenuTextLayer = 13, WorldCupLayer = 14;
    /// <summary>
    /// Distance a hidden menu button sits from its shown place; the same value is given to
    /// MainMenu.BtnSpeed, so the menu's slide and the hidden placement agree.
    /// </summary>
    const float BtnSpeed = 5f;

    /// <summary>
    /// Eight groups of four teams; group index g becomes the letter 'A' + g, and each team name
    /// serves as both its row object's name and its flag sprite's name.
    /// </summary>
    static readonly string[][] Teams =
    {
        new[] { "Brazil", "Mexico", "Croatia", "Cameroon" }, new[] { "Spain", "Netherlands", "Chile", "Australia" },
        new[] { "Colombia", "Greece", "Ivory Coast", "Japan" }, new[] { "Uruguay", "Costa Rica", "England", "Italy" },
        new[] { "France", "Switzerland", "Ecuador", "Honduras" }, new[] { "Argentina", "Nigeria", "Bosnia", "Iran" },
        new[] { "Germany", "USA", "Portugal", "Ghana" }, new[] { "Belgium", "Algeria", "Russia", "Korea" },
    };

    /// <summary>
    /// Every parentless object made by Make, held inactive until Build activates them.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();
    /// <summary>
    /// Cache that makes Mat return one Material instance per name.
    /// </summary>
    readonly Dictionary<string, Material> materials = new Dictionary<string, Material>();
    readonly Texture blank = new Texture2D(1, 1);

    public GameObject Scripts { get; private set; }
    public Camera MainCamera { get; private set; }
    public Camera MenuCamera { get; private set; }
    public Camera HudCamera { get; private set; }

    public static Scene Build(bool multiplayer)
    {
        Scene scene = new Scene();
        scene.Create(multiplayer);
        // Every field is wired while the roots are inactive; activating them runs Awake.
        foreach (GameObject root in scene.roots) root.SetActive(true);
        return scene;
    }

    /// <summary>
    /// Creates a named object with its local position set, identity rotation, unit scale and a
    /// layer (default 0, which the main camera's mask includes).
    /// </summary>
    GameObject Make(string name, Transform parent, Vector3 position, int layer = 0)
    {
        GameObject go = new GameObject(name);
        // Only roots are made inactive; a child stays active itself and becomes visible in the
        // hierarchy once its root is switched on.
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        go.layer = layer;
        return go;
    }

    static Vector3 V(float x, float y, float z) => new Vector3(x, y, z);
    /// <summary>
    /// ORs one bit per layer; for example, Mask(MenuTextLayer, WorldCupLayer) = 8192 | 16384 =
    /// 24576.
    /// </summary>
    static int Mask(params int[] layers) { int m = 0; foreach (int l in layers) m |= 1 << l; return m; }

    /// <summary>
    /// The first request for a name creates the material with the blank texture, and later requests
    /// return that same instance.
    /// </summary>
    Material Mat(string name)
    {
        if (!materials.TryGetValue(name, out Material m)) materials[name] = m = new Material(name) { mainTexture = blank };
        return m;
    }

    MeshRenderer Render(GameObject go, string material, bool enabled = true)
    {
        MeshRenderer r = go.AddComponent<MeshRenderer>();
        // A null name leaves the renderer without a material; the board fields use this and also
        // start disabled.
        r.material = material == null ? null : Mat(material);
        r.enabled = enabled;
        return r;
    }

    static TextMesh Text(GameObject go, string text)
    {
        TextMesh t = go.AddComponent<TextMesh>();
        t.text = text;
        return t;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool enabled = true)
    {
        BoxCollider b = go.AddComponent<BoxCollider>();
        b.size = size;
        b.enabled = enabled;
        return b;
    }

    static SphereCollider Sphere(GameObject go, float radius, bool enabled = true)
    {
        SphereCollider s = go.AddComponent<SphereCollider>();
        s.radius = radius;
        s.enabled = enabled;
        return s;
    }

    /// <summary>
    /// Adds an Animation holding one clip per (name, length) pair, each clip built from its length
    /// alone.
    /// </summary>
    static Animation Clips(GameObject go, params (string name, float length)[] clips)
    {
        Animation a = go.AddComponent<Animation>();
        foreach ((string name, float length) in clips) a.AddClip(new AnimationClip(length), name);
        return a;
    }

    /// <summary>
    /// Wraps a single named clip in a one-element array for the sound fields that take arrays.
    /// </summary>
    static AudioClip[] Sounds(string name) => new[] { new AudioClip { name = name } };

    // Column c lies at x = c - 7; odd columns sit half a row further toward Player1's goal and have one row less.
    static Vector3 FieldPosition(int row, int col) => V(col - 7, 0, 1.155f * (8 - row - 0.5f * (col % 2)));

    /// <summary>
    /// The order matters: the script components exist first because everything after fills their
    /// fields, MainCamera is set before MakePawn reads its transform, HudCamera is set before the
    /// HUD and world cup use it, and the fields dictionary is filled before goals and pawns look
    /// fields up by name.
    /// </summary>
    void Create(bool multiplayer)
    {
        // A static field outlives any one Scene; clearing it keeps a pawn selected in an earlier
        // build from carrying over.
        GameController.selectedPawn = null;
        // Scripts is a root, so the Awake of every component added to it waits until Build
        // activates it.
        Scripts = Make("Scripts", null, Vector3.zero);
        Board board = Scripts.AddComponent<Board>();
        Prefabs prefabs = Scripts.AddComponent<Prefabs>();
        Dice dice = Scripts.AddComponent<Dice>();
        GameController game = Scripts.AddComponent<GameController>();
        Tutorial tutorial = Scripts.AddComponent<Tutorial>();
        SoundManager sound = Scripts.AddComponent<SoundManager>();
        BallController ball = Scripts.AddComponent<BallController>();
        MyCamera myCamera = Scripts.AddComponent<MyCamera>();
        GoalController goals = Scripts.AddComponent<GoalController>();
        MainMenu menu = Scripts.AddComponent<MainMenu>();
        CameraText cameraText = Scripts.AddComponent<CameraText>();
        MyAdMob ads = Scripts.AddComponent<MyAdMob>();

        prefabs.Range = Mat("Range");
        prefabs.Surround = Mat("Surround");
        prefabs.Playable = Mat("Playable");
        prefabs.KickPlayeble = Mat("KickPlayable");
        prefabs.GoalPlayable = Mat("GoalPlayable");
        prefabs.Kick = Mat("Kick");
        prefabs.PassBall = Mat("PassBall");
        prefabs.BallRange = Mat("BallRange");

        // The effect fields take arrays built by Sounds, while the UI and referee fields below
        // take single clips.
        sound.Kick = Sounds("Kick");
        sound.Win = Sounds("Win");
        sound.Smeh = Sounds("Laugh");
        sound.Dice = Sounds("Dice");
        sound.Jumping = Sounds("Jumping");
        sound.BallKick = Sounds("BallKick");
        sound.Click = new AudioClip { name = "Click" };
        sound.ClickExtend = new AudioClip { name = "ClickExtend" };
        sound.MenuCall = new AudioClip { name = "MenuCall" };
        sound.Message = new AudioClip { name = "Message" };
        sound.RefereeStart = new AudioClip { name = "RefereeStart" };
        sound.RefereeEnd = new AudioClip { name = "RefereeEnd" };

        // Die faces 1 to 6 turned up.
        dice.numberRot = new[] { V(0, 0, 0), V(90, 0, 0), V(0, 0, 90), V(0, 0, -90), V(-90, 0, 0), V(180, 0, 0) };

        // Cameras: the board's, the main menu's and the HUD's.
        GameObject defaultPlace = Make("DefaultPlace", null, V(0, 20, -5));
        // DefaultPlace records the main camera's starting pose: same position, same 75-degree
        // downward tilt.
        defaultPlace.transform.rotation = Quaternion.Euler(75, 0, 0);
        GameObject mainCamera = Make("Main Camera", null, V(0, 20, -5));
        mainCamera.transform.rotation = Quaternion.Euler(75, 0, 0);
        mainCamera.tag = "MainCamera";
        MainCamera = mainCamera.AddComponent<Camera>();
        // The mask includes layer 0, so the pawn roots, figures, ball and shadows, which Make
        // leaves on the default layer, are drawn by this camera; its value is 1 + 256 + 512 + 1024
        // + 2048 = 3841.
        MainCamera.cullingMask = Mask(0, PawnLayer, BoardLayer, ShootDirectionLayer, TerrainLayer);
        mainCamera.AddComponent<AudioSource>();

        // Yawed -90 degrees, this camera looks along -x, toward the main menu root at x = -110,
        // ten units ahead.
        GameObject menuCamera = Make("Menu Camera", null, V(-100, 0, 0));
        menuCamera.transform.rotation = Quaternion.Euler(0, -90, 0);
        MenuCamera = menuCamera.AddComponent<Camera>();
        MenuCamera.cullingMask = Mask(MenuLayer);

        // The HUD camera keeps identity rotation, so it looks along +z; orthographicSize 5 makes
        // its view ten units tall, from y = -5 to 5.
        GameObject hud = Make("HUD", null, V(100, 0, 0));
        HudCamera = hud.AddComponent<Camera>();
        HudCamera.orthographic = true;
        HudCamera.orthographicSize = 5;
        HudCamera.cullingMask = Mask(MenuTextLayer, WorldCupLayer);

        myCamera.MyCameraTra = mainCamera.transform;
        myCamera.MyCameraSpeed = 0.5f;
        myCamera.DefaultPlace = defaultPlace.transform;
        myCamera.OffsetX = -3.5f;
        // Each shoot camera stands beside a goal and looks at a point one unit high, 0.5 in front
        // of that goal's centre at z = ±10.
        myCamera.Pl1ShootCamera1 = ShootCamera("Pl1ShootCamera1", V(-4, 4, 4), V(0, 1, 9.5f));
        myCamera.Pl1ShootCamera2 = ShootCamera("Pl1ShootCamera2", V(4, 4, 4), V(0, 1, 9.5f));
        myCamera.Pl2ShootCamera1 = ShootCamera("Pl2ShootCamera1", V(-4, 4, -4), V(0, 1, -9.5f));
        myCamera.Pl2ShootCamera2 = ShootCamera("Pl2ShootCamera2", V(4, 4, -4), V(0, 1, -9.5f));
        myCamera.WinCameraPlace = Make("WinCameraPlace", null, Vector3.zero).transform;
        myCamera.WinCamSpeed = 30;

        // The board: fields "row.col", hidden and not clickable until the game lights them.
        GameObject boardParent = Make("Board", null, Vector3.zero);
        board.BoardParent = boardParent.transform;
        Dictionary<string, Transform> fields = new Dictionary<string, Transform>();
        // Fifteen columns: even columns hold rows 0 to 16 and odd columns rows 0 to 15, giving 8 ×
        // 17 + 7 × 16 = 248 fields; for example, field "9.7" lands at FieldPosition(9, 7) = (0, 0,
        // 1.155 × -1.5) ≈ (0, 0, -1.73).
        for (int col = 0; col <= 14; col++)
        {
            for (int row = 0; row <= 16 - col % 2; row++)
            {
                GameObject field = Make(row + "." + col, boardParent.transform, FieldPosition(row, col), BoardLayer);
                field.tag = "BoardField";
                Render(field, null, false);
                Sphere(field, 0.55f, false);
                fields[field.name] = field.transform;
            }
        }
        // Row 0 lies near z = +9 (for example, "0.7" at z ≈ 8.66), so it holds Player2's goal; row
        // 16, and row 15 in the shorter odd column 7, lie near z = -9 and hold Player1's.
        board.Player2Goal = new List<Transform> { fields["0.6"], fields["0.7"], fields["0.8"] };
        board.Player1Goal = new List<Transform> { fields["16.6"], fields["15.7"], fields["16.8"] };
        // The keeper's end fields turn so that their local z runs along the goal line.
        foreach (string end in new[] { "0.6", "0.8", "16.6", "16.8" }) fields[end].localRotation = Quaternion.Euler(0, 90, 0);

        GameObject ground = Make("Ground", null, Vector3.zero, TerrainLayer);
        // A 40 × 40 slab 0.02 thick, centred 0.01 below zero, so its top face is the plane y = 0;
        // it sits on TerrainLayer, which the pawn shadows' mask targets.
        Box(ground, V(40, 0.02f, 40)).center = V(0, -0.01f, 0);

        // Goals: shot directions (the keeper's dive names), nets and the points the AI attacks.
        Transform goalsRoot = Make("Goals", null, Vector3.zero).transform;
        // Player1's set is placed at its own goal, z = -10, and mirrored in x by side -1;
        // Player2's is at z = +10 and unmirrored.
        goals.Pl1ShootDirections = ShootDirections("Pl1ShootDirections", goalsRoot, -10, -1);
        goals.Pl2ShootDirections = ShootDirections("Pl2ShootDirections", goalsRoot, 10, 1);
        // Each net collider sits half a unit behind its goal centre and stays inactive until the
        // game enables it.
        goals.Pl1GoalColliders = Make("Pl1GoalNet", goalsRoot, V(0, 1, -10.5f));
        Box(goals.Pl1GoalColliders, V(3, 2, 0.1f));
        goals.Pl1GoalColliders.SetActive(false);
        goals.Pl2GoalColliders = Make("Pl2GoalNet", goalsRoot, V(0, 1, 10.5f));
        Box(goals.Pl2GoalColliders, V(3, 2, 0.1f));
        goals.Pl2GoalColliders.SetActive(false);
        // Field "14.7" lies at z ≈ -7.5, the middle field in front of Player1's goal; "1.7"
        // mirrors it at z ≈ +7.5.
        goals.Pl1DefendingPos = fields["14.7"];
        goals.Pl2DefendingPos = fields["1.7"];
        goals.Pl1DefendingEndPosLeft = fields["16.6"];
        goals.Pl1DefendingEndPosRight = fields["16.8"];
        goals.Pl2DefendingEndPosLeft = fields["0.8"];
        goals.Pl2DefendingEndPosRight = fields["0.6"];
        goals.Pl1ShootingBlind = new List<Transform> { fields["13.7"], fields["14.6"], fields["14.8"] };
        goals.Pl2ShootingBlind = new List<Transform> { fields["2.7"], fields["2.6"], fields["2.8"] };
        // Root markers at the two goal centres; each pawn's AIAtackGoal is the opposing side's
        // centre.
        Transform goalOfPlayer1 = Make("Player1GoalCenter", null, V(0, 0, -10)).transform;
        Transform goalOfPlayer2 = Make("Player2GoalCenter", null, V(0, 0, 10)).transform;

        // The ball: held by a pawn, its animated part one level down.
        GameObject ballRoot = Make("Ball", null, Vector3.zero);
        // Kinematic, so the ball root is moved only through its transform, for example by being
        // parented to a pawn.
        ballRoot.AddComponent<Rigidbody>().isKinematic = true;
        GameObject ballAnim = Make("BallAnim", ballRoot.transform, V(0, 1.25f, 0));
        Clips(ballAnim, ("PassTheBall", 0.66f), ("ShootOnGoal", 1f), ("1", 0.25f), ("2", 0.5f), ("3", 0.75f));
        Sphere(ballAnim, 0.2f, false);
        Render(ballAnim, "Ball");
        ball.Ball = ballRoot.transform;
        ball.BallAnim = ballAnim.transform;
        // The ball script receives the pawn layer as a bit mask, 256, not as the index 8.
        ball.PawnLayer = Mask(PawnLayer);
        myCamera.Ball = ballRoot.transform;

        // Pawns: Player1 starts below the middle line and attacks the goal at z = +10.
        GameObject lights = Make("Lights", null, Vector3.zero);
        // The start fields are mirror images across the middle line: "11.4" at z ≈ -3.47 pairs
        // with "5.4" at z ≈ +3.47, and "9.7" at z ≈ -1.73 pairs with "6.7" at z ≈ +1.73.
        string[] start1 = { "11.4", "9.7", "11.10" }, start2 = { "5.4", "6.7", "5.10" };
        game.Player1 = new Transform[3];
        game.Player2 = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            // The pawn root is made a child of its start field at zero offset, so it stands on
            // that field; Player2's yaw of 180 turns it toward -z.
            game.Player1[i] = MakePawn("Blue" + (i + 1), "Player1", fields[start1[i]], 0, lights.transform, Scripts.transform, sound);
            game.Player2[i] = MakePawn("Red" + (i + 1), "Player2", fields[start2[i]], 180, lights.transform, Scripts.transform, sound);
        }
        for (int i = 0; i < 3; i++)
        {
            Pawn blue = game.Player1[i].GetComponent<Pawn>(), red = game.Player2[i].GetComponent<Pawn>();
            // Pawns are paired by index, so Blue1 targets Red1 and Red1 targets Blue1, and
            // likewise for the other two pairs.
            blue.PawnToAtack = red.transform;
            red.PawnToAtack = blue.transform;
            blue.AIAtackGoal = goalOfPlayer2;
            red.AIAtackGoal = goalOfPlayer1;
            blue.Ball = red.Ball = ballAnim.transform;
        }
        // The ball starts carried by Blue2, on the centre field "9.7" just on Player1's side of
        // the middle line.
        ballRoot.transform.parent = game.Player1[1];
        ballRoot.transform.localPosition = Vector3.zero;

        // The HUD: scores, pause panel, tutorial text and frame, roll button, world-cup labels.
        GameObject score1 = Make("Pl1Score", hud.transform, Vector3.zero, MenuTextLayer);
        GameObject score2 = Make("Pl2Score", hud.transform, Vector3.zero, MenuTextLayer);
        game.Pl1Score = Text(score1, "0");
        game.Pl2Score = Text(score2, "0");
        cameraText.CameraTxt = HudCamera;
        cameraText.Pl1Score = score1.transform;
        cameraText.Pl2Score = score2.transform;
        cameraText.LayerMenuText = Mask(MenuTextLayer);
        // Turned 90 degrees about x, the panel's MENU text faces (0, -1, 0) and its CONTINUE text,
        // flipped a further 180 degrees, faces (0, 1, 0); both are edge-on to the HUD camera, so
        // Host.Show skips them, and their colliders start disabled.
        GameObject pause = Make("GamePause", hud.transform, V(7, 4, 5), MenuTextLayer);
        pause.transform.localRotation = Quaternion.Euler(90, 0, 0);
        cameraText.GamePause = pause.transform;
        GameObject callMenu = Make("CallMenu", pause.transform, V(0, 0, -0.1f), MenuTextLayer);
        Text(callMenu, "MENU");
        Box(callMenu, V(1.6f, 0.6f, 0.05f), false);
        GameObject gameContinue = Make("GameContinue", pause.transform, V(0, 0, 0.1f), MenuTextLayer);
        gameContinue.transform.localRotation = Quaternion.Euler(180, 0, 0);
        Text(gameContinue, "CONTINUE");
        Box(gameContinue, V(1.6f, 0.6f, 0.05f), false);

        GameObject tutorialText = Make("TutorialText", hud.transform, V(0, 0, 8), MenuTextLayer);
        tutorial.TutorialTxt = Text(tutorialText, "");
        tutorialText.SetActive(false);
        GameObject fadeFrame = Make("FadeFrame", hud.transform, V(0, 0, 9), MenuTextLayer);
        Render(fadeFrame, "FadeFrame");
        fadeFrame.SetActive(false);
        tutorial.FadeFrame = fadeFrame;
        // The basic tutorial and the topic hints 4 to 8 are switched on by the game.
        tutorial.IsTut9Step1Active = tutorial.IsTut10Step1Active = true;

        // At y = -4 the button sits near the bottom of the HUD camera's view, which spans y from
        // -5 to 5.
        GameObject rollDices = Make("RollDices", hud.transform, V(0, -4, 10), MenuTextLayer);
        Text(rollDices, "ROLL THE DICE");
        rollDices.SetActive(false);

        game.BtnRollDices = rollDices;
        game.CameraText = HudCamera;
        game.PawnLayer = Mask(PawnLayer);
        // One mask covers both board fields and the goal's dive markers: 512 | 1024 = 1536.
        game.BoardField = Mask(BoardLayer, ShootDirectionLayer);
        game.MenuText = Mask(MenuTextLayer);
        // The game's menu camera is the HUD camera, the one whose mask covers MenuTextLayer, where
        // the pause texts live.
        game.MenuCamera = HudCamera;
        game.AnimationSpeed = 1;
        game.WiningGoals = 1;
        game.MyAdMob = ads;
        game.IsMultyplayerGame = multiplayer;
        game.MyPlayer = GameController.Players.Player1;

        // The game and the main menu share one WorldCup instance.
        game.worldCup = menu.worldCup = CreateWorldCup(hud.transform);

        CreateMenu(menu, ads);
    }

    /// <summary>
    /// A root marker turned by LookAt so that it faces the given world point from its position.
    /// </summary>
    Transform ShootCamera(string name, Vector3 position, Vector3 lookAt)
    {
        Transform t = Make(name, null, position).transform;
        t.LookAt(lookAt);
        return t;
    }

    /// <summary>
    /// Builds four dive markers on ShootDirectionLayer, at heights 1.2 (Up) and 0.3 (Down) and x =
    /// ±0.8 multiplied by side; they are clickable through the game's BoardField mask, and the set
    /// starts inactive.
    /// </summary>
    GameObject ShootDirections(string name, Transform parent, float z, float side)
    {
        GameObject set = Make(name, parent, V(0, 0, z));
        // Left and right are the keeper's: the Player1 keeper faces +z, the Player2 keeper -z.
        foreach ((string marker, float x, float y) in new[] { ("DefendUpLeft", -0.8f, 1.2f), ("DefendUpRight", 0.8f, 1.2f), ("DefendDownLeft", -0.8f, 0.3f), ("DefendDownRight", 0.8f, 0.3f) })
        {
            GameObject m = Make(marker, set.transform, V(x * side, y, 0), ShootDirectionLayer);
            m.tag = "ShootDirections";
            Box(m, V(0.6f, 0.6f, 0.1f));
            Render(m, "ShootDirection");
        }
        set.SetActive(false);
        return set;
    }

    /// <summary>
    /// The pawn root sits under its field. Within it, MovementAnim carries Figure, so movement
    /// clips move the drawn figure; only the Collider child is on PawnLayer, so hits through a
    /// PawnLayer mask land on that child, not on the root.
    /// </summary>
    Transform MakePawn(string name, string tag, Transform field, float yaw, Transform lights, Transform scripts, SoundManager sound)
    {
        GameObject root = Make(name, field, Vector3.zero);
        root.tag = tag;
        root.transform.localRotation = Quaternion.Euler(0, yaw, 0);
        Pawn pawn = root.AddComponent<Pawn>();
        pawn.scripts = scripts;
        pawn.PawnLayer = Mask(PawnLayer);
        pawn.BoardLayer = Mask(BoardLayer);

        GameObject collider = Make("Collider", root.transform, V(0, 0.3f, 0), PawnLayer);
        Sphere(collider, 0.25f);
        pawn.PawnCollider = collider.transform;

        GameObject movement = Make("MovementAnim", root.transform, V(0, 0.5f, 0));
        Clips(movement, ("1", 0.25f), ("2", 0.5f), ("3", 0.75f), ("Foul", 0.75f), ("RollLeft", 1f), ("RollRight", 1f), ("StandUp", 0.8f),
            ("ReceiveTheBall", 0.5f), ("DefendUpLeft", 1f), ("DefendUpRight", 1f), ("DefendDownLeft", 0.6f), ("DefendDownRight", 0.6f),
            ("ShootOnGoal", 1f), ("PassTheBall", 0.66f));
        pawn.MovementAnim = movement.transform;

        GameObject figure = Make("Figure", movement.transform, Vector3.zero);
        Clips(figure, ("Playable", 0.5f), ("Selected", 0.5f), ("Back to normal", 0.5f), ("Kick", 0.5f), ("Win0", 1f), ("Win1", 1f), ("Win2", 1f));
        Render(figure, tag == "Player1" ? "Blue" : "Red");
        pawn.PawnAnimation = figure.AddComponent<PawnAnimation>();
        pawn.PawnAnimation.soundManager = sound;
        figure.AddComponent<Figurica>().MyCamera = MainCamera.transform;

        // The die object is named "Dice", which is the name Host.Show looks for when it prints a
        // die's face; its holder floats two units above the pawn and starts inactive.
        GameObject holder = Make("DiceHolder", root.transform, V(0, 2, 0));
        GameObject die = Make("Dice", holder.transform, Vector3.zero);
        Render(die, "Dice");
        pawn.DiceModel = die.transform;
        holder.SetActive(false);

        GameObject billboard = Make("Billboard", root.transform, V(0, 2.6f, 0));
        // The billboard's sprite is named after the side's tag, so Show prints "Player1" or
        // "Player2" for it.
        billboard.AddComponent<SpriteRenderer>().sprite = new Sprite { name = tag };
        billboard.AddComponent<LookAtCamera>();

        GameObject shadow = Make("Shadow", root.transform, Vector3.zero);
        Render(shadow, "Shadow");
        PawnShadow pawnShadow = shadow.AddComponent<PawnShadow>();
        // Each pawn gets its own light marker under Lights, at (1, 12, 1) from the origin.
        pawnShadow.LightSource = Make("Light" + name, lights, V(1, 12, 1)).transform;
        pawnShadow.FirstPoint = Make("FirstPoint", figure.transform, V(0, 1, 0)).transform;
        pawnShadow.SecondPoint = Make("SecondPoint", figure.transform, V(0, 0.2f, 0.3f)).transform;
        pawnShadow.TerrainLayer = Mask(TerrainLayer);
        pawn.Shadow = pawnShadow;
        return root.transform;
    }

    /// <summary>
    /// The text is yawed -90 degrees to face the same way as the menu camera, so Show draws it. A
    /// hidden button is inactive, has its collider off and is placed at z + BtnSpeed; for example,
    /// NEW GAME waits at local z 5 and shows at z 0.
    /// </summary>
    GameObject Button(string name, Transform parent, float z, float y, string text, bool shown = false)
    {
        // A hidden button waits BtnSpeed to the side of its place; showing slides it in.
        GameObject b = Make(name, parent, V(0, y, shown ? z : z + BtnSpeed), MenuLayer);
        b.transform.localRotation = Quaternion.Euler(0, -90, 0);
        Text(b, text);
        Box(b, V(3f, 0.8f, 0.1f), shown);
        b.SetActive(shown);
        return b;
    }

    void CreateMenu(MainMenu menu, MyAdMob ads)
    {
        // The menu root sits ten units in front of the menu camera along its -x view direction.
        GameObject menuRoot = Make("MainMenu", null, V(-110, 0, 0));
        menu.CameraMenu = MenuCamera;
        menu.LayerMainMenu = Mask(MenuLayer);
        menu.Sensitivity = 1;
        menu.BtnSpeed = BtnSpeed;
        menu.Drag = 10;
        menu.MyAdMob = ads;
        menu.Rotor = Make("Rotor", menuRoot.transform, V(0, 0, -6)).transform;
        GameObject ballMenu = Make("BallMenu", menuRoot.transform, V(0, 0, -6));
        menu.BallMenu = ballMenu.transform;
        // Host.Drag aims at the object named BestBall, which has an always-enabled unit sphere
        // collider on MenuLayer, so the menu camera draws it.
        GameObject bestBall = Make("BestBall", ballMenu.transform, Vector3.zero, MenuLayer);
        Sphere(bestBall, 1f);
        Render(bestBall, "MenuBall");
        ballMenu.AddComponent<AudioSource>().volume = 0;
        BallSound ballSound = ballMenu.AddComponent<BallSound>();
        ballSound.mm = menu;
        ballSound.Speed = 2;
        ballSound.CoinFall = new AudioClip { name = "CoinFall" };
        menu.ballSound = ballSound;
        menu.GamePosition = Make("GamePosition", null, V(0, 0.5f, 12)).transform;

        Transform m = menuRoot.transform;
        menu.BtnNewGame = Button("NewGame", m, 0, 4, "NEW GAME").transform;
        menu.BtnMoreGames = Button("MoreGames", m, 0, 2, "MORE GAMES").transform;
        menu.BtnCredits = Button("Credits", m, 0, 0, "CREDITS").transform;
        menu.BtnQuit = Button("Quit", m, 0, -2, "QUIT").transform;
        // WORLD CUP is the only button built shown, and no menu field holds it.
        Button("WorldCup", m, 0, -4, "WORLD CUP", true);
        menu.BtnHUvsHU = Button("HUvsHU", m, 4, 4, "HUMAN vs HUMAN").transform;
        menu.BtnHUvsAI = Button("HUvsAI", m, 4, 2, "HUMAN vs AI").transform;
        menu.BtnAIvsHU = Button("AIvsHU", m, 4, 0, "AI vs HUMAN").transform;
        menu.BtnYes = Button("Yes", m, 4, -2, "YES").transform;
        menu.BtnNo = Button("No", m, 4, -4, "NO").transform;
        menu.BtnWiningGoals = new Transform[6];
        // Entry 0 is the header; entry i chooses i goals, at y = 5 - 1.5i: 3.5, 2, 0.5, -1 and
        // -2.5.
        menu.BtnWiningGoals[0] = Button("Goals", m, 8, 5, "GOALS TO WIN").transform;
        for (int i = 1; i <= 5; i++) menu.BtnWiningGoals[i] = Button("Goals" + i, m, 8, 5 - 1.5f * i, i.ToString()).transform;
        // Credit labels are not buttons: they have no collider.
        (string name, string text)[] credits = { ("GameDesign", "GAME DESIGN"), ("Programming", "PROGRAMMING"), ("Graphics", "GRAPHICS"), ("Calronia", "CALRONIA"), ("VoiceActing", "VOICE ACTING"), ("Dalnotra", "DALNOTRA") };
        Transform[] labels = new Transform[credits.Length];
        for (int i = 0; i < credits.Length; i++)
        {
            // i % 4 wraps the rows after four labels: y = 4, 2.5, 1 and -0.5, then 4 and 2.5
            // again, so VOICE ACTING and DALNOTRA share heights with GAME DESIGN and PROGRAMMING.
            GameObject label = Make(credits[i].name, m, V(0, 4 - 1.5f * (i % 4), 4 + BtnSpeed), MenuLayer);
            label.transform.localRotation = Quaternion.Euler(0, -90, 0);
            Text(label, credits[i].text);
            label.SetActive(false);
            labels[i] = label.transform;
        }
        menu.BtnGameDesign = labels[0];
        menu.BtnProgramming = labels[1];
        menu.BtnGraphics = labels[2];
        menu.BtnCalronia = labels[3];
        menu.BtnVoiceActing = labels[4];
        menu.BtnDalnotra = labels[5];

        // A hidden coin on the menu layer, with two two-second flip clips.
        GameObject coin = Make("Coin", m, V(0, 3, -6), MenuLayer);
        Clips(coin, ("FlipCoin1", 2f), ("FlipCoin2", 2f));
        Render(coin, "Coin");
        coin.SetActive(false);
        menu.FlipingCoin = coin.transform;
    }

    WorldCup CreateWorldCup(Transform hud)
    {
        // The panel's children use coordinates of a unit panel; Awake scales it to cover the HUD view.
        GameObject panel = Make("WorldCup", hud, V(0, 0, 5));
        WorldCup worldCup = panel.AddComponent<WorldCup>();
        worldCup.MenuCamera = HudCamera;
        worldCup.Scripts = Scripts;
        worldCup.MenuText = Mask(WorldCupLayer);
        worldCup.MyTeamSprite = new Sprite { name = "MyTeam" };
        worldCup.WorldCupGroups = new List<WorldCupGroup>();
        // Three empty HUD labels at y = 4.5, near the top of the view, at x = -4, 4 and 0; they
        // start inactive and are drawn by the HUD camera through MenuTextLayer.
        worldCup.TeamLeft = HudLabel("TeamLeft", hud, -4);
        worldCup.TeamRight = HudLabel("TeamRight", hud, 4);
        worldCup.WiningGoals = HudLabel("WiningGoals", hud, 0);

        for (int g = 0; g < Teams.Length; g++)
        {
            // Four groups per row at x = -0.375, -0.125, 0.125 and 0.375; groups A to D sit at y =
            // +0.25 and E to H at y = -0.25.
            GameObject group = Make("Group" + (char)('A' + g), panel.transform, V(-0.375f + 0.25f * (g % 4), g < 4 ? 0.25f : -0.25f, 0));
            group.transform.localScale = V(0.08f, 0.13f, 1);
            WorldCupGroup wcg = group.AddComponent<WorldCupGroup>();
            wcg.GroupTeams = new List<Team>();
            wcg.FadeOutTextMesh = new List<TextMesh> { Text(Make("Label", group.transform, V(0, 1.4f, 0), WorldCupLayer), "GROUP " + (char)('A' + g)) };
            wcg.FadeOutSpriteRenderer = new List<SpriteRenderer>();
            // The "GROUP X" label is in the fade-out list, while the header and frame are in the
            // fade-in lists and start inactive.
            GameObject header = Make("Header", group.transform, V(1.6f, 1.4f, 0), WorldCupLayer);
            wcg.FadeInTextMesh = new List<TextMesh> { Text(header, "PTS  +  -") };
            header.SetActive(false);
            GameObject frame = Make("Frame", group.transform, V(0.5f, 0, 0.1f), WorldCupLayer);
            wcg.FadeInSpriteRenderer = new List<SpriteRenderer> { frame.AddComponent<SpriteRenderer>() };
            frame.SetActive(false);
            for (int t = 0; t < 4; t++)
            {
                // Team rows step down 0.6 in group units (0.9, 0.3, -0.3, -0.9); each row has a
                // flag sprite named after its team and a box collider, so it can be hit.
                GameObject row = Make(Teams[g][t], group.transform, V(-1, 0.9f - 0.6f * t, 0), WorldCupLayer);
                SpriteRenderer flag = row.AddComponent<SpriteRenderer>();
                flag.sprite = new Sprite { name = Teams[g][t] };
                Box(row, V(1, 0.5f, 0.1f));
                wcg.FadeOutSpriteRenderer.Add(flag);
                // Each Team record links its row to four text meshes: name, points, goals for and
                // goals against, with the counts starting at "0".
                wcg.GroupTeams.Add(new Team
                {
                    Trans = row.transform,
                    TextMeshName = Text(Make("Name", row.transform, V(0.8f, 0, 0), WorldCupLayer), Teams[g][t]),
                    TextMeshPoints = Text(Make("Points", row.transform, V(2.2f, 0, 0), WorldCupLayer), "0"),
                    TextMeshGoalsPlus = Text(Make("GoalsPlus", row.transform, V(2.6f, 0, 0), WorldCupLayer), "0"),
                    TextMeshGoalsMinus = Text(Make("GoalsMinus", row.transform, V(3f, 0, 0), WorldCupLayer), "0"),
                });
            }
            worldCup.WorldCupGroups.Add(wcg);
        }

        // Both buttons sit at panel z -1, nearer the HUD camera than the groups; StartGame is
        // stored as its transform and Menu as its GameObject.
        worldCup.StartGame = PanelButton("StartGame", panel.transform, V(0.3f, -0.1f, -1), "START").transform;
        worldCup.Menu = PanelButton("Menu", panel.transform, V(0.3f, -0.3f, -1), "MENU");
        GameObject title = Make("Title", panel.transform, V(0, 0.42f, -1), WorldCupLayer);
        title.AddComponent<SpriteRenderer>();
        Text(Make("Text", title.transform, Vector3.zero, WorldCupLayer), "WORLD CUP");
        title.SetActive(false);
        worldCup.Title = title;
        // Deactivating the panel hides every group, button and title under it until the game shows
        // it.
        panel.SetActive(false);
        return worldCup;
    }

    /// <summary>
    /// A panel button has a sprite, a small box collider and a text child, and starts inactive.
    /// </summary>
    GameObject PanelButton(string name, Transform panel, Vector3 position, string text)
    {
        GameObject b = Make(name, panel, position, WorldCupLayer);
        b.AddComponent<SpriteRenderer>();
        Box(b, V(0.12f, 0.08f, 0.01f));
        Text(Make("Text", b.transform, Vector3.zero, WorldCupLayer), text);
        b.SetActive(false);
        return b;
    }

    /// <summary>
    /// An empty, inactive label on MenuTextLayer, returned as its TextMesh.
    /// </summary>
    TextMesh HudLabel(string name, Transform hud, float x)
    {
        GameObject label = Make(name, hud, V(x, 4.5f, 10), MenuTextLayer);
        label.SetActive(false);
        return Text(label, "");
    }
}
