// The start: does the engine's part for one scene built in code. Reads one frame a line from
// standard input and prints what the screen would show (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Plays the engine for one scene built in code. It makes objects and scripts, sends Awake, Start
// and OnDrawGizmos, and then treats each line of standard input as one frame. A line of exactly
// three numbers teleports the player; any other line is a list of pressed words, and each word is
// also sent as a message to every object. Each frame then raises trigger enter or exit from box
// tests, calls Update on enabled scripts and prints the state. Only objects made by Make get
// messages, and only scripts added by Script get Update. The invariant culture keeps '.' as the
// decimal point when parsing and printing.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var objects = new List<GameObject>();
var scripts = new List<MonoBehaviour>();
Screen.width = 800;
Screen.height = 600;

var root = Make(0, 6, -10);
var camera = root.AddComponent<Camera>();
var motion = Script<CameraMotion>(root);

var zoneObject = Make(8, 0, 0);
// The stub's parent only feeds Transform.root and positions stay in world space, so the zone's box
// stays at x 8 while the root moves.
zoneObject.transform.parent = root.transform;
// The scale is the trigger box that Inside tests: x 7.5 to 8.5, y -5 to 5, z -0.5 to 0.5.
zoneObject.transform.localScale = new Vector3(1, 10, 1);
zoneObject.AddComponent<Collider>();
var zone = Script<ZoneScreen>(zoneObject);
zone.cameraOffset = new Vector3(16, 0, 0);
zone.playerOffset = new Vector3(2, 0, 0);

var playerObject = Make(0, 0, 0);
playerObject.tag = "Player";
var player = Script<Player>(playerObject);
player.enabled = false;
var collider = playerObject.AddComponent<Collider>();

var music = Make(0, 0, 0).AddComponent<AudioSource>();
music.Play();
var introObject = Make(0, 0, 0);
introObject.AddComponent<AudioSource>();
var intro = Script<begin>(introObject);
intro.music = music;
intro.motion = motion;
intro.player = player;
intro.offset = new Vector3(0, -2, 0);
intro.delay = 0.5f;

var endObject = Make(25, 0, 0);
endObject.transform.localScale = new Vector3(10, 10, 1);
endObject.AddComponent<Collider>();
var end = Script<endMap>(endObject);
end.chauveSouris = new[] { Script<ChauveSouris>(Make(22, 3, 0)), Script<ChauveSouris>(Make(28, 3, 0)) };
end.delayGoBack = 1;

var hud = Script<gui>(Make(0, 0, 1));
hud.cam = camera;
hud.calcul = new Vector3(-1, -1, 0);
hud.offset = new Vector3(-50, -50, 0);

var matrix = Script<myMatrix>(Make(1, 2, 0));
matrix.material = new Material();
matrix.myCamera = camera;

var animationObject = Make(0, 0, 0);
var animationRenderer = animationObject.AddComponent<Renderer>();
var animation = Script<textureAnimation>(animationObject);
animation.delay = 1;
animation.animations = new[] { new Vector2(0, 0), new Vector2(0.5f, 0), new Vector2(0, 0.5f) };

var glitch = Script<TextureManager>(Make(0, 0, 0));
glitch.gameTexture = Picture();
glitch.inGameTexture = new Texture2D(64, 64);
var testObject = Make(0, 0, 0);
testObject.AddComponent<Renderer>();
var test = Script<testColorOffset>(testObject);
test.gameTexture = Picture();
test.inGameTexture = new Texture2D(64, 64);

foreach (var message in new[] { "Awake", "Start", "OnDrawGizmos" })
{
    objects.ForEach(o => o.SendMessage(message));
}
// Nothing in the game makes a bat leave its place yet: they start away from it.
foreach (var bat in end.chauveSouris)
{
    // Awake has already stored y 3 as each bat's start, so the bats print at y 0 until GoBack
    // returns them.
    bat.transform.position -= new Vector3(0, 3, 0);
}
Console.WriteLine($"HUD pinned at {hud.transform.position}");

Time.deltaTime = 0.5f;
var last = playerObject.transform.position;
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).ToList();
    var point = words.Select(w => float.TryParse(w, out var n) ? n : float.NaN).ToArray();
    // For example, "8 0 0" moves the player, "Jump" or "1 2" becomes pressed words, and an empty
    // line presses nothing.
    bool move = point.Length == 3 && !point.Any(float.IsNaN);
    Input.pressed = move ? new List<string>() : words;
    foreach (var word in Input.pressed)
    {
        objects.ForEach(o => o.SendMessage(word));
    }
    if (move)
    {
        playerObject.transform.position = new Vector3(point[0], point[1], point[2]);
    }

    // The engine's physics: the player's collider going into or out of a trigger's box.
    var now = playerObject.transform.position;
    foreach (var trigger in new[] { zoneObject, endObject })
    {
        bool inside = Inside(trigger.transform, now);
        // A message is sent only on a change: going from (0, 0, 0) to (8, 0, 0) enters the zone
        // once, and staying inside sends nothing more.
        if (inside != Inside(trigger.transform, last))
        {
            trigger.SendMessage(inside ? "OnTriggerEnter" : "OnTriggerExit", collider);
        }
    }
    // This is set before Update runs, so a move that CameraMotion makes this frame is tested
    // against the old position on the next line.
    last = now;

    foreach (var script in scripts.Where(s => s.enabled))
    {
        script.GetType().GetMethod("Update", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(script, null);
    }

    var offset = animationRenderer.material.mainTextureOffset;
    var m = matrix.material.GetMatrix("_maMatrice");
    Console.WriteLine($"camera {root.transform.position} player {playerObject.transform.position} "
        + $"enabled {player.enabled} bats {end.chauveSouris[0].transform.position} "
        + $"{end.chauveSouris[1].transform.position} offset ({offset.x}, {offset.y}) "
        + $"matrix {new Vector3(m[0, 3], m[1, 3], m[2, 3])} glitch {Differ(glitch.gameTexture, glitch.inGameTexture)} "
        + Differ(test.gameTexture, test.inGameTexture));
}

GameObject Make(float x, float y, float z)
{
    var o = new GameObject();
    o.transform.position = new Vector3(x, y, z);
    objects.Add(o);
    return o;
}

T Script<T>(GameObject o) where T : MonoBehaviour, new()
{
    var script = o.AddComponent<T>();
    scripts.Add(script);
    return script;
}

Texture2D Picture()
{
    var t = new Texture2D(64, 64);
    // Each of the 4096 pixels differs, with red from its column and green from its index, so any
    // moved pixel counts in Differ.
    t.SetPixels(Enumerable.Range(0, 4096).Select(i => new Color(i % 64 / 64f, i / 4096f, 0.5f)).ToArray());
    return t;
}

bool Inside(Transform box, Vector3 p)
{
    var d = p - box.position;
    var s = box.localScale;
    // Tests an axis-aligned box centred on the position, reaching half the scale each way, with
    // edges included; rotation and parents play no part.
    return Math.Abs(d.x) <= s.x / 2 && Math.Abs(d.y) <= s.y / 2 && Math.Abs(d.z) <= s.z / 2;
}

int Differ(Texture2D a, Texture2D b) => a.GetPixels().Zip(b.GetPixels()).Count(p => p.First != p.Second);
