// Does the engine's part for the game on the engine stand-in: builds the scenes Menu, InGame and
// GameOver in code, wired as the inspector would wire them (sprites are blank placeholders), loads
// Menu and takes the commands typed on standard input as the player's touches.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Host {
    /// <summary>
    /// The order matters: Pad turns a direction's index here into its SetDirection number and its
    /// sprite, and InGame names the RedDPad children in this order.
    /// </summary>
    static readonly string[] Directions = { "Up", "Right", "Down", "Left" };
    /// <summary>
    /// Static fields start in the order they are written, so Directions must stay above this line
    /// or Select would run on null. Each sprite shares its index with its direction.
    /// </summary>
    static readonly Sprite[] DirectionSprites = Directions.Select(d => NewSprite("Plane " + d)).ToArray();

    /// <summary>
    /// Runs until standard input ends, and answers each line with the screen after it.
    /// </summary>
    static void Main() {
        Start("Menu");
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.Write(Command(line));
        }
    }

    // Registers the scenes, loads one and runs its first frame.
    public static void Start(string scene) {
        // Register must come before Load, which looks the builder up by name. An unregistered name
        // throws KeyNotFoundException.
        PlayerLoop.Register("Menu", Menu);
        PlayerLoop.Register("InGame", InGame);
        PlayerLoop.Register("GameOver", GameOver);
        PlayerLoop.Load(scene);
        // Step over Step rounds to one frame, so the new scene's scripts get Start before the
        // first command.
        PlayerLoop.Run(PlayerLoop.Step);
    }

    // Takes one command; but for wait, one frame follows it. Returns what was said and the screen.
    public static string Command(string line) {
        // At most three parts, so typed text keeps its spaces: "type Name Ann Lee" gives type,
        // Name and "Ann Lee".
        string[] words = line.Split(' ', 3);
        string name = words.Length > 1 ? words[1] : "";
        string text = words.Length > 2 ? words[2] : "";
        // A wait takes its number from the second word and a slide from the third: "wait 1.5" and
        // "slide Music 0.5". The invariant culture always reads a dot as the decimal point.
        bool isNumber = float.TryParse(words[0] == "wait" ? name : text, NumberStyles.Float, CultureInfo.InvariantCulture, out float number);
        // Each lookup gives the first live object of that type with that name, or null. So a name
        // unknown to one widget kind does not stop the others.
        Button button = Find<Button>(name);
        Slider slider = Find<Slider>(name);
        InputField field = Find<InputField>(name);
        string said = "";
        // A button that is off, or whose canvas is off, is treated like an unknown command.
        if (words[0] == "click" && button != null && Visible(button)) {
            button.onClick.Invoke();
        } else if (words[0] == "hold" || words[0] == "release") {
            // A release passes null, which Pad reads as letting go.
            said = Pad(words[0] == "hold" ? name : null);
        } else if (words[0] == "slide" && slider != null && isNumber) {
            // The stub slider raises its change event only when the value differs, so sliding to
            // the current value calls no handler.
            slider.value = number;
        } else if (words[0] == "type" && field != null) {
            field.text = text;
        } else if (words[0] == "wait" && isNumber) {
            // Runs the rounded number of frames: 1.5 gives 75, and anything under 0.01 gives none.
            // It returns at once, without the extra frame the other commands get.
            PlayerLoop.Run(number);
            return Screen();
        } else if (words[0] == "pause") {
            PlayerLoop.Pause();
        } else {
            // "slide Music x" gives "bad number: slide Music x". An unknown command, or a widget
            // that is missing, gives "can't:".
            said = ((words[0] == "slide" || words[0] == "wait") && !isNumber ? "bad number: " : "can't: ") + line + "\n";
        }
        // The extra frame lets a scene change asked for by Application.LoadLevel during the
        // command load before the screen is read.
        PlayerLoop.Run(PlayerLoop.Step);
        return said + Screen();
    }

    // The direction pad: a direction is held down, or, given none, let go.
    static string Pad(string direction) {
        PlayerController player = Find<PlayerController>("Player");
        // The || skips the RedDPad lookup when there is no player. In Menu and GameOver there is
        // no such canvas, so Find would give null.
        if (player == null || !Find<Canvas>("RedDPad").enabled) {
            return "the pad can't be used\n";
        }
        int index = direction == null ? -1 : Array.IndexOf(Directions, direction);
        if (direction != null && index < 0) {
            return "no direction " + direction + "\n";
        }
        // Passes 0 on release and 1 to 4 for Up, Right, Down and Left.
        player.SetDirection(index + 1);
        player.SetSprite(direction == null ? player.spriteNormal : DirectionSprites[index]);
        return "";
    }

    static string Screen() {
        var screen = new StringBuilder();
        // Every builder calls AddMusic, so a "Background Music" object exists in each scene for
        // this lookup.
        screen.AppendLine("scene " + PlayerLoop.Scene + ", music " + F(GameObject.Find("Background Music").GetComponent<AudioSource>().volume));
        // Only texts that are on and sit on an enabled canvas are listed. Line breaks are joined
        // so each text takes one line.
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(Visible)) {
            screen.AppendLine(text.text.Replace("\n", " "));
        }
        screen.AppendLine("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Where(Visible).Select(b => b.gameObject.name)));
        screen.AppendLine("sliders: " + string.Join(" ", Object.FindObjectsOfType<Slider>().Where(Visible).Select(s => s.gameObject.name + " " + F(s.value))));
        PlayerController player = Find<PlayerController>("Player");
        if (player != null) {
            Vector3 at = player.transform.position;
            // Reads the sprite from the child that InGame names "Body".
            screen.AppendLine("player at " + F(at.x) + ", " + F(at.y) + ", " + player.transform.FindChild("Body").GetComponent<SpriteRenderer>().sprite.name);
        }
        if (PlayerLoop.Scene == "InGame") {
            screen.AppendLine(Count<SmallEnemyController>() + " small enemies, " + Count<BigEnemyController>() + " big enemies, "
                + Count<BulletController>() + " bullets, " + Count<EnemyBulletController>() + " enemy bullets, "
                + Count<CloudController>() + " clouds, " + Count<BangController>() + " explosions");
        }
        return screen.ToString();
    }

    /// <summary>
    /// FindObjectsOfType looks only at live scene objects, so the prefab templates made in InGame
    /// are never counted.
    /// </summary>
    static int Count<T>() where T : Object => Object.FindObjectsOfType<T>().Length;

    /// <summary>
    /// Up to two decimals with trailing zeros dropped: 2 gives "2", 0.5 gives "0.5" and 1.234 gives
    /// "1.23".
    /// </summary>
    static string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);

    public static T Find<T>(string name) where T : Component {
        return Object.FindObjectsOfType<T>().FirstOrDefault(c => c.gameObject.name == name);
    }

    static bool Visible(Behaviour behaviour) {
        // GetComponentInParent checks the widget's own object, then its ancestors. Every widget
        // built here is a child of a canvas object, so one is found.
        return behaviour.enabled && behaviour.GetComponentInParent<Canvas>().enabled;
    }

    static void Menu() {
        AddMusic();
        // The fields can be set after AddComponent because Load keeps building true while a
        // builder runs. Awake is sent only once the whole scene is built.
        var manager = new GameObject("Menu Game Manager").AddComponent<MenuGameManager>();
        Canvas menu = manager.menu = AddCanvas("Menu");
        manager.btnPlay = AddButton(menu, "Play", manager.OnClickPlay);
        manager.btnHighScore = AddButton(menu, "HighScore", manager.OnClickHighScore);
        manager.sldSoundVolume = AddSlider(menu, "Sound", manager.OnSoundVolumeChange);
        manager.sldMusicVolume = AddSlider(menu, "Music", manager.OnMusicVolumeChange);
        Canvas table = manager.highScorePopup = AddCanvas("HighScore");
        manager.first = AddText(table, "First");
        manager.second = AddText(table, "Second");
        manager.third = AddText(table, "Third");
        AddButton(table, "Close", manager.OnClickClose);
    }

    static void InGame() {
        AddMusic();
        var manager = new GameObject("In Game Manager").AddComponent<InGameManager>();
        manager.smallEnemyStartSpeed = 2;
        manager.bigEnemyStartSpeed = 1.5f;
        manager.deltaSpeed = 0.5f;
        Canvas control = manager.gameControl = AddCanvas("GameControl");
        manager.btnSetting = AddButton(control, "Setting", manager.OnClickSetting);
        AddText(control, "Score").gameObject.AddComponent<ScoreManager>();
        Canvas setting = manager.settingPopup = AddCanvas("Setting");
        AddButton(setting, "Resume", manager.OnClickResmuse);
        AddButton(setting, "Menu", manager.OnClickMenu);
        manager.sldSoundVolume = AddSlider(setting, "Sound", manager.OnSoundVolumeChange);
        manager.sldMusicVolume = AddSlider(setting, "Music", manager.OnMusicVolumeChange);

        // The prefab objects stay out of the scene and get no messages. The game's scripts only
        // clone them with Instantiate, which copies the tag and the components.
        GameObject bang = PlayerLoop.Prefab(new GameObject("Bang"));
        bang.AddComponent<AudioSource>();
        bang.AddComponent<BangController>();
        // Two colliders of different hierarchies touch when their centres are closer than the sum
        // of their radii. A bullet at 0.1 and a small enemy at 0.5 touch within 0.6.
        GameObject bullet = AddCollider(PlayerLoop.Prefab(new GameObject("Bullet") { tag = "Bullet" }), 0.1f);
        bullet.AddComponent<BulletController>().speed = 8;
        GameObject enemyBullet = AddCollider(PlayerLoop.Prefab(new GameObject("EnemyBullet")), 0.1f);
        enemyBullet.AddComponent<EnemyBulletController>().speed = 5;

        GameObject small = AddCollider(PlayerLoop.Prefab(new GameObject("SmallEnemy")), 0.5f);
        small.AddComponent<AudioSource>();
        var smallEnemy = small.AddComponent<SmallEnemyController>();
        smallEnemy.health = 1;
        smallEnemy.bang = bang;
        smallEnemy.bullet = enemyBullet;
        AddChild(small, "Gun", 0, 0.8f);
        GameObject big = AddCollider(PlayerLoop.Prefab(new GameObject("BigEnemy")), 0.8f);
        big.AddComponent<AudioSource>();
        var bigEnemy = big.AddComponent<BigEnemyController>();
        bigEnemy.health = 3;
        bigEnemy.bang = bang;
        bigEnemy.bullet = enemyBullet;
        AddChild(big, "Gun1", -0.4f, 1.1f);
        AddChild(big, "Gun2", 0.4f, 1.1f);
        GameObject cloud = PlayerLoop.Prefab(new GameObject("Cloud"));
        cloud.AddComponent<SpriteRenderer>();
        var clouds = cloud.AddComponent<CloudController>();
        clouds.cloud1 = NewSprite("Cloud 1");
        clouds.cloud2 = NewSprite("Cloud 2");
        clouds.cloud3 = NewSprite("Cloud 3");
        clouds.cloud4 = NewSprite("Cloud 4");

        // Above the top edge; enemy spawners are turned to face down.
        for (float x = -7; x <= 7; x += 3.5f) {
            var spawn = AddChild(null, "Enemy Spawn", x, 6).AddComponent<EnemySpawn>();
            spawn.transform.rotation = Quaternion.Euler(0, 0, 180);
            spawn.smallEnemy = small;
            spawn.bigEnemy = big;
        }
        // Makes three cloud spawners at x -5, 0 and 5.
        for (int x = -5; x <= 5; x += 5) {
            AddChild(null, "Cloud Spawn", x, 6).AddComponent<CloudSpawn>().cloud = cloud;
        }

        GameObject player = AddCollider(AddChild(null, "Player", 0, -4), 0.5f);
        player.tag = "Player";
        player.AddComponent<AudioSource>();
        // Screen finds this child by the name "Body".
        AddChild(player, "Body").AddComponent<SpriteRenderer>();
        AddChild(player, "Gun", 0, 0.8f);
        var plane = player.AddComponent<PlayerController>();
        plane.bullet = bullet;
        plane.bang = bang;
        plane.fireRate = 0.25f;
        plane.spriteNormal = NewSprite("Plane");
        Canvas redDPad = manager.redDPad = AddCanvas("RedDPad");
        foreach (string direction in Directions) {
            // The pad images are never clicked. The hold and release commands stand in for
            // touching them, and they check that this canvas is enabled.
            AddChild(redDPad.gameObject, direction).AddComponent<Image>();
        }
        // The Fire button calls the player's Fire directly, with no manager in between.
        AddButton(manager.blueDPad = AddCanvas("BlueDPad"), "Fire", plane.Fire);
    }

    static void GameOver() {
        AddMusic();
        var manager = new GameObject("Game Over Manager").AddComponent<GameOverManager>();
        Canvas screen = AddCanvas("GameOver");
        manager.text = AddText(screen, "Score");
        manager.medalImage = AddChild(screen.gameObject, "Medal").AddComponent<Image>();
        manager.medal1 = NewSprite("Gold Medal");
        manager.medal2 = NewSprite("Silver Medal");
        manager.medal3 = NewSprite("Bronze Medal");
        manager.btnReplay = AddButton(screen, "Replay", manager.OnClickReplay);
        manager.btnMenu = AddButton(screen, "Menu", manager.OnClickMenu);
        Canvas popup = manager.enterNamePopup = AddCanvas("EnterName");
        manager.inpPlayer = AddChild(popup.gameObject, "Name").AddComponent<InputField>();
        AddButton(popup, "Ok", manager.OnClickOk);
        manager.error = AddText(popup, "Error");
        // The error text is set here once, so it stays fixed.
        manager.error.text = "A name has 1 to 12 characters";
    }

    static void AddMusic() {
        new GameObject("Background Music").AddComponent<AudioSource>();
    }

    static GameObject AddChild(GameObject parent, string name, float x = 0, float y = 0) {
        var child = new GameObject(name);
        // The parent is set before the position. The parent setter keeps the world position, so x
        // and y then land relative to the parent.
        child.transform.parent = parent?.transform;
        child.transform.localPosition = new Vector3(x, y, 0);
        return child;
    }

    static GameObject AddCollider(GameObject gameObject, float radius) {
        gameObject.AddComponent<CircleCollider2D>().radius = radius;
        return gameObject;
    }

    /// <summary>
    /// A Sprite is not a GameObject, so it never enters the scene. Only its name shows up on the
    /// screen.
    /// </summary>
    static Sprite NewSprite(string name) => new Sprite { name = name };

    static Canvas AddCanvas(string name) => new GameObject(name).AddComponent<Canvas>();

    static Text AddText(Canvas canvas, string name) => AddChild(canvas.gameObject, name).AddComponent<Text>();

    static Button AddButton(Canvas canvas, string name, Action onClick) {
        var button = AddChild(canvas.gameObject, name).AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Slider AddSlider(Canvas canvas, string name, Action onChange) {
        var slider = AddChild(canvas.gameObject, name).AddComponent<Slider>();
        // The slider's value is dropped, because the handlers given here take no argument.
        slider.onValueChanged.AddListener(value => onChange());
        return slider;
    }
}
