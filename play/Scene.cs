// The start program's scene: builds in code what the game's Unity scene holds, wired as the scene wires it,
// and plays the host's part: frames, the player's touches and the back key, and what the screen shows.
// Materials, meshes and sound clips are blank placeholders with names.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using EZCameraShake;

public class Scene
{
    public menuScript Menu;
    public Canvas MenuCanvas, InGameCanvas, FinishCanvas, HelpCanvas;
    public Camera Camera;
    public GameObject CameraParent, Box, Lights, MainLight, BlueLight, RedLight, GoldenParticle, Clock, BackButton;
    public Image MusicIcon;
    /// <summary>
    /// The status line that Screen printed last; it is null at first, so the first Screen always
    /// prints one.
    /// </summary>
    string lastStatus;

    public static Scene Load()
    {
        // Clears the host's static lists, input and quit flag, so objects from an earlier Load no
        // longer take frames, and only the last loaded Scene is live.
        Host.Reset();
        var s = new Scene();
        // Each script gets its references by direct assignment, as inspector fields would give
        // them. All of this runs before Host.Load, so no Awake runs on a half-wired object.
        menuScript menu = s.Menu = new GameObject("Menu").AddComponent<menuScript>();
        SaveData save = menu.saveMang = new GameObject("SaveData").AddComponent<SaveData>();
        GameObject ads = new GameObject("Ads");
        ads.AddComponent<AdManager>();
        new GameObject("IAP").AddComponent<IAPManager>();

        s.CameraParent = menu.mainCamParent = new GameObject("CameraParent");
        GameObject camera = Obj("Main Camera", s.CameraParent);
        // The tag lets the stub's Camera.main, which DraggingScript uses, find this camera among
        // the live objects.
        camera.tag = "MainCamera";
        s.Camera = menu.mainCam = camera.AddComponent<Camera>();
        s.Camera.fieldOfView = 75;
        // CameraShaker moves this camera's local position, and Screen reports a shake from that.
        camera.AddComponent<CameraShaker>();

        s.Box = menu.boxObj = new GameObject("Box");
        s.Box.AddComponent<MeshRenderer>();
        menu.goldenBoxMAT = new Material { name = "golden" };
        menu.woodenBoxMAT = new Material { name = "wooden" };
        menu.FakeTissuePlane = new GameObject("FakeTissuePlane");
        s.GoldenParticle = menu.goldenParticle = new GameObject("GoldenParticle");
        s.GoldenParticle.AddComponent<ParticleSystem>();

        s.Lights = menu.Lights = new GameObject("Lights");
        s.MainLight = Obj("MainLight", s.Lights);
        s.MainLight.AddComponent<Light>();
        s.MainLight.AddComponent<AudioSource>().clip = new AudioClip { name = "click" };
        ChangeLight lightSwitch = s.MainLight.AddComponent<ChangeLight>();
        // Both coloured lights start inactive; Screen names the light colour by which of them is
        // active.
        lightSwitch.blue = s.BlueLight = Obj("BlueLight", s.Lights, false);
        lightSwitch.red = s.RedLight = Obj("RedLight", s.Lights, false);
        menu.music1 = Music("menu music");
        menu.music2 = Music("free mode music");

        // A prefab sits outside the scene, so this tissue and the teddy below take no frames
        // themselves; they are only there to be instantiated.
        menu.Tissue = Host.Prefab("Tissue");
        menu.Tissue.tag = "TissueTag";
        menu.Tissue.transform.position = new Vector3(2, -4, -11.06f);
        // Blanks gives the script's empty material, mesh and clip fields named placeholders, so a
        // clip that is played prints its field's name.
        Blanks(menu.Tissue.AddComponent<TissueBehaviourScript>()).goldparticle = s.GoldenParticle;
        menu.Tissue.AddComponent<DraggingScript>();
        Blanks(menu.Tissue.AddComponent<Sounds>());
        menu.Tissue.AddComponent<AudioSource>();
        menu.Tissue.AddComponent<MeshRenderer>().material = new Material { name = "white" };
        menu.Tissue.AddComponent<Rigidbody>();
        menu.Tissue.AddComponent<BoxCollider>();
        GameObject teddy = Host.Prefab("Teddy");
        teddy.tag = "TeddyTag";
        Blanks(teddy.AddComponent<BearScript>());
        teddy.AddComponent<DraggingScript>();
        teddy.AddComponent<Rigidbody>();
        teddy.AddComponent<MeshFilter>();
        teddy.AddComponent<MeshRenderer>();
        teddy.AddComponent<SphereCollider>();
        menu.teddypool = new GameObject("TeddyPool").AddComponent<Lean.LeanPool>();
        menu.teddypool.Prefab = teddy;
        // The clock starts hidden, under no canvas. While Clock.Show has it active, tap Clock
        // finds it and, since it has no Button, sends it OnMouseDown, which gives the time bonus.
        s.Clock = menu.clokk = Obj("Clock", null, false);
        s.Clock.AddComponent<Clock>();

        GameObject m = (s.MenuCanvas = menu.CanvasMenu = Obj("Menu canvas").AddComponent<Canvas>()).gameObject;
        menu.GameTitle = Label("Title", m, "Tissue Box");
        menu.bestTimeScore = Label("HighScore", m);
        menu.Unlockedwhen = Label("UnlockHint", m);
        menu.pressbackagain = Label("PressBackAgain", m);
        menu.Loading = Label("Loading", m);
        menu.FreeModeText = Label("FreeModeText", Button("FreeMode", m, menu.ChangeFreeMode), "Free mode off");
        menu.HelpIco = Button("Help", m, menu.ShowHelp);
        menu.goldenIco = Button("GoldenBox", m, menu.BoxGoldandWood).GetComponent<Image>();
        Button("Light", m, lightSwitch.ChangeLighty);
        menu.MusicIco = Button("Music", m, null);
        DisableAudioListener sound = menu.MusicIco.AddComponent<DisableAudioListener>();
        s.MusicIcon = sound.musicLogo = menu.MusicIco.GetComponent<Image>();
        // The button is made with no handler and given one here, because the DisableAudioListener
        // that owns the handler can only be added once the button's object exists. Privacy below
        // does the same.
        menu.MusicIco.GetComponent<Button>().onClick = sound.ChangeSoundState;
        save.obj1 = Button("NoAds", m, menu.BuyNoAds);
        save.obj2 = ads;
        menu.GoogePlayIco = Button("GooglePlay", m, menu.openAndroidURL);
        menu.RateBtn = Button("Rate", m, menu.openAndroidURL).GetComponent<Button>();
        menu.FBIco = Button("Facebook", m, menu.openFBURL);
        GameObject privacy = Button("Privacy", m, null);
        privacy.GetComponent<Button>().onClick = privacy.AddComponent<PrivacyPolicy>().Open;
        // One object serves as the Arrow of both the menu and SaveData.
        menu.Arrow = save.Arrow = Obj("Arrow", m);
        menu.Arrow.AddComponent<Image>();

        GameObject g = (s.InGameCanvas = menu.CanvasInGame = Obj("In-game canvas").AddComponent<Canvas>()).gameObject;
        menu.CountText = Label("Count", g);
        menu.TimeText = Label("Time", g);
        menu.TimeText.gameObject.AddComponent<Timer>();
        menu.timeBonusWhen = Label("ToNextClock", g).gameObject;
        menu.InGameHint = Label("Hint", g);

        GameObject f = (s.FinishCanvas = menu.CanvasFinish = Obj("Finish canvas").AddComponent<Canvas>()).gameObject;
        menu.FinalScore = Label("FinalScore", f);
        menu.restartIco = Button("Restart", f, menu.BackToMenu);
        menu.restartbtn = menu.restartIco.GetComponent<Button>();

        menu.HelpCanvas = (s.HelpCanvas = menu.CanvasHelp = Obj("Help canvas").AddComponent<Canvas>()).gameObject;
        Label("HelpText", menu.HelpCanvas, "Pull the tissues out of the box before the time runs out");
        Button("HelpBack", menu.HelpCanvas, menu.hideHelp);
        // The back button has no parent canvas, so Tap lets it respond whenever it is active and
        // its Button is enabled. Screen reports it in the status line rather than under a canvas.
        s.BackButton = menu.backBtn = Button("Back", null, menu.BackToMenu);

        // Only now are the Awake methods of the active objects called, after every reference has
        // been wired.
        Host.Load();
        // Played after Host.Load, so AudioListener.pause, as the Awake calls leave it, decides
        // whether the clip's name is printed.
        menu.music1.Play(); // the scene's "play on awake"
        return s;
    }

