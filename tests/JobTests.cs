using System;
using System.IO;
using UnityEngine;
using Xunit;
using static BaseCharacterController.STATE;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job the scripts offer, then the rules they rest on, in the example's level fed as the example feeds it.
public class JobTests
{
    Level level = Level.Build();
    BaseCharacterController player, companion;

    public JobTests()
    {
        (player, companion) = (level.player, level.companion);
        Wait(5);
    }

    static void Wait(int frames) => Level.Hold("wait", frames);

    static bool Parameter(Component character, string name) => character.GetComponent<Animator>().GetBool(name);

    static Color Colour(Component thing) => thing.GetComponent<Renderer>().material.color;

    static bool Enabled(Component thing) => thing.GetComponent<Collider2D>().enabled;

    [Fact]
    public void Walk()
    {
        Level.Hold("left", 3);
        Assert.Equal(MOVINGLEFT, player.state);
        // Three frames of left give a velocity of -5; two frames with no key bring IDLE back.
        Assert.Equal(-5, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(player.GetComponent<SpriteRenderer>().flipX && Parameter(player, "Walking"));
        Wait(2);
        Assert.Equal(IDLE, player.state);
        Assert.False(Parameter(player, "Walking"));
    }

    [Fact]
    public void JumpAndLand()
    {
        Level.Hold("jump", 20);
        Assert.Equal(INAIR, player.state);
        // From y 0.5, 20 frames of jump must lift the player past 2. Then 60 more frames land it
        // back at 0.5, the ground's top plus half its height.
        Assert.True(Parameter(player, "Jumping") && player.transform.position.y > 2);
        Wait(60);
        Assert.Equal(IDLE, player.state);
        Assert.Equal(0.5f, player.transform.position.y, 2);
        Level.Hold("jump", 1);
        Assert.Equal(INAIR, player.state);
    }

    [Fact]
    public void FallOffALedgeOrLeaveATrigger()
    {
        // x 14.5 is half a unit from the ground's end at 15; after walking off, the player rests
        // on Lower Ground, whose top at -3 puts its centre at -2.5.
        player.transform.position = new Vector3(14.5f, 0.5f);
        Level.Hold("right", 15);
        Assert.Equal(INAIR, player.state);
        Wait(50);
        Assert.Equal(IDLE, player.state);
        Assert.Equal(-2.5f, player.transform.position.y, 2);

        GameObject trigger = new GameObject("Trigger");
        trigger.transform.position = player.transform.position;
        // After one frame inside the trigger, deactivating it drops the pair from the stub's
        // contacts, which sends the player OnTriggerExit2D; that exit alone must leave it INAIR.
        trigger.AddComponent<BoxCollider2D>().isTrigger = true;
        Wait(1);
        trigger.SetActive(false);
        Wait(1);
        Assert.Equal(INAIR, player.state);
    }

    [Fact]
    public void BeatAndPulse()
    {
        StringWriter output = new StringWriter();
        // The stub's AudioSource prints each sound, so the console is captured to read them.
        Console.SetOut(output);
        int beats = 0;
        for (int i = 0; i < 250; i++)
        {
            Wait(1);
            beats += level.generator.hitInterval ? 1 : 0;
        }
        Assert.Equal(8, beats);
        Assert.True(Parameter(player, "SwapOnBeat"));
        Assert.Contains("Playing sfx_beat at 0.35", output.ToString());
        Assert.Contains("Playing sfx_pulse at 1", output.ToString());
        Assert.True(level.generator.wave.gameObject.activeSelf);
    }

    [Fact]
    public void WaveGrowsWithItsRingAndEndsPast60EvenWithoutSound()
    {
        level.generator.sfxSource = null;
        Wave wave = level.generator.wave;
        CircleCollider2D collider = wave.GetComponent<CircleCollider2D>();
        while (!wave.gameObject.activeSelf)
        {
            Wait(1);
        }
        Assert.Equal(wave.waveStartR, collider.radius);
        Assert.Equal(level.generator.transform.position, wave.transform.position);
        Wait(10);
        // Ten frames grow the collider by 10 * waveSpeed * 0.02. Circle draws its first point at
        // (0, r), so that point's y equals the radius.
        Assert.Equal(wave.waveStartR + 10 * wave.waveSpeed * 0.02f, collider.radius, 3);
        Assert.Equal(collider.radius, wave.circle.GetComponent<LineRenderer>().positions[0].y, 3);
        level.generator.numOfIntervals = 1000;
        Wait(370);
        Assert.False(wave.gameObject.activeSelf || wave.circle.gameObject.activeSelf);
    }

    [Fact]
    public void WaveSwitchesTheReceivers()
    {
        float start = level.push.transform.position.x;
        // After 6 s, the flash block must be red, the toggle and short-out colliders off at alpha
        // 0.3, and the platform moved right.
        Wait(300);
        Assert.Equal(Color.red, Colour(level.flash));
        Assert.False(Enabled(level.toggle));
        Assert.Equal(0.3f, Colour(level.toggle).a);
        Assert.False(Enabled(level.shortOut));
        Assert.Equal(0.3f, Colour(level.shortOut).a);
        float pushed = level.push.transform.position.x;
        Assert.True(pushed > start);

        Wait(1);
        // One more frame moves the platform 0.1 further: 5 units a second at 0.02 s a frame.
        Assert.Equal(pushed + 0.1f, level.push.transform.position.x, 3);
        Assert.Equal(Color.red, Colour(level.flash));
        Wait(200);
        Assert.True(Enabled(level.shortOut));
        Assert.Equal(1, Colour(level.shortOut).a);
    }

    [Fact]
    public void ReceiverIgnoresOtherTriggersAndStartsWithoutRenderer()
    {
        // A receiver with no renderer must start without error, and another trigger laid over the
        // flash block must leave it white.
        GameObject bare = new GameObject("Bare Receiver");
        bare.AddComponent<BoxCollider2D>();
        bare.AddComponent<WaveReciever>();
        GameObject other = new GameObject("Other Trigger");
        other.transform.position = level.flash.transform.position;
        other.AddComponent<BoxCollider2D>().isTrigger = true;
        Wait(2);
        Assert.Equal(Color.white, Colour(level.flash));
    }

    [Fact]
    public void DeathAndRespawn()
    {
        // At the -5 velocity seen in Walk, 40 frames cover up to 4 units from x 0, past the
        // spikes' edge; the companion must die too.
        Level.Hold("left", 40);
        Assert.Equal((DEAD, DEAD), (player.state, companion.state));
        Assert.True(Parameter(player, "Dead") && player.GetComponent<Rigidbody2D>().isKinematic);
        Assert.False(Enabled(player));
        Assert.Equal(0.6f, Colour(player).a, 3);
        Level.Hold("right", 5);
        Level.Hold("companion", 1);
        Assert.Equal((DEAD, DEAD), (player.state, companion.state));
        Wait(60);
        Assert.Equal((IDLE, IDLE), (player.state, companion.state));
        Assert.InRange(player.transform.position.x, -0.2f, 0);
        Assert.True(Enabled(player));
        Assert.Equal(1, Colour(player).a);

        // Moving the companion far below the level kills both characters again within 10 frames.
        companion.transform.position = new Vector3(-100, -199);
        Wait(10);
        Assert.Equal((DEAD, DEAD), (player.state, companion.state));
    }

    [Fact]
    public void RideAMovingPlatform()
    {
        // The player is dropped on the platform at x 10. After 330 frames, it must be the
        // platform's child and move with it, keeping the same x within 0.01.
        player.transform.position = new Vector3(10, 1);
        Wait(330);
        Assert.Equal(level.push.transform, player.transform.parent);
        Assert.True(player.transform.position.x > 11);
        Assert.Equal(level.push.transform.position.x, player.transform.position.x, 2);
        Level.Hold("jump", 10);
        Assert.Null(player.transform.parent);
    }

    [Fact]
    public void CallTheCompanion()
    {
        // The companion starts at -2, 8 units behind, beyond followDistance 1.5, so the call sets
        // it walking right. It then stops between 4 and 4.6, about 1.5 short of the player.
        player.transform.position = new Vector3(6, 0.5f);
        // The button is down only in the first of the 30 frames, so the call toggles once.
        Level.Hold("call", 30);
        Assert.Equal("Follow", level.textBox.text);
        Assert.True(Parameter(player, "Wave"));
        Assert.Equal(MOVINGRIGHT, companion.state);
        Wait(60);
        Assert.False(level.textBox.transform.parent.gameObject.activeSelf);
        Assert.Equal(IDLE, companion.state);
        Assert.InRange(companion.transform.position.x, 4, 4.6f);

        // A second call switches to waiting, so the companion stays put when the player moves
        // away.
        Level.Hold("call", 2);
        Assert.Equal("Wait", level.textBox.text);
        player.transform.position = new Vector3(0, 0.5f);
        Wait(20);
        Assert.InRange(companion.transform.position.x, 4, 4.6f);
    }

    [Fact]
    public void CompanionJump()
    {
        Level.Hold("companion", 10);
        Assert.Equal(INAIR, companion.state);
        Assert.True(companion.transform.position.y > 1 && Parameter(player, "CompanionJump"));
        Assert.Equal("Jump", level.textBox.text);
    }

    [Fact]
    public void PauseStopsTime()
    {
        // While paused, time scale 0 makes Engine.Step skip FixedUpdate and physics, so ten frames
        // of right leave x at 0.
        Level.Hold("pause", 1);
        Assert.True(level.pauseMenu.gameObject.activeSelf);
        Level.Hold("right", 10);
        Assert.Equal(0, player.transform.position.x);
        Level.Hold("pause", 1);
        Assert.False(level.pauseMenu.gameObject.activeSelf);
        Level.Hold("right", 10);
        Assert.True(player.transform.position.x > 0);
    }

    [Fact]
    public void Win()
    {
        Wait(50);
        player.Win();
        Level.Hold("right", 5);
        Assert.Equal(WON, player.state);
        Assert.Equal(0, player.GetComponent<Rigidbody2D>().velocity.x);
        Assert.True(Parameter(player, "Won"));
        level.timer.Win();
        float winTime = level.timer.winTime;
        Assert.Equal(Time.time, winTime, 3);
        Assert.True(level.timer.victoryScreen.activeSelf && level.timer.GetWin());
        Wait(10);
        level.timer.Win();
        Assert.Equal(winTime, level.timer.winTime);
    }

    [Fact]
    public void CameraFollowsButNotBackBelowZero()
    {
        Transform camera = level.levelCamera.transform;
        // When the player is moved to x 6, the camera passes 0.5. When it is moved to -10, the
        // camera stops between -1 and 0 and stays there.
        player.transform.position = new Vector3(6, 0.5f);
        Wait(20);
        Assert.True(camera.position.x > 0.5f);
        player.transform.position = new Vector3(-10, 0.5f);
        Wait(60);
        float stop = camera.position.x;
        Assert.InRange(stop, -1, 0);
        Wait(20);
        Assert.Equal(stop, camera.position.x);
    }

    [Fact]
    public void TimeOfDayFollowsTheClock()
    {
        int hour = DateTime.Now.Hour;
        // The expected state by the clock's hour is 2 from 20 to 3, 1 from 4 to 5 and from 18 to
        // 19, and 0 otherwise; for example, hour 5 gives 1.
        Assert.Equal(hour >= 20 || hour < 4 ? 2 : hour < 6 || hour >= 18 ? 1 : 0, (int)level.timeOfDay.timeState);
    }

    [Fact]
    public void ResurrectBringsADeadCharacterBack()
    {
        // The manager's script wakes during the next frames; Resurrect must then put the dead
        // player back at its spawn, idle and solid.
        CharacterManager manager = new GameObject("Character Manager").AddComponent<CharacterManager>();
        player.Kill();
        Wait(5);
        manager.Resurrect(player);
        Assert.Equal(IDLE, player.state);
        Assert.Equal(player.spawnPoint.position, player.transform.position);
        Assert.True(Enabled(player));
    }
}
