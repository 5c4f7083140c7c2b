/*
 * xUnit tests that play the example's lab with Program.Play and check it through Program.Status,
 * component fields and captured console output. xUnit builds a new JobTests for each test, so the
 * constructor redirects Console to a fresh StringWriter, resets the static time and mouse state
 * left by earlier tests, reloads the lab, disables the turret and orb spawner, and plays one frame
 * so the enabled scripts' Awake and Start have run. The engine keeps its objects and time in
 * statics, hence the assembly attribute turning off parallel runs. Helpers read one status key,
 * count printed sound lines and spawn prefab copies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Program;
using static UnityEngine.Object;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A test a job, in the example's "lab" after its first frame.
public class JobTests
{
    readonly StringWriter console = new();

    /// <summary>
    /// Static, so Build is attached once; attaching it per instance would build the lab once more
    /// with each new test.
    /// </summary>
    static JobTests() => SceneManager.sceneLoaded += Program.Build;

    public JobTests()
    {
        Console.SetOut(console);
        // Statics survive between tests, and bullet time changes timeScale and fixedDeltaTime.
        Time.time = 0f;
        Time.timeScale = 1f;
        Time.fixedDeltaTime = 0.02f;
        Input.mousePosition = Vector3.zero;
        // Loading first destroys every object and pending destroy left by the previous test.
        SceneManager.LoadScene("lab");
        Find<turret>().enabled = false;
        Find<OrbSpawner>().enabled = false;
        Play("1");
    }

    static GameObject Player => GameObject.Find("Player");
    static Vector2 Velocity => Player.GetComponent<Rigidbody2D>().velocity;
    static T Find<T>() where T : Object => FindObjectsOfType<T>().First();
    /// <summary>
    /// Takes the value of the one status word key=value, for example "hp=4" gives "4"; Single fails
    /// if the key is absent.
    /// </summary>
    static string Shown(string key) => Status().Split(' ').Single(w => w.StartsWith(key + "="))[(key.Length + 1)..];
    /// <summary>
    /// AudioSource.Play prints "sound: " and the object's name, so this counts plays of that
    /// source.
    /// </summary>
    int Sounds(string name) => console.ToString().Split('\n').Count(line => line == "sound: " + name);
    static GameObject Spawn(GameObject prefab, float x, float y) => Instantiate(prefab, new Vector3(x, y, 0f), Quaternion.identity);
    static GameObject Bolt => Find<turret>().boltprefab;

    static void Near(float x, float y, Vector2 actual)
    {
        Assert.Equal(x, actual.x, 0.1f);
        Assert.Equal(y, actual.y, 0.1f);
    }

    [Fact]
    public void RunSmoothsTowardTenTimesMoveAndFlips()
    {
        Play("2 right");
        Assert.InRange(Velocity.x, 0.1f, 7f);
        Play("25 right");
        // Full speed after 27 frames: input 1 × speed 40 × 0.02 × 10 = 8.
        Assert.Equal(1f * 40f * 0.02f * 10f, Velocity.x, 0.1f);
        Play("25 left");
        Assert.Equal(-1f, Player.transform.localScale.x);
    }

    [Fact]
    public void JumpsFromTheGroundOnlyAndCannotSteerInTheAir()
    {
        Play("2 jump");
        Assert.InRange(Velocity.y, 10f, 16f);
        // In five airborne frames, steering leaves the x velocity at 0 and the second jump press
        // plays no second jump sound.
        Play("5 jump left");
        Assert.Equal(0f, Velocity.x);
        Assert.Equal(1, Sounds("jumpsound"));
    }

    [Fact]
    public void LandsOnceOnTheFirstStepBack()
    {
        int landings = 0;
        Find<CharacterController2D>().OnLandEvent.AddListener(() => landings++);
        // 0.4 s after the jump the Player is still airborne; 60 more frames must bring exactly one
        // landing.
        Play("20 jump");
        Assert.Equal(0, landings);
        Play("60");
        Assert.Equal(1, landings);
    }

    [Fact]
    public void CrouchSlowsAndDisablesTheColliderUntilStanding()
    {
        var controller = Find<CharacterController2D>();
        var crouches = new List<bool>();
        controller.OnCrouchEvent.AddListener(crouches.Add);
        // With movement off, the test's own Move calls are the only input.
        Find<movement>().enabled = false;
        for (int i = 0; i < 30; i++)
        {
            controller.Move(0.8f, true, false);
            Play("1");
        }
        // Expected crouched speed: 8 × 0.36 = 2.88.
        Assert.Equal(8f * 0.36f, Velocity.x, 0.1f);
        Collider2D collider = FindObjectsOfType<Collider2D>().Single(c => !c.enabled);
        controller.Move(0.8f, false, false);
        Assert.True(collider.enabled);
        // The block spans y -0.95 to -0.45 just above the ceiling check at y -1, so standing up is
        // expected to be refused.
        Spawn(Find<Build>().BlockNorm.GetComponent<blockspawn>().block, Player.transform.position.x, -0.7f);
        controller.Move(0.8f, false, false);
        Assert.False(collider.enabled);
        Assert.Equal(new[] { true, false, true }, crouches);
    }

    [Fact]
    public void BuildsBlocksUnderTheMouseOnlyOverSomething()
    {
        // Screen (400,100) maps to world (0,-3.33): a unit is 2 × 5 / 600 = 1/60, so x = 0 and y =
        // -200/60, a point inside the ground.
        Play("3 mouse 400 100");
        Block first = Find<Block>();
        Near(0f, -3.33f, first.transform.position);
        // (400,570) is world y 4.5, empty air, so no block may appear above y 0.
        Play("40 mouse 400 570");
        Assert.True(first);
        Assert.All(FindObjectsOfType<Block>(), b => Assert.True(b.transform.position.y < 0f));
        Play("12");
        // After 56 frames in all, blocks are expected to be gone, with one active spawner copy
        // left.
        Assert.Equal("0", Shown("block"));
        Assert.Single(FindObjectsOfType<blockspawn>());
    }

    [Fact]
    public void OrbsSpawnAtTheRateOnWholePlacesAndOnlyThePlayerTakesThem()
    {
        Find<OrbSpawner>().enabled = true;
        // Far away and weightless, the Player picks up no orb while they accumulate.
        Player.GetComponent<Rigidbody2D>().gravityScale = 0f;
        Player.transform.position = new Vector3(-30f, 30f, 0f);
        Play("204");
        orb[] orbs = FindObjectsOfType<orb>();
        Assert.Equal(3, orbs.Length);
        Assert.All(orbs, o => Assert.True(o.transform.position is { x: >= -8f and <= 7f and var x, y: >= -4f and <= 3f and var y } && x % 1f == 0f && y % 1f == 0f));
        // A copy at x 30 touched only by a bolt must survive, while the orb the Player is placed
        // on must be taken.
        GameObject kept = Spawn(orbs[0].gameObject, 30f, 0f);
        Spawn(Bolt, 30f, 0f);
        Player.transform.position = orbs[0].transform.position;
        Play("1");
        Assert.False(orbs[0]);
        Assert.True(kept);
    }

    [Fact]
    public void TurretAimsAndFiresAtTheRateUntilThePlayerIsGone()
    {
        var gun = Find<turret>();
        gun.enabled = true;
        // Bullet time is off so nearby bolts cannot slow the clock and shift the firing frames.
        Find<bulletTime>().enabled = false;
        var shots = new HashSet<bullet>();
        for (int frame = 1; frame < 400; frame++)
        {
            // Once the Player is destroyed at frame 270 no shot may follow, leaving three in all.
            if (frame == 270)
                Destroy(Player);
            Play("1");
            Vector3 aim = Player ? (Player.transform.position - gun.transform.position).normalized : default;
            foreach (bullet shot in FindObjectsOfType<bullet>().Where(shots.Add))
            {
                Assert.Contains(frame, new[] { 50, 151, 252 }); // t = 1, then 2 s (100 frames) on
                // Velocity divided by bulletforce must equal the unit direction to the Player, and
                // so must the fire point's up.
                Near(aim.x, aim.y, shot.GetComponent<Rigidbody2D>().velocity * (1f / gun.bulletforce));
                Near(aim.x, aim.y, gun.firePoint1.up);
            }
        }
        Assert.Equal(3, shots.Count);
    }

    [Fact]
    public void BoltsDamageWhatHasHealthLeaveAnEffectAndExpire()
    {
        Find<bulletTime>().enabled = false;
        GameObject hit = Spawn(Bolt, -2f, -2f), miss = Spawn(Bolt, 0f, 4.5f);
        // Starting at x -2, 1.4 units from the Player's edge at x -3.5, a bolt at 10 units/s
        // reaches it in about 7 frames.
        hit.GetComponent<Rigidbody2D>().velocity = new Vector2(-10f, 0f);
        Play("15");
        Assert.False(hit);
        Assert.Equal("4", Shown("hp"));
        Assert.Equal(1, Sounds("hurtsound"));
        Assert.Equal("1", Shown("effect"));
        Play("50");
        Assert.Equal("0", Shown("effect"));
        // The still bolt must live through 235 frames (4.7 s) and be gone by 255 (5.1 s).
        Play("170");
        Assert.True(miss);
        Play("20");
        Assert.False(miss);
    }

    [Fact]
    public void HealthIsCappedAndAtZeroThePlayerDiesAndGameOverShows()
    {
        var health = Find<health>();
        // 7 is expected to be capped to maxhealth 5 within a frame.
        health.currentHealth = 7f;
        Play("1");
        Assert.Equal("5", Shown("hp"));
        health.TakeDamage(5f);
        Play("1");
        Assert.Equal("gone", Shown("player"));
        // Listed in creation order, all seven hidden UI elements are now enabled.
        Assert.Equal("text,text1,text12,image1,image12,restart,menu", Shown("ui"));
    }

    [Fact]
    public void HealPickupAddsHealAndAnyColliderUsesItUp()
    {
        Find<health>().currentHealth = 3f;
        // Walking right from x -4 must reach the heal at x 1 within 50 frames, taking hp from 3 to
        // 4.
        Play("50 right");
        Assert.Equal("4", Shown("hp"));
        Assert.Null(GameObject.Find("heal"));
        // Reloading restores the pickup; a bolt copy on it, not the Player, must also use it up.
        SceneManager.LoadScene("lab");
        Spawn(Bolt, 1f, -2.75f);
        Play("1");
        Assert.Null(GameObject.Find("heal"));
    }

    [Fact]
    public void HeartsShowWholeHealthAndRelightOnHealing()
    {
        var shown = new List<string>();
        foreach (float value in new[] { 5f, 4f, 4.5f, 3f, 2f, 4f, 1f, 0f })
        {
            Find<health>().currentHealth = value;
            Play("1");
            shown.Add(Shown("hearts"));
        }
        // 4.5 lights four hearts just like 4, and going from 2 back to 4 relights two.
        Assert.Equal(new[] { "ooooo", "xoooo", "xoooo", "xxooo", "xxxoo", "xoooo", "xxxxo", "xxxxx" }, shown);
    }

    [Fact]
    public void DeathboxMovesWhateverEntersToTheRespawnPointAndResetsRotations()
    {
        // (0,0,0.6,0.8) is already unit length; (3,-8.5) lies inside the deathbox, which spans y
        // -10 to -8.
        Player.transform.rotation = new Quaternion(0f, 0f, 0.6f, 0.8f);
        Player.transform.position = new Vector3(3f, -8.5f, 0f);
        GameObject bolt = Spawn(Bolt, 9f, -8.5f);
        Play("1");
        Near(-4f, 0f, Player.transform.position);
        Near(-4f, 0f, bolt.transform.position);
        Assert.Equal(Quaternion.identity, Player.transform.rotation);
        // The turret is expected to be reset with its up along +x; built with a half turn, its up
        // was (0,-1).
        Near(1f, 0f, Find<turret>().transform.up);
    }

    [Fact]
    public void BulletTimeSlowsNearABoltThenRecoversWithTheJumpForce()
    {
        // The bolt is 2 units from the Player, inside slowRange 2.5, and is destroyed at the end
        // of the next frame (due at 0.03, time reaches 0.04).
        Destroy(Spawn(Bolt, -2f, -2f), 0.01f);
        Play("1");
        Assert.Equal(0.3f, Time.timeScale, 0.001f);
        Assert.Equal(0.006f, Time.fixedDeltaTime, 0.0001f);
        Play("20");
        Assert.Equal(0.5f, Time.timeScale, 0.001f);
        Assert.Equal(1600f, Find<CharacterController2D>().m_JumpForce, 1f);
        Play("60");
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ButtonsRestartTheLabGoToTheMenuAndQuit()
    {
        int quits = 0;
        Action quit = () => quits++;
        Application.quitting += quit;
        GameObject first = Player;
        // The restart button is still hidden, so the click is only reported and the Player stays.
        Play("click restart");
        Assert.Same(first, Player);
        Find<health>().TakeDamage(5f);
        Play("click restart");
        Play("click restart");
        // After the two clicks the lab has been rebuilt: a new Player with full hp.
        Assert.NotSame(first, Player);
        Assert.Equal("5", Shown("hp"));
        Find<health>().TakeDamage(5f);
        Play("1");
        // A frame is played first so the dead Player's UI is shown before the menu click.
        Play("click menu");
        Assert.Equal("menu", Shown("scene"));
        Play("click exit");
        // exit raises quitting once through Application.Quit, and play loads the lab again.
        Play("click play");
        Application.quitting -= quit;
        Assert.Equal(1, quits);
        Assert.Equal("lab", Shown("scene"));
    }
}