    /// <summary>
    /// With a null parent the object sits at the root; active false builds it hidden, as for the
    /// clock and the two coloured lights.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Obj(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static GameObject Button(string name, GameObject parent, Action onClick)
    {
        GameObject g = Obj(name, parent);
        g.AddComponent<Image>();
        g.AddComponent<Button>().onClick = onClick;
        return g;
    }

    /// <summary>
    /// Each music source lives on its own root object named after its clip, so playing it prints
    /// that name.
    /// </summary>
    static AudioSource Music(string clip)
    {
        AudioSource source = new GameObject(clip).AddComponent<AudioSource>();
        source.clip = new AudioClip { name = clip };
        return source;
    }

    /// <summary>Fills the script's empty material, mesh and clip fields with blanks named after the fields.</summary>
    static T Blanks<T>(T script)
    {
        // Only public fields of the declared type T are checked, and a field that is already set
        // is left alone.
        foreach (FieldInfo field in typeof(T).GetFields())
            if (field.GetValue(script) == null && new[] { typeof(Material), typeof(Mesh), typeof(AudioClip) }.Contains(field.FieldType))
            {
                // Created through the parameterless constructor and named after the field, so a
                // clip in field X prints as sound: X when played.
                var blank = (UnityEngine.Object)Activator.CreateInstance(field.FieldType);
                blank.name = field.Name;
                field.SetValue(script, blank);
            }
        return script;
    }

