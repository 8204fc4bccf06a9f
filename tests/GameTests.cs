/*
 * Tests each script alone. Add builds a bare object, and the test sends Awake or Start itself with
 * SendMessage. Frame plays one frame: it sets the time step and the pressed words, then calls
 * Update only on the behaviours it is given, in that order. Picture and RowsKept let a test tell
 * where pixels went. Screen, Time and Input are static in the stub, so values a test sets, such as
 * showCursor or the screen size, remain for the tests after it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job; the tests play the engine's part as the example does.
/// </summary>
public class GameTests
{
    private static T Add<T>(float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        var o = new GameObject();
        o.transform.position = new Vector3(x, y, z);
        return o.AddComponent<T>();
    }

    /// <summary>These buttons down, then Update on each enabled behaviour.</summary>
    private static void Frame(float deltaTime, string pressed, params MonoBehaviour[] behaviours)
    {
        Time.deltaTime = deltaTime;
        Input.pressed = pressed.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (var b in behaviours.Where(b => b.enabled))
        {
            // Only a non-public Update is looked up, so every behaviour passed in must declare
            // one.
            b.GetType().GetMethod("Update", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(b, null);
        }
    }

    private static Texture2D Picture(int height = 64)
    {
        var t = new Texture2D(64, height);
        // Red holds the pixel's index, so the pixel at row 2, column 5 has red 133 wherever it
        // moves.
        t.SetPixels(Enumerable.Range(0, 64 * height).Select(i => new Color(i, 0, 0)).ToArray());
        return t;
    }

    private static void RowsKept(Texture2D t) =>
        Assert.All(t.GetPixels().Select((c, i) => (int)c.r / 64 == i / 64), Assert.True);

    [Fact]
    public void GlitchChangesOnlyTheCopyAndInitializeRestoresIt()
    {
        var glitch = Add<TextureManager>();
        glitch.gameTexture = Picture();
        glitch.inGameTexture = new Texture2D(64, 64);
        // GetPixels returns a copy, so this snapshot keeps the clean pixels whatever Bug does
        // later.
        var clean = glitch.gameTexture.GetPixels();
        glitch.gameObject.SendMessage("Awake");
        Assert.Equal(clean, glitch.inGameTexture.GetPixels());

        glitch.Bug();
        Assert.NotEqual(clean, glitch.inGameTexture.GetPixels());
        Assert.Equal(clean, glitch.gameTexture.GetPixels());

        glitch.gameObject.SendMessage("Initialize");
        Assert.Equal(clean, glitch.inGameTexture.GetPixels());

        // Blocks only, on a wide texture.
        glitch.inGameTexture = Picture(8);
        glitch.rgbIterations = 0;
        glitch.flipIterations = 10;
        glitch.Bug();
        RowsKept(glitch.inGameTexture);
    }

    [Fact]
    public void SpaceGlitchesTheTextureShown()
    {
        var o = new GameObject();
        var renderer = o.AddComponent<Renderer>();
        var test = o.AddComponent<testColorOffset>();
        test.gameTexture = Picture();
        test.inGameTexture = new Texture2D(64, 64);
        o.SendMessage("Awake");
        Assert.Same(test.inGameTexture, renderer.material.mainTexture);
        var clean = test.gameTexture.GetPixels();

        Frame(0.5f, "", test);
        Assert.Equal(clean, test.inGameTexture.GetPixels());
        Frame(0.5f, "Space", test);
        Assert.NotEqual(clean, test.inGameTexture.GetPixels());

        test.inGameTexture = Picture(8);
        test.iterations = 0;
        for (int i = 0; i < 10; i++)
        {
            Frame(0.5f, "Space", test);
        }
        RowsKept(test.inGameTexture);
    }

    [Fact]
    public void IntroCountsPressesThenStartsThePlayer()
    {
        var motion = Add<CameraMotion>(0, 6, -10);
        // At 100 units a second and 0.5 s frames, each step is 50, which reaches any target here
        // within one frame.
        motion.speed = 100;
        var player = Add<Player>();
        player.enabled = false;
        var music = Add<AudioSource>();
        music.Play();
        var sound = Add<AudioSource>();
        var intro = sound.gameObject.AddComponent<begin>();
        intro.music = music;
        intro.motion = motion;
        intro.player = player;
        intro.offset = new Vector3(0, -2, 0);
        intro.delay = 0.5f;
        intro.gameObject.SendMessage("Awake");
        intro.gameObject.SendMessage("Start");
        Assert.False(Screen.showCursor);

        // intro runs before motion, so any target intro sets is reached in the same frame; the
        // asserts expect y 6 after the first press, then 2 lower with each press.
        Frame(0.5f, "Jump", intro, motion);
        Assert.Equal(new Vector3(0, 6, -10), motion.transform.position);
        Assert.False(sound.isPlaying);

        for (int i = 1; i <= 3; i++)
        {
            Frame(0.5f, "Jump", intro, motion);
            Assert.Equal(new Vector3(0, 6 - 2 * i, -10), motion.transform.position);
            Assert.True(sound.isPlaying);
            Assert.False(player.enabled);
        }

        Frame(0.5f, "Jump", intro, motion);
        Assert.False(music.isPlaying);
        Assert.True(player.enabled);
        Assert.False(intro.enabled);
        Assert.Equal(new Vector3(0, 0, -10), motion.transform.position);
    }

    [Fact]
    public void ZoneSendsCameraAndPlayerOnlyForAPlayer()
    {
        var motion = Add<CameraMotion>(0, 0, -10);
        var zone = Add<ZoneScreen>(5, 0, 0);
        zone.transform.parent = motion.transform;
        zone.cameraOffset = new Vector3(20, 0, 0);
        zone.playerOffset = new Vector3(3, 0, 0);
        zone.gameObject.SendMessage("Awake");
        var player = Add<Player>(5, 0, 0);
        var other = Add<Collider>();

        zone.gameObject.SendMessage("OnTriggerEnter", other);
        Frame(1, "", motion);
        Assert.Equal(new Vector3(0, 0, -10), motion.transform.position);

        // Speed 10 at 1 s frames gives 10 units a frame: the camera needs two frames to go 20, and
        // the player reaches 8 after one, since 3 is within 10.
        zone.gameObject.SendMessage("OnTriggerEnter", player.gameObject.AddComponent<Collider>());
        Frame(1, "", motion);
        Assert.Equal(new Vector3(10, 0, -10), motion.transform.position);
        Assert.Equal(new Vector3(8, 0, 0), player.transform.position);
        Frame(1, "", motion);
        Assert.Equal(new Vector3(20, 0, -10), motion.transform.position);

        // Once there, the motion is over: the player walks on freely.
        player.transform.position = new Vector3(30, 0, 0);
        Frame(1, "", motion);
        Assert.Equal(new Vector3(30, 0, 0), player.transform.position);
    }

    [Fact]
    public void LeavingTheMapSendsTheBatsBackAfterTheDelay()
    {
        var end = Add<endMap>();
        end.delayGoBack = 1;
        end.chauveSouris = new[] { Add<ChauveSouris>(1, 2, 0), Add<ChauveSouris>(3, 4, 0) };
        foreach (var bat in end.chauveSouris)
        {
            bat.gameObject.SendMessage("Awake");
            // These moves come after Awake, which stored (1, 2, 0) and (3, 4, 0) as the places to
            // return to.
            bat.transform.position = new Vector3(9, 9, 0);
        }
        var player = Add<Collider>();

        end.gameObject.SendMessage("OnTriggerExit", player);
        Frame(2, "", end.chauveSouris);
        Assert.Equal(new Vector3(9, 9, 0), end.chauveSouris[0].transform.position);

        player.gameObject.tag = "Player";
        end.gameObject.SendMessage("OnTriggerExit", player);
        Frame(0.5f, "", end.chauveSouris);
        Assert.Equal(new Vector3(9, 9, 0), end.chauveSouris[1].transform.position);
        // Delay 1 minus two 0.5 frames leaves 0, which is not above 0, so both bats are back.
        Frame(0.5f, "", end.chauveSouris);
        Assert.Equal(new Vector3(1, 2, 0), end.chauveSouris[0].transform.position);
        Assert.Equal(new Vector3(3, 4, 0), end.chauveSouris[1].transform.position);
    }

    [Theory]
    [InlineData(0, 0, -90, -30)]
    [InlineData(-1, 0, 110, -30)]
    [InlineData(0, -1, -90, 70)]
    public void HudIsPinnedToItsCorner(float calculX, float calculY, float x, float y)
    {
        // With height 100 and orthographicSize 50, one pixel is one world unit, and a camera at
        // (0, 0) gives world x = screen x - 100 and world y = screen y - 50. So (-90, -30) is
        // screen (10, 20), x 110 is screen 210 and y 70 is screen 120.
        Screen.width = 200;
        Screen.height = 100;
        var camera = Add<Camera>(0, 0, -10);
        camera.orthographicSize = 50;
        var hud = Add<gui>(0, 0, 2);
        hud.cam = camera;
        hud.calcul = new Vector3(calculX, calculY, 0);
        hud.offset = new Vector3(10, 20, 0);
        hud.gameObject.SendMessage("Start");
        Assert.Equal(new Vector3(x, y, 2), hud.transform.position);
    }

    [Fact]
    public void MatrixIsTheCameraViewTimesTheObject()
    {
        var camera = Add<Camera>(1, 2, -10);
        var matrix = Add<myMatrix>(4, 6, 1);
        matrix.transform.localScale = new Vector3(2, 2, 2);
        matrix.material = new Material();
        matrix.myCamera = camera;
        matrix.gameObject.SendMessage("Start");
        Assert.Equal(Matrix4x4.identity, matrix.material.GetMatrix("_IdentityMatrix"));

        Frame(0.5f, "", matrix);
        var m = matrix.material.GetMatrix("_maMatrice");
        // The view moves by -(1, 2, -10), then flips z; the object scales by 2 and moves to (4, 6,
        // 1). That gives a diagonal of 2, 2, -2 and a translation of (4 - 1, 6 - 2, -(1 + 10)) =
        // (3, 4, -11).
        Assert.Equal(new[] { 2f, 2, -2, 3, 4, -11 }, new[] { m[0, 0], m[1, 1], m[2, 2], m[0, 3], m[1, 3], m[2, 3] });
    }

    [Fact]
    public void AnimationStepsOncePerDelayAndStopsOffscreen()
    {
        var renderer = Add<Renderer>();
        var animation = renderer.gameObject.AddComponent<textureAnimation>();
        animation.delay = 1;
        animation.animations = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(2, 0) };
        var shown = Enumerable.Range(0, 6).Select(i =>
        {
            Frame(0.5f, "", animation);
            return renderer.material.mainTextureOffset.x;
        }).ToArray();
        // With half-second frames and delay 1, the offset advances every second frame, through
        // entries 1 and 2, then wraps to 0.
        Assert.Equal(new[] { 1f, 1, 2, 2, 0, 0 }, shown);

        animation.gameObject.SendMessage("OnBecameInvisible");
        Assert.False(animation.enabled);
        animation.gameObject.SendMessage("OnBecameVisible");
        Assert.True(animation.enabled);
    }

    [Fact]
    public void GizmosDrawTheZoneAndTheMapsEnd()
    {
        var zone = Add<ZoneScreen>(1, 2, 3);
        zone.playerOffset = new Vector3(4, 0, 0);
        zone.transform.localScale = new Vector3(2, 2, 2);
        var end = Add<endMap>(5, 5, 5);
        var console = Console.Out;
        var output = new StringWriter();
        // The Gizmos stub writes to Console.Out, so the output is captured here and put back
        // before the assert.
        Console.SetOut(output);
        zone.gameObject.SendMessage("OnDrawGizmos");
        end.gameObject.SendMessage("OnDrawGizmos");
        Console.SetOut(console);

        // The zone draws a line from its position to its position plus playerOffset, then a cube
        // of its scale; the map's end draws a magenta cube at its position, with the default scale
        // 1.
        Assert.Equal($"DrawLine {Color.green} (1.0, 2.0, 3.0) (5.0, 2.0, 3.0)\n"
            + $"DrawWireCube {Color.green} (1.0, 2.0, 3.0) (2.0, 2.0, 2.0)\n"
            + $"DrawWireCube {Color.magenta} (5.0, 5.0, 5.0) (1.0, 1.0, 1.0)\n", output.ToString());
    }
}
