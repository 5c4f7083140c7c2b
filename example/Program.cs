// The engine's part: builds the scenes "menu" and "lab" and plays them from typed input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.Object;

/// <summary>
/// Main feeds standard input to Play and answers each line with Status; tests call Play, Status and
/// Build directly.
/// </summary>
public static class Program
{
    /// <summary>
    /// Masks are 1 &lt;&lt; layer, so the ground mask is 256 and the bolt mask 512, matching the
    /// (mask &amp; 1 &lt;&lt; layer) filter physics applies to colliders.
    /// </summary>
    const int GroundLayer = 8, BoltLayer = 9;
    /// <summary>
    /// The last scene built; Status lists UI only in the lab, so the menu's buttons never show in
    /// the ui field.
    /// </summary>
    static string scene;

    public static void Main()
    {
        bool quit = false;
        // Quit raises quitting inside Play, so "quit" is printed and the loop stops before the
        // next read.
        Application.quitting += () => quit = true;
        // Attached before the first LoadScene, which raises sceneLoaded during the call; otherwise
        // the menu would stay empty.
        SceneManager.sceneLoaded += Build;
        SceneManager.LoadScene("menu");
        for (string line; !quit && (line = Console.ReadLine()) != null; )
        {
            Play(line);
            Console.WriteLine(quit ? "quit" : Status());
        }
    }

    // [count] [left|right] [jump] [mouse X Y] [click NAME]: a frame of 0.02 s, count times.
    public static void Play(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int mouse = Array.IndexOf(words, "mouse"), click = Array.IndexOf(words, "click");
        if (mouse >= 0)
            Input.mousePosition = new Vector3(float.Parse(words[mouse + 1], CultureInfo.InvariantCulture), float.Parse(words[mouse + 2], CultureInfo.InvariantCulture), 0f);
        // Clicks are resolved before any frame runs; an unknown name gives null, and a disabled
        // button, like the lab's hidden ones, is only reported.
        Button button = click < 0 ? null : GameObject.Find(words[click + 1])?.GetComponent<Button>();
        if (button != null && button.enabled)
            button.onClick.Invoke();
        else if (click >= 0)
            Console.WriteLine($"click {words[click + 1]}: no enabled button");
        // Set on every line so a direction never carries over from the last one; with both words,
        // left wins.
        Input.axes["Horizontal"] = words.Contains("left") ? -1f : words.Contains("right") ? 1f : 0f;
        // For example "25 right" plays 25 frames; with no leading integer one frame is played, and
        // 0 or a negative count plays none.
        int frames = words.Length > 0 && int.TryParse(words[0], out int count) ? count : 1;
        for (int i = 0; i < frames; i++)
        {
            // The frame clears buttonsDown after Update, so jump lasts one frame even when count
            // is larger.
            if (i == 0 && words.Contains("jump"))
                Input.buttonsDown.Add("Jump");
            PlayerLoop.Frame(0.02f);
        }
    }