    public void Wait(float seconds)
    {
        // The seconds become whole frames of Time.fixedDeltaTime: wait 1 gives 50 frames. Zero or
        // negative seconds give none, and the loop stops early once the app quits.
        for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0 && !Host.quit; i--) Host.Frame();
    }

    /// <summary>Tissues and toy figures still in the box.</summary>
    public static IEnumerable<GameObject> InBox() =>
        GameObject.FindGameObjectsWithTag("TissueTag").Where(g => !g.GetComponent<TissueBehaviourScript>().outOfBox)
            .Concat(GameObject.FindGameObjectsWithTag("TeddyTag").Where(g => !g.GetComponent<BearScript>().outOfBox));

    /// <summary>The player drags whatever stands still in the box two units up out of it, and lets go.</summary>
    public bool Pull()
    {
        GameObject held = null;
        // Waits at most 250 frames, five seconds of game time, for something in the box to stand
        // still.
        for (int i = 0; i < 250 && held == null && !Host.quit; i++)
        {
            // Records each in-box object's height before one frame, then picks the first object
            // that was there before and has exactly the same height after, so a tissue that is
            // still moving is skipped.
            Dictionary<GameObject, float> before = InBox().ToDictionary(g => g, g => g.transform.position.y);
            Host.Frame();
            held = InBox().FirstOrDefault(g => before.ContainsKey(g) && before[g] == g.transform.position.y);
        }
        if (held == null)
        {
            // Returning false lets the start program's pull N stop early.
            Console.WriteLine("nothing to pull");
            return false;
        }
        // The stub camera maps 100 screen pixels to one world unit with the same origin, so this
        // puts the finger on the object and DraggingScript's offset comes out as zero.
        Input.mousePosition = held.transform.position * 100;
        held.SendMessage("OnMouseDown");
        // 200 pixels up is two world units, so a tissue at y -4 is dragged to y -2.
        Input.mousePosition = Input.mousePosition + new Vector3(0, 200, 0);
        held.SendMessage("OnMouseDrag");
        // One frame runs with DraggingScript.FingerHeldDown still true, then OnMouseUp clears it
        // and one more frame runs.
        Host.Frame();
        held.SendMessage("OnMouseUp");
        Host.Frame();
        return true;
    }

    /// <summary>A touch on the active object so named: an enabled button on a shown canvas, or the object itself.</summary>
    public void Tap(string name)
    {
        GameObject g = GameObject.Find(name);
        Button button = g?.GetComponent<Button>();
        if (g == null) Console.WriteLine("no " + name + " on the screen");
        else if (button == null) g.SendMessage("OnMouseDown");
        else if (button.enabled && (g.transform.parent == null || g.transform.parent.GetComponent<Canvas>().enabled)) button.onClick();
        else Console.WriteLine(name + " does not respond");
        // A quarter second of frames lets short delays after the tap play out before the screen is
        // printed.
        Wait(0.25f);
    }

    /// <summary>The back key, held for one frame.</summary>
    public void Back()
    {
        // Escape stays in Input.held for exactly one frame, so Input.GetKey sees a single press,
        // and it is cleared before the wait.
        Input.held.Add(KeyCode.Escape);
        Host.Frame();
        Input.held.Clear();
        Wait(0.25f);
    }

    /// <summary>Each shown canvas with its visible texts, and a line for the rest when it has changed.</summary>
    public string Screen()
    {
        var lines = new List<string>();
        // Only enabled canvases are printed, in this fixed order. Texts with zero alpha or empty
        // text are left out, and line breaks are written as \n so that each canvas stays on one
        // line.
        foreach (Canvas canvas in new[] { MenuCanvas, InGameCanvas, FinishCanvas, HelpCanvas }.Where(c => c.enabled))
            lines.Add("[" + canvas.name + "] " + string.Join(" | ", canvas.gameObject.GetComponentsInChildren<Text>()
                .Where(t => t.alpha > 0 && t.text != "").Select(t => t.name + ": " + t.text.Replace("\n", "\\n"))));
        // The light reads off when the Lights parent is inactive; otherwise it reads blue or red
        // by the active child, and plain when neither child is active.
        string light = !Lights.activeSelf ? "off" : BlueLight.activeSelf ? "blue" : RedLight.activeSelf ? "red" : "plain";
        Vector3 tilt = CameraParent.transform.rotation.eulerAngles;
        // The box shows its material's name, and the sound icon shows the music icon's alpha to
        // one decimal. Shaking means the camera stands more than 0.001 from the world origin,
        // where it was built.
        string status = $"box {Box.GetComponent<MeshRenderer>().material.name} | light {light} | sound icon {MusicIcon.color.a:0.0}"
            + $" | camera fov {Camera.fieldOfView:0} tilt {Signed(tilt.x):0.0} roll {Signed(tilt.z):0}"
            + (Camera.transform.position.magnitude > 0.001f ? " shaking" : "") + (Clock.activeSelf ? " | Clock" : "")
            + (GoldenParticle.activeSelf && GoldenParticle.GetComponent<ParticleSystem>().isPlaying ? " | golden particle" : "")
            + (BackButton.activeSelf ? " | Back button" : "");
        // The status line is added only when it differs from the last one printed, so a screen
        // where only the canvases changed prints only canvases.
        if (status != lastStatus) lines.Add(lastStatus = status);
        return string.Join("\n", lines) + "\n";
    }

    /// <summary>
    /// Maps the 0 to 360 range of eulerAngles to -180 to 180: 350 becomes -10, and 10 stays 10.
    /// </summary>
    static float Signed(float degrees) => degrees > 180 ? degrees - 360 : degrees;
}
