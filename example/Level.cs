// The engine's part: a small level built in code from the game's scripts, wired as a scene file would wire them.
// Nothing is drawn: every sprite is a blank placeholder.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Level
{
    /// <summary>
    /// Ground layer: boxes go here by default and each character's mask is 1 &lt;&lt; 8 = 256, so
    /// the stub's Raycast hits these boxes but not the characters on layer 0.
    /// </summary>
    const int GroundLayer = 8;

    public BaseCharacterController player, companion;
    public WaveGenerator generator;
    public WaveReciever flash, toggle, shortOut, push;
    public ScrollingLevelCamera levelCamera;
    public PauseMenu pauseMenu;
    public Text textBox;
    public Timer timer;
    public TimeOfDay timeOfDay;

    // Each command is an input name held down: a button on its first frame, an axis on every frame.
    static Dictionary<string, (string name, float value)> keys = new Dictionary<string, (string, float)>
    {
        // left and right share the Horizontal axis at -1 and +1; wait feeds only an empty-named
        // input, so its frames pass with no real key.
        ["left"] = ("Horizontal", -1), ["right"] = ("Horizontal", 1), ["jump"] = ("Vertical", 1),
        ["call"] = ("Call", 1), ["companion"] = ("CompanionJump", 1), ["pause"] = ("Pause", 1), ["wait"] = ("", 0)
    };

    /// <summary>
    /// Reset comes first so that each build starts from an empty scene at time 0. Awake and Start
    /// run only at the first Engine.Step, after every field here is set.
    /// </summary>
    public static Level Build()
    {
        Engine.Reset();
        Level level = new Level();
        // Ground spans x -5 to 15 with its top at y 0, and Lower Ground spans x 15 to 45 with its
        // top at -3. The Deadly spikes span x -4.5 to -3.5 and sit on the ground.
        Box("Ground", 5, -2, 20, 4);
        Box("Lower Ground", 30, -3.5f, 30, 1);
        Box("Spikes", -4, 0.25f, 1, 0.5f, "Deadly");

        GameObject generator = new GameObject("Wave Generator");
        generator.transform.position = new Vector3(0, 0.25f);
        level.generator = generator.AddComponent<WaveGenerator>();
        level.generator.sfxSource = generator.AddComponent<AudioSource>();
        level.generator.sfx_beat = new AudioClip { name = "sfx_beat" };
        level.generator.sfx_pulse = new AudioClip { name = "sfx_pulse" };
        GameObject ring = new GameObject("Wave Ring");
        ring.transform.position = generator.transform.position;
        ring.AddComponent<LineRenderer>();
        // The wave is an asset outside the scene; the stub's Instantiate copies components
        // shallowly, so any clone's Wave still points at this ring's Circle.
        GameObject wave = level.generator.waveObj = Engine.Asset("Wave");
        wave.tag = "Wave";
        wave.AddComponent<CircleCollider2D>();
        wave.AddComponent<Wave>().circle = ring.AddComponent<Circle>();

        // The lambda gets the new receiver and returns a delegate bound to it, so each block's
        // event calls a method of its own receiver.
        level.flash = Reciever("Flash Block", 3, 3, 1, r => r.Flash);
        level.toggle = Reciever("Toggle Block", 5, 3, 1, r => r.ToggleCollision);
        level.shortOut = Reciever("Short Out Block", 7, 3, 1, r => r.ShortOutCollision);
        level.push = Reciever("Moving Platform", 10, 0.25f, 2, r => r.Push, "Moving");
        level.push.constantCheck = true;

        level.player = Character("Player", 0);
        level.companion = Character("Companion", -2);
        level.player.friend = level.companion;
        level.companion.friend = level.player;
        CharacterUserInput input = level.player.gameObject.AddComponent<CharacterUserInput>();
        input.aiCharacter = level.companion.gameObject.AddComponent<AICharacterInput>();
        input.pauseMenu = level.pauseMenu = new GameObject("Pause Menu").AddComponent<PauseMenu>();
        // The menu starts inactive, and Engine.Step skips inactive objects, so its script wakes
        // only once something activates it.
        level.pauseMenu.gameObject.SetActive(false);
        input.textBox = level.textBox = new GameObject("Text").AddComponent<Text>();
        level.textBox.transform.parent = new GameObject("Text Panel").transform;

        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>();
        level.levelCamera = camera.AddComponent<ScrollingLevelCamera>();
        level.levelCamera.character = input;

        level.timer = new GameObject("Timer").AddComponent<Timer>();
        level.timer.victoryScreen = new GameObject("Victory Screen");
        level.timer.victoryScreen.SetActive(false);
        level.timeOfDay = new GameObject("Time Of Day").AddComponent<TimeOfDay>();
        return level;
    }

    static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", int layer = GroundLayer)
    {
        GameObject box = new GameObject(name) { tag = tag, layer = layer };
        box.transform.position = new Vector3(x, y);
        box.transform.localScale = new Vector3(width, height);
        box.AddComponent<BoxCollider2D>();
        box.AddComponent<SpriteRenderer>();
        return box;
    }

    static WaveReciever Reciever(string name, float x, float y, float width, Func<WaveReciever, UnityAction> reaction, string tag = "Untagged")
    {
        WaveReciever reciever = Box(name, x, y, width, 0.5f, tag).AddComponent<WaveReciever>();
        reciever.outputEvent = new UnityEvent();
        reciever.outputEvent.AddListener(reaction(reciever));
        return reciever;
    }

    static BaseCharacterController Character(string name, float x)
    {
        // Characters are 1x1 boxes on layer 0, outside their own ground mask; centred at y 0.5,
        // they stand on the ground's top.
        GameObject character = Box(name, x, 0.5f, 1, 1, "Untagged", 0);
        character.AddComponent<Rigidbody2D>();
        character.AddComponent<Animator>();
        BaseCharacterController controller = character.AddComponent<BaseCharacterController>();
        // The spawn point is a separate object, not a child, so it stays put as the character
        // moves.
        controller.spawnPoint = new GameObject(name + " Spawn").transform;
        controller.spawnPoint.position = character.transform.position;
        // The stub evaluates this linearly between keys: for example, at 0.525 the curve gives 1 +
        // (0 - 1) * 0.5 = 0.5.
        controller.jumpRate = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.05f, 1), new Keyframe(1, 0), new Keyframe(2, -1.5f));
        controller.deathLerp = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        controller.layerMask = new LayerMask { value = 1 << GroundLayer };
        // Engine.Set looks these up as private instance fields, so each name must match one
        // exactly, or the lookup gives null and the set throws.
        foreach (var (field, value) in new[] { ("maxMovementSpeed", 5f), ("maxJumpHeight", 10f), ("jumpSpeed", 2f), ("deathLerpSpeed", 1f), ("RaycastLength", 0.1f) })
        {
            Engine.Set(controller, field, value);
        }
        return controller;
    }

    // Holds a command's key for a number of frames; false for an unknown command.
    public static bool Hold(string command, int frames)
    {
        // An unknown command returns before any frame runs. Frames of 0 or fewer step nothing but
        // still clear the axes and return true.
        if (!keys.TryGetValue(command, out var key))
        {
            return false;
        }
        for (int i = 0; i < frames; i++)
        {
            Input.axes[key.name] = key.value;
            if (i == 0)
            {
                // Engine.Step clears Input.down after each frame, so the button is down only in
                // the first frame: jump 20 holds Vertical at 1 for 20 frames but presses it once.
                Input.down.Add(key.name);
            }
            Engine.Step();
        }
        // Clears every axis, releasing the key once the frames are done.
        Input.axes.Clear();
        return true;
    }

    /// <summary>
    /// Shows the time to two decimals, each character's (x, y) and state, the text only while its
    /// panel is active, PAUSED while the menu reports it, and the camera's x.
    /// </summary>
    public string Status() =>
        $"{Time.time:0.00}s | Player {player.transform.position} {player.state} | Companion {companion.transform.position} {companion.state}"
        + (textBox.transform.parent.gameObject.activeSelf ? $" | \"{textBox.text}\"" : "") + (pauseMenu.GetPaused() ? " | PAUSED" : "")
        + $" | camera x {levelCamera.transform.position.x:0.00}";
}
