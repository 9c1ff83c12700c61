/*
 * Exercises the Menu, InGame and GameOver scenes by starting a scene with Host.Start, sending text
 * commands through Play or advancing time with PlayerLoop.Run, and then checking live objects,
 * PlayerPrefs, static game fields and the scene name. All, One and Count query the objects that
 * are alive at that moment, so removal shows up as a lower count. Calm and Enemy cancel spawn and
 * fire invokes so that nothing happens by chance, and LastHeight follows a moving object until it
 * is removed. Static fields such as ScoreManager.score are shared between tests, so a test sets
 * the ones it relies on.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in is global: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    /// <summary>
    /// Length of one frame. Tolerances such as speed * Step allow an object to move one frame past
    /// a bound before it is stopped or removed.
    /// </summary>
    const float Step = PlayerLoop.Step;

    /// <summary>
    /// xUnit builds a new instance for every test, so this reset runs before each one. Without it,
    /// a test that paused with timeScale 0 would freeze the tests after it.
    /// </summary>
    public GameTests() {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
    }

    static void Play(params string[] commands) {
        foreach (string command in commands) {
            Host.Command(command);
        }
    }

    /// <summary>
    /// FindObjectsOfType returns only live objects, so a destroyed object drops out of All, One and
    /// Count.
    /// </summary>
    static T[] All<T>() where T : Object => Object.FindObjectsOfType<T>();
    /// <summary>
    /// Single throws unless exactly one object exists, so One also checks that the object is
    /// unique.
    /// </summary>
    static T One<T>() where T : Object => All<T>().Single();
    static int Count<T>() where T : Object => All<T>().Length;
    /// <summary>
    /// Reads the volume of the background music source. If no "Background Music" object exists,
    /// GameObject.Find returns null and this throws.
    /// </summary>
    static float Music => GameObject.Find("Background Music").GetComponent<AudioSource>().volume;
    static PlayerController Player => Host.Find<PlayerController>("Player");
    static EnemySpawn Spawn => All<EnemySpawn>()[0];

    // InGame with no enemy spawning, so that nothing comes by chance.
    static void Calm() {
        Host.Start("InGame");
        foreach (EnemySpawn spawn in All<EnemySpawn>()) {
            // Cancels the repeating SpawnEnemy invoke by name after the scene has started, so the
            // schedule already exists and can be removed.
            spawn.CancelInvoke("SpawnEnemy");
        }
    }

    // An unarmed enemy flying down from (0, y).
    static GameObject Enemy(GameObject prefab, float y) {
        // Uses the spawner's rotation so the enemy moves the same way as spawned ones.
        var enemy = (GameObject)Object.Instantiate(prefab, new Vector3(0, y, 0), Spawn.transform.rotation);
        // Runs one frame before cancelling Fire, so a Fire invoke that is scheduled when the enemy
        // starts is in place to be cancelled.
        PlayerLoop.Run(Step);
        enemy.GetComponent<MonoBehaviour>().CancelInvoke("Fire");
        return enemy;
    }

    // Runs frames until the object is removed; returns its last height.
    static float LastHeight(Component component) {
        // Stays NaN if the object is already gone before the first frame.
        float y = float.NaN;
        // Height is recorded before each frame, so the returned value is the object's last
        // position while it still existed. The 5000-frame cap stops an object that is never
        // removed from looping forever.
        for (int frame = 0; frame < 5000 && All<Transform>().Contains(component.transform); frame++) {
            y = component.transform.position.y;
            PlayerLoop.Run(Step);
        }
        return y;
    }

    [Fact]
    public void MenuPlayLoadsInGame() {
        Host.Start("Menu");
        Play("click Play");
        Assert.NotNull(Player);
    }

    [Fact]
    public void MenuHighScoreShowsTheTableAndCloses() {
        PlayerPrefs.SetString("player1", "Ann");
        PlayerPrefs.SetInt("score1", 9);
        PlayerPrefs.SetString("player3", "Bo");
        Host.Start("Menu");
        var manager = One<MenuGameManager>();
        Play("click HighScore");
        // Slot 2 has no prefs and slot 3 has a name but no score, so the defaults "Player" and 0
        // fill the gaps.
        Assert.Equal(new[] { "Ann: 9", "Player: 0", "Bo: 0" }, new[] { manager.first.text, manager.second.text, manager.third.text });
        Assert.True(manager.highScorePopup.enabled && !manager.menu.enabled);
        Play("click Close");
        Assert.True(manager.menu.enabled && !manager.highScorePopup.enabled);
    }

    [Fact]
    public void MenuSlidersStoreTheVolumes() {
        Host.Start("Menu");
        Play("slide Sound 0.2", "slide Music 0.3");
        // The music slider changes the live background volume right away, not only the stored
        // pref.
        Assert.Equal((0.2f, 0.3f, 0.3f), (PlayerPrefs.GetFloat("soundVolume", 0), PlayerPrefs.GetFloat("musicVolume", 0), Music));
        // Restarting the scene checks that the sliders read their start values back from
        // PlayerPrefs.
        Host.Start("Menu");
        Assert.Equal((0.2f, 0.3f, 0.3f), (Host.Find<Slider>("Sound").value, Host.Find<Slider>("Music").value, Music));
    }

    [Fact]
    public void InGameStartResetsTheGame() {
        PlayerPrefs.SetFloat("soundVolume", 0.3f);
        PlayerPrefs.SetFloat("musicVolume", 0.4f);
        // Static state is set to wrong values on purpose, so that each assert below shows Start
        // resetting it.
        InGameManager.isPlaying = false;
        InGameManager.smallEnemySpeed = InGameManager.bigEnemySpeed = 99;
        Time.timeScale = 0;
        Host.Start("InGame");
        var manager = One<InGameManager>();
        Assert.True(InGameManager.isPlaying && !manager.settingPopup.enabled);
        Assert.Equal((manager.smallEnemyStartSpeed, manager.bigEnemyStartSpeed), (InGameManager.smallEnemySpeed, InGameManager.bigEnemySpeed));
        Assert.Equal((0.3f, 0.4f, 0.4f, 1f), (InGameManager.soundVolume, InGameManager.musicVolume, Music, Time.timeScale));
    }

    [Fact]
    public void PadMovesThePlayerToTheBounds() {
        Calm();
        PlayerController player = Player;
        SpriteRenderer body = player.transform.FindChild("Body").GetComponent<SpriteRenderer>();
        // Each entry gives a pad direction, whether it moves y or x, and the bound it must stop
        // at: ±5 vertically and ±7.5 horizontally.
        foreach (var (direction, vertical, bound) in new[] { ("Up", true, 5f), ("Right", false, 7.5f), ("Down", true, -5f), ("Left", false, -7.5f) }) {
            Play("hold " + direction, "wait 4");
            Vector3 at = player.transform.position;
            // Abs lets one range check both signs. The player may pass the bound by at most one
            // frame of movement.
            Assert.InRange(System.Math.Abs(vertical ? at.y : at.x), System.Math.Abs(bound), System.Math.Abs(bound) + player.speed * Step);
            Assert.NotSame(player.spriteNormal, body.sprite);
            // After release the player keeps its position for half a second and returns to the
            // normal sprite.
            Play("release", "wait 0.5");
            Assert.Equal(at, player.transform.position);
            Assert.Same(player.spriteNormal, body.sprite);
        }
        // While not playing, holding a direction leaves the sprite unchanged.
        InGameManager.isPlaying = false;
        Play("hold Up");
        Assert.Same(player.spriteNormal, body.sprite);
    }

    [Fact]
    public void FireShootsOneBulletEachFireRate() {
        Calm();
        Vector3 gun = Player.transform.FindChild("Gun").position;
        // Two clicks in a row give one bullet, because the second falls within fireRate.
        Play("click Fire", "click Fire");
        var bullet = One<BulletController>();
        Assert.Equal(gun.x, bullet.transform.position.x);
        // By now the bullet has moved at most three frames above the gun.
        Assert.InRange(bullet.transform.position.y, gun.y, gun.y + 3 * bullet.speed * Step);
        // Once fireRate has passed, the next click fires again, giving a second bullet.
        PlayerLoop.Run(Player.fireRate);
        Play("click Fire");
        Assert.Equal(2, Count<BulletController>());
        // Player bullets are removed at height 5, so their last height is within one frame below
        // it.
        Assert.InRange(LastHeight(bullet), 5 - bullet.speed * Step, 5f);
    }

    [Fact]
    public void SpawnersSendEnemiesThatFireDown() {
        Host.Start("InGame");
        // The player is moved far below the field so enemy bullets cannot reach it.
        Player.transform.position = new Vector3(0, -100, 0);
        bool small = false, big = false;
        EnemyBulletController shot = null;
        // Runs until a small enemy, a big enemy and an enemy bullet above y 0 have all been seen,
        // up to 6000 frames.
        for (int frame = 0; frame < 6000 && !(small && big && shot != null); frame++) {
            PlayerLoop.Run(Step);
            small |= Count<SmallEnemyController>() > 0;
            big |= Count<BigEnemyController>() > 0;
            // Reassigned every frame. A bullet above 0 lets LastHeight follow most of its fall.
            shot = All<EnemyBulletController>().FirstOrDefault(b => b.transform.position.y > 0);
        }
        Assert.True(small && big);
        Assert.InRange(LastHeight(shot), -5f, -5 + shot.speed * Step);
        var enemy = All<SmallEnemyController>().Concat<MonoBehaviour>(All<BigEnemyController>()).First();
        // A spawned enemy keeps its spawner's x, within 0.01.
        Assert.Contains(All<EnemySpawn>(), s => System.Math.Abs(s.transform.position.x - enemy.transform.position.x) < 0.01f);
        // Enemies are removed between heights -5.5 and -5.4.
        Assert.InRange(LastHeight(enemy), -5.5f, -5.4f);
    }

    [Fact]
    public void BulletsKillEnemiesForPointsAndRammingScoresNothing() {
        Calm();
        Enemy(Spawn.smallEnemy, 1);
        Play("click Fire", "wait 0.6");
        // One bullet kills a small enemy for 1 point and leaves one explosion.
        Assert.Equal((1, 0, 1), (ScoreManager.score, Count<SmallEnemyController>(), Count<BangController>()));
        Assert.Equal("Score: 1", Host.Find<Text>("Score").text);
        // With health 2, the first hit neither kills nor scores. The second hit removes it and
        // adds 2, bringing the score from 1 to 3.
        Enemy(Spawn.bigEnemy, 2).GetComponent<BigEnemyController>().health = 2;
        Play("click Fire", "wait 0.8");
        Assert.Equal((1, 1), (ScoreManager.score, Count<BigEnemyController>()));
        Play("click Fire", "wait 0.6");
        Assert.Equal((3, 0), (ScoreManager.score, Count<BigEnemyController>()));
        // An enemy placed low reaches the player and is destroyed without changing the score.
        Enemy(Spawn.smallEnemy, -2.5f);
        Play("wait 0.5");
        Assert.Equal((3, 0, 2), (ScoreManager.score, Count<SmallEnemyController>(), Count<BangController>()));
    }

    [Fact]
    public void EnemySpeedsRiseEveryTenSecondsUntilTwoOver() {
        Calm();
        var manager = One<InGameManager>();
        // At 9.9 s speeds are unchanged. At 10.1 s one deltaSpeed step has been applied. After 70
        // s more they are capped at the start speeds plus 2.
        PlayerLoop.Run(9.9f);
        Assert.Equal(manager.smallEnemyStartSpeed, InGameManager.smallEnemySpeed);
        PlayerLoop.Run(0.2f);
        Assert.Equal(manager.bigEnemyStartSpeed + manager.deltaSpeed, InGameManager.bigEnemySpeed);
        PlayerLoop.Run(60);
        Assert.Equal((manager.smallEnemyStartSpeed + 2, manager.bigEnemyStartSpeed + 2), (InGameManager.smallEnemySpeed, InGameManager.bigEnemySpeed));
    }

    [Fact]
    public void CloudsTakeOneOfFourSpritesAndDriftDown() {
        Calm();
        CloudSpawn spawn = All<CloudSpawn>()[0];
        PlayerLoop.Run(spawn.cloudBegin + 0.1f);
        // Picks the cloud created by this spawner, found by matching its x.
        var cloud = All<CloudController>().First(c => c.transform.position.x == spawn.transform.position.x);
        Assert.InRange(LastHeight(cloud), -5.5f, -5.5f + cloud.speed * Step);
        // Enough clouds that every band of the sprite rule is met.
        var clouds = Enumerable.Range(0, 200).Select(i => (GameObject)Object.Instantiate(spawn.cloud, new Vector3(0, 100, 0), Quaternion.identity)).ToList();
        // One frame lets each new cloud choose its sprite.
        PlayerLoop.Run(Step);
        Sprite[] sprites = { cloud.cloud1, cloud.cloud2, cloud.cloud3, cloud.cloud4 };
        // The sprite index is thresold / 2.5 truncated and capped at 3. For example, 6 gives 2.4,
        // which is cloud3, and 10 or more gives cloud4.
        Assert.All(clouds.Select(o => o.GetComponent<CloudController>()), c => Assert.Same(sprites[System.Math.Min(3, (int)(c.thresold / 2.5f))], c.GetComponent<SpriteRenderer>().sprite));
    }

    [Fact]
    public void AnExplosionTakesTheSoundVolumeAndGoes() {
        PlayerPrefs.SetFloat("soundVolume", 0.3f);
        Calm();
        var bang = (GameObject)Object.Instantiate(Player.bang, new Vector3(0, 0, 0), Quaternion.identity);
        // The explosion uses the stored sound volume and is removed between 0.6 s and 0.75 s.
        PlayerLoop.Run(0.6f);
        Assert.Equal(0.3f, bang.GetComponent<AudioSource>().volume);
        PlayerLoop.Run(0.15f);
        Assert.Equal(0, Count<BangController>());
    }

    [Fact]
    public void SettingPausesResumesAndLeaves() {
        Calm();
        var manager = One<InGameManager>();
        // Left is still held when the game pauses, so any movement during the wait would show up.
        Play("hold Left", "click Setting");
        Vector3 at = Player.transform.position;
        Play("wait 1");
        Assert.Equal(at, Player.transform.position);
        Assert.False(manager.btnSetting.enabled || manager.redDPad.enabled || manager.blueDPad.enabled);
        // After Resume the held direction moves the player left again.
        Play("click Resume", "wait 0.2");
        Assert.True(Player.transform.position.x < at.x);
        Assert.True(manager.btnSetting.enabled && manager.redDPad.enabled && manager.blueDPad.enabled && !manager.settingPopup.enabled);
        // A "pause" command opens the setting popup and sets timeScale to 0.
        Play("pause");
        Assert.True(manager.settingPopup.enabled && Time.timeScale == 0);
        Play("click Menu");
        Assert.Equal("Menu", PlayerLoop.Scene);
    }

    [Fact]
    public void SettingVolumesApplyAndAreKept() {
        PlayerPrefs.SetFloat("musicVolume", 0.5f);
        Calm();
        // Reopening the settings after Resume shows whether the sliders kept their values.
        Play("click Setting", "slide Sound 0.3", "slide Music 0.2", "click Resume", "click Setting");
        Assert.Equal((0.3f, 0.3f, 0.3f), (InGameManager.soundVolume, PlayerPrefs.GetFloat("soundVolume", 0), Player.GetComponent<AudioSource>().volume));
        Assert.Equal((0.2f, 0.2f, 0.2f), (Host.Find<Slider>("Music").value, Music, PlayerPrefs.GetFloat("musicVolume", 0)));
        // The GameOver scene reads the stored music volume.
        Host.Start("GameOver");
        Assert.Equal(0.2f, Music);
    }

    [Fact]
    public void ThePlayerHitSavesTheScoreAndGameOverFollows() {
        Calm();
        ScoreManager.score = 3;
        // An enemy bullet placed just above the player hits it.
        Object.Instantiate(Spawn.smallEnemy.GetComponent<SmallEnemyController>().bullet, new Vector3(0, -3, 0), Spawn.transform.rotation);
        Play("wait 0.2");
        // The hit destroys the player, stops play and saves the score under "score".
        Assert.True(Player == null && !InGameManager.isPlaying);
        Assert.Equal((1, 3), (Count<BangController>(), PlayerPrefs.GetInt("score", 0)));
        // The scene changes to GameOver between 2.8 s and 3.3 s after the hit.
        Play("wait 2.6");
        Assert.Equal("InGame", PlayerLoop.Scene);
        Play("wait 0.5");
        Assert.Equal("GameOver", PlayerLoop.Scene);
    }

    /// <summary>
    /// Fills the table with A50, B40 and C30 and stores the score of the last game.
    /// </summary>
    static GameOverManager GameOver(int score) {
        foreach (var (place, name, points) in new[] { (1, "A", 50), (2, "B", 40), (3, "C", 30) }) {
            PlayerPrefs.SetString("player" + place, name);
            PlayerPrefs.SetInt("score" + place, points);
        }
        PlayerPrefs.SetInt("score", score);
        Host.Start("GameOver");
        return One<GameOverManager>();
    }

    /// <summary>
    /// Joins each place as name plus score, for example "A50 B40 C30".
    /// </summary>
    static string Table() => string.Join(" ", new[] { 1, 2, 3 }.Select(p => PlayerPrefs.GetString("player" + p, "") + PlayerPrefs.GetInt("score" + p, 0)));

    [Fact]
    public void AHighScoreTakesItsPlaceWithANameOfOneToTwelveCharacters() {
        // Each score takes its place in the table, pushes the lower entries down and drops the old
        // third.
        foreach (var (score, medal, table) in new[] { (60, 1, "Twelve chars60 A50 B40"), (45, 2, "A50 Twelve chars45 B40"), (35, 3, "A50 B40 Twelve chars35") }) {
            GameOverManager manager = GameOver(score);
            Assert.Same(new[] { manager.medal1, manager.medal2, manager.medal3 }[medal - 1], manager.medalImage.sprite);
            Assert.Equal("New high score:\n " + score, manager.text.text);
            // An empty name and a 13-character name are both rejected. The name popup stays open
            // and the buttons stay hidden.
            foreach (string name in new[] { "", "Thirteen char" }) {
                Play("type Name " + name, "click Ok");
                Assert.True(manager.error.enabled && manager.enterNamePopup.enabled && !manager.btnReplay.enabled && !manager.btnMenu.enabled);
            }
            Play("type Name Twelve chars", "click Ok");
            Assert.Equal(table, Table());
            Assert.True(manager.btnReplay.enabled && manager.btnMenu.enabled && !manager.enterNamePopup.enabled);
        }
    }

    [Fact]
    public void AScoreThatTiesTheThirdIsPlain() {
        // A score equal to the third entry is not a high score, so the table is unchanged.
        GameOverManager manager = GameOver(30);
        Assert.Equal("Score:\n30", manager.text.text);
        Assert.False(manager.enterNamePopup.enabled || manager.medalImage.enabled);
        Assert.Equal("A50 B40 C30", Table());
    }

    [Fact]
    public void GameOverShowsTheAdsAndLeavingReleasesThem() {
        // Console output is captured and read as the ad log. The finally block restores the
        // console for the tests after this one.
        TextWriter console = System.Console.Out;
        var log = new StringWriter();
        System.Console.SetOut(log);
        try {
            Host.Start("GameOver");
            Assert.Contains("Banner YOUR_BANNER_AD_UNIT_ID loaded with keywords game\nInterstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded with keywords game\nBanner YOUR_BANNER_AD_UNIT_ID shown at Top\n", log.ToString());
            // The interstitial is shown between 2.9 s and 3.1 s after GameOver starts.
            Play("wait 2.9");
            Assert.DoesNotContain("shown\n", log.ToString());
            Play("wait 0.2");
            Assert.EndsWith("Interstitial YOUR_INTERSTITIAL_AD_UNIT_ID shown\n", log.ToString());
            // Leaving by either button hides and destroys the banner and destroys the
            // interstitial.
            foreach (var (button, scene) in new[] { ("Replay", "InGame"), ("Menu", "Menu") }) {
                Host.Start("GameOver");
                Play("click " + button);
                Assert.EndsWith("Banner YOUR_BANNER_AD_UNIT_ID hidden\nBanner YOUR_BANNER_AD_UNIT_ID destroyed\nInterstitial YOUR_INTERSTITIAL_AD_UNIT_ID destroyed\n", log.ToString());
                Assert.Equal(scene, PlayerLoop.Scene);
            }
        } finally {
            System.Console.SetOut(console);
        }
    }
}