    public static string Status()
    {
        GameObject player = GameObject.Find("Player");
        string F(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
        health health = FindObjectsOfType<health>().FirstOrDefault();
        // Hearts appear in creation order, heart1 first; 'x' marks an Animator whose "health lost"
        // bool is set.
        string hearts = string.Concat(FindObjectsOfType<Animator>().Select(h => h.GetBool("health lost") ? 'x' : 'o'));
        // The is pattern binds tighter than &&, so this keeps a Text, Image or Button that is
        // enabled, and only in the lab.
        var shown = FindObjectsOfType<Behaviour>().Where(b => b is Text or Image or Button && b.enabled && scene == "lab");
        string ui = string.Join(",", shown.Select(e => e.gameObject.name).DefaultIfEmpty("-"));
        // Inactive prefabs are skipped, so the counts cover live copies, which keep their prefab's
        // name.
        GameObject[] live = FindObjectsOfType<GameObject>();
        return $"t={F(Time.time)} scene={scene} scale={F(Time.timeScale)} player={(player ? F(player.transform.position.x) + "," + F(player.transform.position.y) : "gone")}"
            + $" hp={(health ? F(health.currentHealth) : "-")} hearts={hearts} ui={ui} "
            + string.Join(" ", new[] { "block", "orb", "bolt", "effect" }.Select(n => $"{n}={live.Count(g => g.name == n)}"));
    }

    // Places the scene's objects and sets their fields by name, as a Unity scene file does.
    public static void Build(string name)
    {
        scene = name;
        var restart = new GameObject("restarter").AddComponent<Restart>();
        if (name == "menu")
        {
            AddButton("play", restart.dieath).enabled = true;
            AddButton("exit", restart.exit).enabled = true;
        }
        if (name != "lab")
            return;
        var cam = Place("Main Camera", 0f, 0f).AddComponent<Camera>();
        cam.transform.localPosition.z = -10f;
        // The top edge is at y -3; without a Rigidbody2D the box is a wall that bodies stop
        // against.
        AddBox(Place("ground", 0f, -3.5f), 12f, 1f, false).gameObject.layer = GroundLayer;

        GameObject player = Place("Player", -4f, -2f);
        Add<Rigidbody2D>(player, "gravityScale", 3f);
        AddBox(player, 1f, 2f, false);
        // FieldInfo.SetValue applies no implicit conversion, hence the LayerMask casts; the checks
        // sit at the feet (y -3) and the head (y -1), and the 0.5 by 1 box is the one crouching is
        // expected to disable.
        var controller = Add<CharacterController2D>(player, "m_WhatIsGround", (LayerMask)(1 << GroundLayer),
            "m_GroundCheck", Place("groundcheck", 0f, -1f, player.transform).transform,
            "m_CeilingCheck", Place("ceilingcheck", 0f, 1f, player.transform).transform,
            "m_CrouchDisableCollider", AddBox(player, 0.5f, 1f, false),
            "jumpsound", Place("jumpsound", 0f, 0f, player.transform).AddComponent<AudioSource>());
        Add<movement>(player, "con", controller, "speed", 40f);
        // These arguments create the hidden UI in this order, which is the order of the ui status:
        // text, text1, text12, image1, image12, restart, menu.
        var playerHealth = Add<health>(player, "maxhealth", 5f, "audio", Place("hurtsound", 0f, 0f, player.transform).AddComponent<AudioSource>(),
            "text", Hidden<Text>("text"), "text1", Hidden<Text>("text1"), "text12", Hidden<Text>("text12"), "image1", Hidden<Image>("image1"),
            "image12", Hidden<Image>("image12"), "button", AddButton("restart", restart.dieath), "button2", AddButton("menu", restart.Return1));
        // Blocks share the ground layer, so the ground-check mask covers them, and with no body
        // they are walls.
        GameObject block = Prefab("block", GroundLayer);
        AddBox(block, 0.5f, 0.5f, false);
        Add<Block>(block);
        GameObject spawner = Prefab("blockspawn", 0);
        Add<blockspawn>(spawner, "block", block, "vector2", new Vector2(0.5f, 0.5f));
        Add<Build>(player, "cam", cam, "BlockNorm", spawner);
        Add<bulletTime>(player, "characterController", controller, "layerMask", (LayerMask)(1 << BoltLayer), "slowRange", 2.5f, "Timeslowfactor", 0.3f, "unslow", 2f);

        GameObject orb = Prefab("orb", 0);
        AddBox(orb, 0.5f, 0.5f, true);
        Add<orb>(orb);
        Add<OrbSpawner>(Place("orbspawner", 0f, 0f), "OrbPrefab", orb, "SpawnRate", 0.5f);
        GameObject bolt = Prefab("bolt", BoltLayer);
        Add<Rigidbody2D>(bolt, "gravityScale", 0f);
        AddBox(bolt, 0.2f, 0.2f, true);
        Add<bullet>(bolt, "damage", 1f, "effect", Prefab("effect", 0));
        // Turned to face the Player on its left; the fire point's up is the turret's right.
        GameObject gun = Place("turret", 5f, 1f);
        // (0,0,1,0) is a half turn about z, so the turret's right axis points to world -x, toward
        // the Player.
        gun.transform.rotation = new Quaternion(0f, 0f, 1f, 0f);
        Transform firePoint = Place("firepoint", 1f, 0f, gun.transform).transform;
        // A -90° turn (sin and cos of -45°); with the parent's half turn the total is 90°, so at
        // build the fire point's up is (-1,0) and it sits at world (4,1).
        firePoint.localRotation = new Quaternion(0f, 0f, -0.7071068f, 0.7071068f);
        Add<turret>(gun, "firerate", 0.5f, "boltprefab", bolt, "firePoint1", firePoint);
        GameObject heal = Place("heal", 1f, -2.75f);
        AddBox(heal, 0.5f, 0.5f, true);
        Add<HEal>(heal, "heal", 1f);
        GameObject deathbox = Place("deathbox", 0f, -9f);
        AddBox(deathbox, 40f, 2f, true);
        Add<Deathbox>(deathbox, "respawnPoint", new Vector2(-4f, 0f), "transform1", player.transform, "transform2", gun.transform);

        var bar = Add<health_bar>(Place("healthbar", 0f, 0f), "health", playerHealth);
        for (int i = 1; i <= 5; i++)
            Set(bar, "heart" + i, Place("heart" + i, 0f, 0f, bar.transform).AddComponent<Animator>());
    }

    static GameObject Place(string name, float x, float y, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = new Vector3(x, y, 0f);
        return gameObject;
    }

    // Prefabs are kept inactive; Instantiate makes active copies.
    static GameObject Prefab(string name, int layer)
    {
        var gameObject = new GameObject(name) { layer = layer };
        // Find, FindObjectsOfType, the frame loop and physics all skip inactive objects, so a
        // prefab neither runs nor collides.
        gameObject.SetActive(false);
        return gameObject;
    }

    static BoxCollider2D AddBox(GameObject gameObject, float width, float height, bool trigger)
    {
        return Add<BoxCollider2D>(gameObject, "size", new Vector2(width, height), "isTrigger", trigger);
    }

    /// <summary>
    /// The object stays active but the component starts disabled, so Status lists it only once
    /// something enables it.
    /// </summary>
    static T Hidden<T>(string name) where T : Behaviour, new()
    {
        return Add<T>(new GameObject(name), "enabled", false);
    }

    static Button AddButton(string name, UnityAction onClick)
    {
        Button button = Hidden<Button>(name);
        button.onClick.AddListener(onClick);
        return button;
    }

    /// <summary>
    /// The array holds pairs of field name and value, so its length must be even; values are set
    /// after AddComponent and override field initializers.
    /// </summary>
    static T Add<T>(GameObject gameObject, params object[] namesAndValues) where T : Component, new()
    {
        var component = gameObject.AddComponent<T>();
        for (int i = 0; i < namesAndValues.Length; i += 2)
            Set(component, (string)namesAndValues[i], namesAndValues[i + 1]);
        return component;
    }

    static void Set(object target, string field, object value)
    {
        // Finds public or non-public instance fields, including inherited public ones such as
        // enabled; the value must be assignable to the field's type.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }
}
