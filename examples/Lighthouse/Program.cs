// The example that stands in for Unity's scenes and engine loop: it builds the scenes' objects in code, runs frames through
// the stand-in in stubs/, plays a scripted player and delivers the contacts. What it prints of the game comes from the scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.UI;
using static System.Console;

// Three scenes run in turn: the menu until its first track changes, stage one until
// StageOneController records its end, then the menu again. During the stage, contacts are decided
// by distance and each pair is delivered once. The scripted player steers only the first boat that
// becomes clickable. The second menu reads the stage's result back from PlayerPrefs and
// Pontuacao's static counts. Every lookup goes through FindObjectOfType or FindObjectsOfType,
// which search live objects only, so a prefab never answers.
Scenes.Menu();
// This finds the instantiated copy of the controller, because the prefab that Menu builds is never
// live.
var game = Object.FindObjectOfType<GameController>();
WriteLine($"1. Menu: {game.mainAudio.clip.name} plays");
while (game.mainAudio.clip == game.menuMusic[0]) Engine.Step();
WriteLine($"   the first track ended at {Time.time:0.0}s, now {game.mainAudio.clip.name} plays");

game.LoadScene("StageOne");
Scenes.StageOne();
WriteLine("2. Stage one: two boats to come, a red and a blue dock, the lighthouse's light and a rock");
var docks = Object.FindObjectsOfType<Doca>();
var light = Object.FindObjectsOfType<Collider2D>().First(c => c.CompareTag("Light"));
var rock = Object.FindObjectsOfType<Collider2D>().First(c => c.CompareTag("Rock")).gameObject;
// These are the pairs that have already met, so a contact is sent once even while the two stay
// within reach.
var met = new HashSet<(Object, Object)>();
// Unity's physics: true in the first frame that the two come within reach of each other
bool Meets(Component a, Component b, float reach) => (a.transform.position - b.transform.position).magnitude < reach && met.Add((a, b));
// This is never reset, so the second boat is left to its own course.
Selecionado chosen = null;
// The body runs before each Step, so the first pass finds no boats. The loop ends when
// StageOneController sets Level1, or after 2000 frames of 0.02 s, which is 40 s.
for (int frame = 0; frame < 2000 && PlayerPrefs.GetInt("Level1") == 0; frame++, Engine.Step())
    foreach (var boat in Object.FindObjectsOfType<Selecionado>())
    {
        var trajeto = boat.transform.Find("Trajeto");
        if (Meets(boat, light, 3)) boat.gameObject.SendMessage("OnTriggerEnter2D", light);
        if (Meets(boat, rock.transform, 0.5f))
        {
            WriteLine($"   {boat.gameObject.name} sails into the rock");
            boat.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = rock });
        }
        foreach (var dock in docks)
        {
            // The route marker reaching the dock and the boat reaching it are both sent to the
            // dock's scripts, each with the arriving collider.
            if (Meets(trajeto, dock, 0.5f)) dock.gameObject.SendMessage("OnTriggerEnter2D", trajeto.GetComponent<Collider2D>());
            if (Meets(boat, dock, 0.5f)) dock.gameObject.SendMessage("OnTriggerEnter2D", boat.GetComponent<Collider2D>());
        }
        // the player clicks a boat in the light and draws its route to the dock of its colour
        var mouse = Input.mousePosition;
        // The first boat to become clickable is chosen and the mouse is pressed on it, so the next
        // Step sees the button go down on that boat.
        if (chosen == null && boat.GetComponent<BoatController>().isClickable)
        {
            chosen = boat;
            Engine.Mouse(boat.transform.position.x, boat.transform.position.y, true);
            WriteLine($"3. The player clicks {boat.gameObject.name} in the light and draws its route");
        }
        else if (boat == chosen && boat.desenhando)
        {
            // The mouse moves 0.25 units a frame toward the dock whose colour appears in the
            // boat's name, for example from barco_vermelho toward Doca vermelho at (3, 6). The
            // marker follows one Step later and meets the dock within 0.5.
            mouse += (docks.First(d => boat.gameObject.name.Contains(d.cor)).transform.position - mouse).normalized * 0.25f;
            Engine.Mouse(mouse.x, mouse.y, true);
        }
        else if (boat == chosen && Input.GetMouseButton(0))
        {
            // Drawing has stopped with the button still held, so the player releases it, and the
            // next Step reports the button going up.
            Engine.Mouse(mouse.x, mouse.y, false);
            WriteLine("   the route reached the dock: the player lets go and the boat follows it");
        }
    }
WriteLine($"   stage over at {Time.time:0.0}s: saved {Pontuacao.SavedBoatValue()}, lost {Pontuacao.DestroyedBoatValue()}, remaining {Pontuacao.RemainingBoatValue()}");

game.LoadScene("Menu");
Scenes.Menu();
Engine.Step();
var levels = Object.FindObjectOfType<LevelProgressControl>();
WriteLine($"4. Menu: level 2 unlocked: {levels.level2Btn.interactable}, level 1 score: {levels.level1Score.text}, level 3 unlocked: {levels.level3Btn.interactable}");
WriteLine($"   game controllers: {Object.FindObjectsOfType<GameController>().Length}, playing: {game.mainAudio.clip.name} ({game.mainAudio.isPlaying})");

