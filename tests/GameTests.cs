// The game's jobs, run through the stand-in in stubs/; its state is static, so they run one at a time.
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

public class GameTests
{
    public GameTests()
    {
        Engine.Reset();
        Pontuacao.barcosSalvos = Pontuacao.barcosDestruidos = Pontuacao.barcosRestantes = 0;
    }

    // A red boat spawned from its prefab, sailing right at speed 1.
    static Selecionado Boat(float x = 0, float y = 0, bool fast = false, string sprite = "barco_vermelho")
    {
        // The boat goes through Instantiate so its scripts wake and its waypoint array is its own,
        // and moveSpeed is set on the live copy.
        var boat = Object.Instantiate(Scenes.Boat(sprite, new Vector3(1, 0), fast), new Vector3(x, y), Quaternion.identity).GetComponent<Selecionado>();
        boat.moveSpeed = 1;
        return boat;
    }

    /// <summary>
    /// The other's collider is found through its object, so any of its components may be passed.
    /// </summary>
    static void Touch(Component receiver, Component other) => receiver.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
    static void Hit(Component boat, Component other) => boat.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = other.gameObject });
    static void Steps(int count, float seconds) { for (int s = 0; s < count; s++) Engine.Step(seconds); }

    // Selects the boat in the light and presses the mouse on it.
    static void Click(Selecionado boat)
    {
        // A new Light collider at the origin puts the boat in the light, and the Step sees the
        // button go down on the boat.
        Touch(boat, Scenes.Place("Luz", "Light", Vector3.zero).transform);
        Engine.Mouse(boat.transform.position.x, boat.transform.position.y, true);
        Engine.Step();
    }

    [Fact]
    public void EachKindSpawnsOnItsTimersAtItsSpeed()
    {
        Scenes.Stage(10);
        var deploy = new GameObject("BarcoDeploy").AddComponent<BarcoDeploy>();
        deploy.transform.position = new Vector3(5, 5);
        string[] kinds = { "barco1", "barco2", "cruzeiro", "veleiro", "pirata" }, prefabs = { "barcoM1", "barcoM2", "cruzeiroM", "veleiroM", "pirataM" };
        for (int k = 0; k < 5; k++)
        {
            // This capitalises the kind for the timer fields, so veleiro gives TimerVeleiro and
            // reTimerVeleiro.
            var timer = char.ToUpper(kinds[k][0]) + kinds[k][1..];
            deploy.Set(prefabs[k], Scenes.Boat(kinds[k], new Vector3(1, 0))).Set(kinds[k], 2).Set(kinds[k] + "Movespeed", k + 1f)
                .Set("Timer" + timer, 1f).Set("reTimer" + timer, 2f);
        }
        // At 0.9 s no 1 s timer has run out. This same Step also runs the scripts' Start.
        Engine.Step(0.9f);
        Assert.Empty(Object.FindObjectsOfType<Selecionado>());
        Engine.Step(0.2f);
        var boats = Object.FindObjectsOfType<Selecionado>();
        // There is one boat of each kind after 1.1 s, in creation order, at speeds 1 to 5.
        Assert.Equal(new[] { 1f, 2f, 3f, 4f, 5f }, boats.Select(b => b.moveSpeed));
        Steps(6, 0.5f);
        Assert.Equal(10, Object.FindObjectsOfType<Selecionado>().Length);
        // The speed-5 boat appears at the deploy's x of 5 during one Step's Update and first moves
        // in the next, because Step lists its scripts beforehand. Six steps of 0.5 s then carry it
        // 15 units.
        Assert.Equal(5 + 5 * 3, boats[4].transform.position.x, 3);
    }

    [Fact]
    public void TheLighthouseLightTurns()
    {
        var single = new GameObject("Farol").AddComponent<RotatingLights>();
        (single.lighthouseAnim, single.rotSpeed) = (single.gameObject.AddComponent<Animator>(), 150);
        var dual = new GameObject("Farol duplo").AddComponent<RotatingLights>();
        (dual.lighthouseAnim, dual.rotSpeed, dual.isDualLight) = (dual.gameObject.AddComponent<Animator>(), 90, true);
        dual.lightPivot = Scenes.Place("Pivo", "Untagged", new Vector3(2, 0)).transform;
        var beam = Scenes.Place("Luz", "Light", new Vector3(3, 0)).transform;
        beam.SetParent(dual.lightPivot);
        Engine.Step(1);
        // A rotSpeed of 150 shows as 1.5 in the animator.
        Assert.Equal(1.5f, single.lighthouseAnim.GetFloat("rotSpeed"));
        Assert.False(dual.lighthouseAnim.enabled);
        // The beam, one unit right of the pivot at (2, 0), turns 90 degrees clockwise about it in
        // one second, from (3, 0) to (2, -1).
        Assert.Equal((2, -1), (System.Math.Round(beam.position.x, 3), System.Math.Round(beam.position.y, 3)));
    }

    [Fact]
    public void OnlyABoatInTheLightIsSelectedAndLightsItsDock()
    {
        Scenes.Stage(1);
        var boat = Boat();
        var (red, blue) = (Scenes.Dock("vermelho", new Vector3(5, 5)).GetComponent<Light2D>(), Scenes.Dock("azul", new Vector3(-5, 5)).GetComponent<Light2D>());
        Engine.Step();
        Click(boat);
        var at = boat.transform.position.x;
        Engine.Step();
        // The test expects drawing to have started, the boat not to have moved, and only the red
        // dock, the boat's colour, to be lit.
        Assert.Equal((true, true, at, 1f, 0f), (boat.desenhando, boat.grava, boat.transform.position.x, red.intensity, blue.intensity));
        Engine.Mouse(0, 0, false);
        Engine.Step();
        Assert.Equal(0, red.intensity);

        // Once the boat has left the light, pressing on it again starts no drawing.
        boat.gameObject.SendMessage("OnTriggerExit2D", Scenes.Place("Luz", "Light", Vector3.zero).GetComponent<Collider2D>());
        Engine.Mouse(boat.transform.position.x, 0, true);
        Engine.Step();
        Assert.Equal((false, 0f), (boat.desenhando, red.intensity));
    }

    [Fact]
    public void ADrawnRouteIsRecordedThenFollowed()
    {
        Scenes.Stage(1);
        var boat = Boat();
        Engine.Step();
        Click(boat);
        foreach (var y in new[] { 1f, 2f, 3f })
        {
            Engine.Mouse(0, y, true);
            Engine.Step();
        }
        // A click at y 0 followed by y 1, 2 and 3 records four points, and the marker sits at the
        // mouse.
        Assert.Equal((4, 3f, 2f, 3f), (boat.i, boat.transform.Find("Trajeto").position.y, boat.waypoint[2].y, boat.waypoint[3].y));
        Engine.Mouse(0, 3, false);
        Engine.Step();
        // Releasing the button turns the heading along the last segment, from (0, 2) to (0, 3).
        Assert.Equal((false, 1f), (boat.desenhando, boat.dir.y));
        Steps(40, 0.1f);
        Assert.Equal(0, boat.transform.position.x, 3);
        // Four seconds at speed 1 take the boat along the route to (0, 3) and then straight on
        // upward. The range allows for the frames spent before it starts following.
        Assert.InRange(boat.transform.position.y, 3.5f, 4.1f);
    }

    [Fact]
    public void ADockClosesTheRouteAndSavesOnlyABoatOfItsColour()
    {
        Scenes.Stage(2);
        var (red, blue) = (Boat(), Boat(y: 2, sprite: "barco_azul"));
        var dock = Scenes.Dock("vermelho", Vector3.zero);
        Engine.Step();
        (red.i, red.waypoint[0], red.waypoint[1], red.desenhando, red.grava) = (2, new Vector3(0, 1), new Vector3(0, 3), true, true);
        Touch(dock, red.transform.Find("Trajeto"));
        // The test expects the marker reaching the dock to end the drawing and head the boat up
        // the route's last segment.
        Assert.Equal((false, true, false, 1f), (red.desenhando, red.terminouGravar, red.grava, red.dir.y));
        Touch(dock, blue);
        Touch(dock, red);
        Engine.Step();
        Assert.Equal("1", Pontuacao.SavedBoatValue());
        // Only the red boat is saved, and it is gone after the Step because Destroy takes effect
        // at the end of one.
        Assert.Equal(new[] { blue }, Object.FindObjectsOfType<Selecionado>());
    }

    [Fact]
    public void RocksTentaclesAndFastBoatsSinkBoatsWhileSlowBoatsTurnBack()
    {
        Scenes.Stage(6);
        var (a, b) = (Boat(), Boat(x: 1));
        b.dirRandom = new Vector3(-1, 0);
        var tentacle = Scenes.Place("Tentaculo", "Tentacle", Vector3.zero);
        var grab = tentacle.AddComponent<AudioSource>();
        tentacle.AddComponent<TentacleController>();
        var (rocked, seized, fast, slow) = (Boat(y: 3), Boat(y: 4), Boat(y: 5, fast: true), Boat(x: 1, y: 5));
        Engine.Step();
        Hit(a, b);
        Hit(b, a);
        Hit(fast, slow);
        Hit(slow, fast);
        // Boats a and b, meeting head-on at speed 1, are expected to reverse both their heading
        // and their drifting direction.
        Assert.Equal((-1f, -1f, 1f, 1f, true), (a.dir.x, a.dirRandom.x, b.dir.x, b.dirRandom.x, a.terminou && b.terminou));
        Hit(rocked, Scenes.Place("Rocha", "Rock", Vector3.zero).transform);
        Touch(seized, tentacle.transform);
        Assert.Equal(("crash rock", true), (rocked.GetComponent<AudioSource>().clip.name, grab.isPlaying));
        Engine.Step();
        // Of the six boats, only the two that turned back remain. The rock, the tentacle and the
        // fast-slow crash account for the four lost.
        Assert.Equal(new[] { a, b }, Object.FindObjectsOfType<Selecionado>());
        Assert.Equal("4", Pontuacao.DestroyedBoatValue());
    }

    [Fact]
    public void AWhirlpoolHoldsABoatOnceThenSendsItOn()
    {
        Scenes.Stage(1);
        var boat = Boat();
        var pool = Scenes.Place("Redemoinho", "Whirlpool", new Vector3(2, 2));
        var sound = pool.AddComponent<AudioSource>();
        pool.AddComponent<Whirlpool>().waypoint = Scenes.Place("Saida", "Untagged", new Vector3(2, 10)).transform;
        var trap = pool.GetComponent<Collider2D>();
        Engine.Step();
        Touch(boat, trap);
        // The test expects a caught boat to be parented to the pool, the pool's sound to play and
        // its collider to switch off.
        Assert.Equal((pool.transform, true, false), (boat.transform.parent, sound.isPlaying, trap.enabled));
        Steps(19, 0.1f);
        Touch(boat, trap);
        // A touch while the collider is off changes nothing, and the boat is still held at the
        // pool's centre.
        Assert.Equal((2f, 2f, false), (boat.transform.position.x, boat.transform.position.y, trap.enabled));
        Steps(3, 0.1f);
        Assert.True(trap.enabled);
        Steps(20, 0.1f);
        // By 4.2 s the boat is let go, heading up toward the exit at (2, 10).
        Assert.Equal((null, 1f), (boat.transform.parent, boat.dir.y));
        Assert.True(boat.transform.position.y > 2);
        Steps(11, 0.1f);
        Touch(boat, trap);
        Assert.Equal(pool.transform, boat.transform.parent);
    }

    [Fact]
    public void FeedbackSoundsPlayTheirClips()
    {
        Scenes.Stage(1);
        var boat = Boat().GetComponent<BoatController>();
        var source = boat.GetComponent<AudioSource>();
        Engine.Step();
        foreach (var sound in new[] { "Selected", "LetGo", "Docked", "DangerZone" })
        {
            boat.PlayFeedbackSound(sound);
            Assert.Equal((sound, true), (source.clip.name, source.isPlaying));
        }
        Assert.True(source.loop);
    }

    [Fact]
    public void TheScoreCountsFromTheStageStart()
    {
        (Pontuacao.barcosSalvos, Pontuacao.barcosDestruidos) = (5, 5);
        Scenes.Stage(3);
        new GameObject("Pontuacao").AddComponent<Pontuacao>();
        // Start, run in this Step, replaces the counts of 5 left from earlier. Three boats, less
        // one saved and one lost, leave one remaining.
        Engine.Step();
        Pontuacao.BoatSaved();
        Pontuacao.BoatDestroyed();
        Assert.Equal(("1", "1", "1"), (Pontuacao.SavedBoatValue(), Pontuacao.DestroyedBoatValue(), Pontuacao.RemainingBoatValue()));
    }

    [Fact]
    public void StageOneEndsWhenEveryBoatIsSavedOrLost()
    {
        Scenes.StageOne();
        // By 1.2 s both boats have spawned, red at 0.5 s and blue at 1 s, and the first dock found
        // is the red one.
        Steps(2, 0.6f);
        var boats = Object.FindObjectsOfType<Selecionado>();
        Touch(Object.FindObjectOfType<Doca>(), boats[0]);
        Engine.Step();
        Assert.Equal((0, "1"), (PlayerPrefs.GetInt("Level1"), Pontuacao.RemainingBoatValue()));
        Hit(boats[1], Scenes.Place("Rocha", "Rock", Vector3.zero).transform);
        // The stage ends inside the collision call itself, with no Step, scoring the one saved
        // boat.
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("Level1"), PlayerPrefs.GetInt("Level1Score")));
    }

    [Fact]
    public void TheLevelSelectUnlocksOnlyWhatWasPlayed()
    {
        LevelProgressControl Menu()
        {
            SceneManager.LoadScene("Menu");
            Scenes.Menu();
            Engine.Step();
            return Object.FindObjectOfType<LevelProgressControl>();
        }
        var levels = Menu();
        // With nothing saved, every level button and every info button is locked, and no score is
        // shown.
        Assert.All(new[] { levels.level2Btn, levels.level3Btn, levels.level1InfBtn, levels.level2InfBtn, levels.level3InfBtn }, b => Assert.False(b.interactable));
        Assert.Null(levels.level1Score.text);
        PlayerPrefs.SetInt("Level1", 1);
        PlayerPrefs.SetInt("Level2", 1);
        PlayerPrefs.SetInt("Level1Score", 4);
        levels = Menu();
        Assert.All(new[] { levels.level2Btn, levels.level3Btn, levels.level1InfBtn, levels.level2InfBtn }, b => Assert.True(b.interactable));
        // Level 3's info button stays locked and level 2's score stays empty, because neither
        // Level3 nor Level2Score was saved.
        Assert.Equal((false, "4", null), (levels.level3InfBtn.interactable, levels.level1Score.text, levels.level2Score.text));
    }

    [Fact]
    public void OneGameControllerPlaysTheMenuMusicAcrossScenes()
    {
        Scenes.Menu();
        var game = Object.FindObjectOfType<GameController>();
        // 2.5 s outlasts the 2 s first track, so the loop track is playing.
        Steps(5, 0.5f);
        Assert.Equal(("menu loop", true), (game.mainAudio.clip.name, game.mainAudio.isPlaying));
        // This pauses the game, and the test expects loading through the controller to set the
        // time scale back to 1.
        Time.timeScale = 0;
        game.LoadScene("Menu");
        Scenes.Menu();
        Engine.Step();
        Assert.Equal((1f, "Menu"), (Time.timeScale, SceneManager.GetActiveScene().name));
        // The controller built by the second Menu call is gone, and the first one remains.
        Assert.Equal(new[] { game }, Object.FindObjectsOfType<GameController>());
        PlayerPrefs.SetInt("Level2Score", 7);
        game.ResetSave();
        game.StopSong();
        game.QuitGame();
        Assert.Equal((0, true, false, true), (PlayerPrefs.GetInt("Level2Score"), game.mainAudio.mute, game.mainAudio.isPlaying, Application.quitRequested));
    }

    [Fact]
    public void AudioSettingsAreAppliedSavedAndShown()
    {
        PlayerPrefs.SetFloat("MusicVol", -10);
        PlayerPrefs.SetInt("isSFXMute", 1);
        Scenes.Menu();
        Engine.Step();
        var volume = Object.FindObjectOfType<AudioVolumeController>();
        var settings = Object.FindObjectOfType<AudioPlayerPref>();
        float Mixer(string name) => volume.mixer.GetFloat(name, out var v) ? v : float.NaN;
        // The saved music volume is expected on the mixer and the slider after Start, and the
        // saved SFX mute on its toggle.
        Assert.Equal((-10f, -10f, false, true), (Mixer("MusicVol"), settings.musicVol.value, settings.musicMute.isOn, settings.SFXMute.isOn));
        volume.SetSFXVolume(-5);
        volume.SetMusicVolume(-3);
        volume.MuteSFX(true);
        volume.MuteMusic(true);
        // Muting writes -80 to the mixer and saves the mute.
        Assert.Equal((-80f, -80f, 1), (Mixer("SFXVol"), Mixer("MusicVol"), PlayerPrefs.GetInt("isMusicMute")));
        volume.MuteSFX(false);
        volume.MuteMusic(false);
        // Unmuting restores the volumes set before, and the SFX volume has been saved.
        Assert.Equal((-5f, -3f, 0, -5f), (Mixer("SFXVol"), Mixer("MusicVol"), PlayerPrefs.GetInt("isSFXMute"), PlayerPrefs.GetFloat("SFXVol")));
        SceneManager.LoadScene("Menu");
        Scenes.Menu();
        Engine.Step();
        Assert.Equal(new[] { volume }, Object.FindObjectsOfType<AudioVolumeController>());
    }
}