// The scenes' objects, built as the scenes hold them.
public static class Scenes
{
    public static void Menu()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        var prefab = Engine.Prefab("GameController");
        var game = prefab.AddComponent<GameController>();
        game.mainAudio = prefab.AddComponent<AudioSource>();
        game.menuMusic = Clips("menu theme", "menu loop");
        game.mainAudio.clip = game.menuMusic[0];
        // Instantiate points the copy's mainAudio at the copy's own AudioSource, so Play starts
        // the live one and not the prefab's.
        Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<AudioSource>().Play();
        new GameObject("AudioVolume").AddComponent<AudioVolumeController>().mixer = new AudioMixer();

        var ui = new GameObject("Canvas");
        var settings = ui.AddComponent<AudioPlayerPref>();
        (settings.musicVol, settings.SFXVol) = (ui.AddComponent<Slider>(), ui.AddComponent<Slider>());
        (settings.musicMute, settings.SFXMute) = (ui.AddComponent<Toggle>(), ui.AddComponent<Toggle>());
        // FindObjectOfType returns the first live one in creation order, so after a reload a
        // controller that was carried over is found before the one just built.
        settings.mixer = Object.FindObjectOfType<AudioVolumeController>();
        var levels = ui.AddComponent<LevelProgressControl>();
        (levels.level2Btn, levels.level3Btn) = (ui.AddComponent<Button>(), ui.AddComponent<Button>());
        (levels.level1InfBtn, levels.level2InfBtn, levels.level3InfBtn) = (ui.AddComponent<Button>(), ui.AddComponent<Button>(), ui.AddComponent<Button>());
        (levels.level1Score, levels.level2Score, levels.level3Score) = (ui.AddComponent<Text>(), ui.AddComponent<Text>(), ui.AddComponent<Text>());
    }

    // What each stage holds: the camera, the stage's controller and the click handler.
    public static void Stage(int boats)
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        // Set writes the serialized field by reflection after Awake has run. Start, at the first
        // Step, copies it into Pontuacao's remaining count.
        new GameObject("StageOneController").AddComponent<StageOneController>().Set("numeroDeBarcos", boats);
        new GameObject("GetClick").AddComponent<GetClick>();
    }

    public static void StageOne()
    {
        Stage(2);
        new GameObject("Pontuacao").AddComponent<Pontuacao>();
        var deploy = new GameObject("BarcoDeploy").AddComponent<BarcoDeploy>();
        deploy.barcoM1 = Boat("barco_vermelho", new Vector3(1, 0));
        deploy.barcoM2 = Boat("barco_azul", new Vector3(0, -1));
        deploy.Set("barco1", 1).Set("barco1Movespeed", 2f).Set("TimerBarco1", 0.5f).Set("reTimerBarco1", 5f);
        deploy.Set("barco2", 1).Set("barco2Movespeed", 3f).Set("TimerBarco2", 1f).Set("reTimerBarco2", 5f);
        Dock("vermelho", new Vector3(3, 6));
        Dock("azul", new Vector3(-3, 6));
        var lights = new GameObject("Farol").AddComponent<RotatingLights>();
        (lights.lighthouseAnim, lights.rotSpeed) = (lights.gameObject.AddComponent<Animator>(), 90);
        Place("Luz", "Light", new Vector3(6, 0));
        Place("Rocha", "Rock", new Vector3(0, -6));
    }

    // A boat prefab: kept out of the scene, spawned by BarcoDeploy.
    public static GameObject Boat(string sprite, Vector3 heading, bool fast = false)
    {
        // As a prefab, none of its scripts wake or run until something instantiates it.
        var boat = Engine.Prefab(sprite);
        boat.tag = "Boat";
        boat.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        boat.AddComponent<Rigidbody2D>();
        boat.AddComponent<AudioSource>();
        boat.AddComponent<Collider2D>();
        // Each child is created live and then parented to the prefab, which takes it out of the
        // scene as well, because liveness follows the parent chain.
        foreach (var child in new[] { "BoatSelector", "Trajeto" }) Place(child, child, Vector3.zero).transform.SetParent(boat.transform);
        boat.transform.Find("BoatSelector").GetComponent<Collider2D>().size = new Vector2(1, 1);
        var route = boat.AddComponent<Selecionado>();
        (route.dirRandom, route.isFast, route.waypoint) = (heading, fast, new Vector3[100]);
        var control = boat.AddComponent<BoatController>();
        control.soundEffect = Clips("idle", "crash boat", "tentacle", "whirlpool", "crash rock");
        control.feedbackSoundEffect = Clips("Selected", "LetGo", "Docked", "DangerZone");
        control.trapCD = 1;
        return boat;
    }

    public static GameObject Place(string name, string tag, Vector3 at)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.position = at;
        g.AddComponent<Collider2D>();
        return g;
    }

    public static Doca Dock(string cor, Vector3 at)
    {
        var dock = Place("Doca " + cor, "Untagged", at);
        dock.AddComponent<Light2D>();
        var doca = dock.AddComponent<Doca>();
        doca.cor = cor;
        return doca;
    }

    static AudioClip[] Clips(params string[] names) => names.Select(n => new AudioClip { name = n, length = 2 }).ToArray();
}
