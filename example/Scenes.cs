// The part that Unity's scene files play for the host: the scenes 0–5 of shared/SCENES.md, built in code from the
// project's own components and registered by build index. A sprite is a blank placeholder; a prefab is an object
// kept out of the scene that Instantiate copies.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The array index is the build index: Register adds one builder per entry, so 0 builds the
    /// menu and 1 to 5 build game scenes, and Commands.Show looks a scene's name up here by its
    /// build index.
    /// </summary>
    public static readonly string[] Names = { "Main menu", "Classic", "Lava", "Wood", "Snow", "StarryNight" };
    /// <summary>
    /// The vertical spacing of the tower's helixes: copy i sits at y = -9.1 × i, so the classic
    /// copies 1 to 4 sit at -9.1, -18.2, -27.3 and -36.4.
    /// </summary>
    const float LevelGap = 9.1f;

    public static void Register()
    {
        for (int i = 0; i < Names.Length; i++)
        {
            // A C# for loop shares one variable across all its passes, so without this copy every
            // builder would see i after the loop ended, which is 6, and no builder would call
            // Menu.
            int index = i;
            // The builder only runs when Engine loads the scene. Engine holds Awake back while it
            // runs and wakes the new roots afterwards, so every script Awakes only after the whole
            // scene is built and wired.
            Engine.Register(index, () => { if (index == 0) Menu(); else Game(index); });
        }
    }

    // The object and all below it, in the hierarchy's order.
    public static IEnumerable<GameObject> Tree(GameObject root) =>
        new[] { root }.Concat(Enumerable.Range(0, root.transform.childCount).SelectMany(i => Tree(root.transform.GetChild(i).gameObject)));

    /// <summary>
    /// The tag and parent are set before SetActive, so an inactive child such as a hidden panel is
    /// already in place under its parent when it is switched off.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        if (tag != null) go.tag = tag;
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, GameObject parent, string text = "", bool active = true)
    {
        var label = Make(name, parent, null, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A trigger collider makes Engine.Contact send OnTriggerEnter to both objects. A plain
    /// collider would instead stop the bodies and send OnCollisionEnter.
    /// </summary>
    static GameObject Trigger(string name, GameObject parent = null, string tag = null)
    {
        var go = Make(name, parent, tag);
        go.AddComponent<Collider>().isTrigger = true;
        return go;
    }

    static GameObject At(GameObject go, float y)
    {
        go.transform.position = new Vector3(0, y, 0);
        return go;
    }

    /// <summary>
    /// Sets a public instance field by name. If the class has no such field, GetField gives null
    /// and the call throws. A value of the wrong type makes SetValue throw ArgumentException.
    /// </summary>
    static void Set(Component component, string field, object value) => component.GetType().GetField(field).SetValue(component, value);

    // Each public field from the object of that name under root, as the inspector would set it.
    static void Wire(Component component, GameObject root)
    {
        // Only public fields are wired. A field whose name matches no object keeps its value, and
        // a field that is neither a GameObject nor a Component, such as an array, is skipped.
        foreach (var field in component.GetType().GetFields())
        {
            // The names compare without regard to case. Tree lists root first and includes
            // inactive objects, so hidden panels are found too. Of two objects with the same name,
            // the one earlier in the hierarchy wins.
            var go = Tree(root).FirstOrDefault(g => string.Equals(g.name, field.Name, StringComparison.OrdinalIgnoreCase));
            if (go == null) continue;
            // A Component field gets the named object's component of that type, or null if the
            // object has none.
            if (field.FieldType == typeof(GameObject)) field.SetValue(component, go);
            else if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(component, go.GetComponent(field.FieldType));
        }
    }

    static void Menu()
    {
        Make("PlayServices").AddComponent<PlayServicesManager>();
        Make("Ad", null, "Ad").AddComponent<InterstitialAds>();
        var canvas = Make("MenuCanvas", null, "MenuCanvas");
        var effects = canvas.AddComponent<BGEffectdownMain>();
        // The balloon and the flake are taken out of the scene, so only the copies that
        // Instantiate makes ever appear.
        var balloon = Engine.Prefab(Make("Balloon"));
        balloon.AddComponent<Chaser>().speed = -2;
        balloon.AddComponent<DestroyByTime>().time = 3;
        var flake = Engine.Prefab(Make("Flake"));
        flake.AddComponent<Chaser>().speed = 1;
        flake.AddComponent<Rotator>().speed = 1;
        flake.AddComponent<DestroyByTime>().time = 6;
        effects.balloons = new[] { balloon };
        effects.flakes = new[] { flake };

        var menu = Make("MainMenu", canvas);
        var manager = menu.AddComponent<MainMenuManager>();
        // Aud is assigned directly because the menu has no object called Aud for Wire to match.
        manager.Aud = menu.AddComponent<AudioSource>();
        foreach (var name in new[] { "gemstxt", "usrName", "snalesTxt", "bestScoreTextClassic", "bestScoreTextLava", "bestScoreTextWood", "bestScoreTextSnow", "bestScoreTextStarryNight" })
            Label(name, menu);
        foreach (var name in new[] { "loadingPanel", "ballsSelectionPanel", "fbPanel", "GPSPanel" })
            Make(name, menu, null, false);
        // The quit label sits inside the inactive quit panel, and Wire still finds it because Tree
        // ignores whether an object is active.
        Label("quitText", Make("quitPanel", menu, null, false));
        var input = Make("inputField", menu, null, false);
        input.AddComponent<InputField>();
        Label("inputTxt", input);
        // Each lock object holds a price label, for example LockSnow holds snowTxt with the text
        // 200.
        foreach (var (lockName, priceTxt, price) in new[] { ("LockSnow", "snowTxt", "200"), ("LockStarryNight", "nightTxt", "500"), ("LockClassic", "classicTxt", "700"), ("LockLava", "lavaTxt", "999") })
            Label(priceTxt, Make(lockName, menu), price);
        // Wire runs last because it only finds objects that are already under the menu.
        Wire(manager, menu);
        Make("MenuBall").AddComponent<RotatorY>().speed = 1;
    }

    /// <summary>
    /// Index 1 builds the classic mode. Indexes 2 to 5 build the endless variants, and of these
    /// Wood (3) also gets a segment trigger and StarryNight (5) gets blinking stars.
    /// </summary>
    static void Game(int index)
    {
        bool classic = index == 1;
        Make("Ad", null, "Ad").AddComponent<InterstitialAds>();

        var canvas = Make("Canvas", null, "Canvas");
        foreach (var name in new[] { "scoreText", "bestScoreText", "gemsText", "userNameText", "snalesTxt" })
            Label(name, canvas);
        Label("countTxt", canvas, "", false);
        foreach (var name in new[] { "crown", "pausePanel", "snaleBtnNotAvailPanel", "snalesLowPanel", "speeder1", "speeder2", "speeder3", "snowImg", "nightImg", "classicImg", "lavaImg" })
            Make(name, canvas, null, false);
        foreach (var name in new[] { "snaleBtn", "snaleImgRed", "snaleImgGreen", "snaleImgAnim" })
            Make(name, canvas);
        var cells = Enumerable.Range(0, 6).Select(i => Make("cell" + i, canvas)).ToArray();
        Sprite pauseImg = new Sprite { name = "pause" }, playImg = new Sprite { name = "play" };
        Make("img", canvas).AddComponent<Image>().sprite = pauseImg;
        Make("Hint", canvas).AddComponent<InActiveByTime>().sec = 3;
        var death = Make("DeathPanel", canvas, null, false);
        Label("scoreTextDeath", death);
        Label("gemsTextdeath", death);
        var countdown = Make("Countdown", death).AddComponent<LevelFailedFinish>();
        countdown.counterText = Label("counterText", countdown.gameObject);
        countdown.LevelFailedFinishPanelF = Make("LevelFailedFinishPanelF", death, null, false);
        if (classic) death.AddComponent<ProgressSaver>();
        else death.AddComponent<DeathPanel>().newH = Make("newH", death, null, false);

        // The gains run from +1 to +5 in order, so gains[0] is "+1" and gains[1] is "+2".
        var gains = Enumerable.Range(1, 5).Select(n =>
        {
            var gain = Engine.Prefab(Make("+" + n, null, "scoreGainTxt"));
            gain.AddComponent<Text>().text = "+" + n;
            gain.AddComponent<DestroyByTime>().time = 1;
            return gain;
        }).ToArray();
        var star = Engine.Prefab(Make("Star"));
        star.AddComponent<DestroyByTime>().time = 1;
        // The classic helix is not grown here. Its further copies come from the HelixSpawner
        // below, which holds this prefab.
        var helix = Helix(classic, gains, star);
        if (!classic)
        {
            // Two Helix prefabs that grow each other: Instantiate points a prefab's reference to itself at the copy.
            var twin = Helix(classic, gains, star);
            Grow(helix, twin);
            Grow(twin, helix);
        }

        var controller = Make("GameController", null, "GameController");
        // The field is typed as MonoBehaviour so that Wire and Set work by reflection on either
        // class. Every field that Set names below must then be public on whichever class was
        // added.
        var manager = classic ? (MonoBehaviour)controller.AddComponent<GameManagerClassic>() : controller.AddComponent<GameManager>();
        controller.AddComponent<AudioSource>();
        // Only defPlayer starts active. The other three balls are built inactive and handed over
        // as Players.
        var balls = new[] { "defPlayer", "Player1", "Player2", "Player3" }.Select((name, i) => Ball(name, i == 0, classic, canvas)).ToArray();
        Wire(manager, canvas);
        Set(manager, "cells", cells);
        Set(manager, "pauseImg", pauseImg);
        Set(manager, "playImg", playImg);
        Set(manager, "defPlayer", balls[0]);
        Set(manager, "Players", balls.Skip(1).ToArray());

        At(Make("Main Camera"), 5).AddComponent<CameraFollow>();
        var tower = Make("Tower", null, classic ? "Struc1" : "struc1");
        tower.AddComponent<RotationScript>();
        // The classic mode places copies 1 to 4, from -9.1 down to -36.4. The other modes place
        // copies 0 to 2, at 0, -9.1 and -18.2. Each copy is parented to the tower.
        for (int i = classic ? 1 : 0; i < (classic ? 5 : 3); i++)
            UnityEngine.Object.Instantiate(helix, new Vector3(0, -LevelGap * i, 0), Quaternion.identity).transform.SetParent(tower.transform);

        if (classic)
        {
            var points = Make("Points", canvas);
            Label("p_C", Make("Image_C", points));
            Label("p_N", Make("Image_N", points));
            points.AddComponent<Points>();
            Make("bgImg", canvas, "bgImg").AddComponent<Image>();
            At(Make("Spawner"), -1).AddComponent<HelixSpawner>().helixes = new[] { helix };
            // The finish sits at -45.5, one gap below the lowest classic helix.
            At(Trigger("Finish"), -LevelGap * 5).AddComponent<FinalChecker>();
        }
        else
        {
            Set(manager, "BgImgs", Enumerable.Range(0, 5).Select(i => Make("BgImg" + i, canvas)).ToArray());
        }
        // The classic mode and Wood (index 3) get a SegmentEnd trigger at -18.2 under the tower,
        // carrying an empty segment prefab as a Transform.
        if (classic || index == 3)
        {
            var segmentEnd = At(Trigger("SegmentEnd", tower), -LevelGap * 2);
            var segment = Engine.Prefab(Make("Segment")).transform;
            if (classic)
            {
                var trigger = segmentEnd.AddComponent<HelixTrigger>();
                trigger.helixPrefab = segment;
                // Only the classic trigger gets a background sprite.
                trigger.bgImg = new Sprite { name = "segment background" };
            }
            else segmentEnd.AddComponent<HelixTriggerW>().helixPrefab = segment;
        }
        if (index == 5)
        {
            var stars = Make("Stars", canvas);
            stars.AddComponent<BlinkingStars>().stars = Enumerable.Range(1, 3).Select(i => Make("star" + i, stars, null, false)).ToArray();
        }
    }

    static GameObject Helix(bool classic, GameObject[] gains, GameObject star)
    {
        // The helix is built as a prefab, so it reaches the scene only through Instantiate.
        var helix = Engine.Prefab(Make("Helix"));
        helix.AddComponent<Animator>();
        helix.AddComponent<HelixAnimTrigger>().animName = "Grow";
        // The platform is the only solid collider. The ball hitting it stops and gets
        // OnCollisionEnter, while every other child is a trigger.
        Make("Platform", helix, "helix_N").AddComponent<Collider>();
        Trigger("Danger", helix, "helix_D");
        Trigger("Counter", helix, "counter");
        var gem = Trigger("Gem", helix);
        gem.AddComponent<GemDetector>().starEffect = star;
        gem.AddComponent<Rotator>().speed = 1;
        var edge = Trigger("Edge", helix, "Pass");
        var aud = edge.AddComponent<AudioSource>();
        if (classic)
        {
            var detector = edge.AddComponent<EdgeDetector>();
            detector.text = gains[0];
            detector.aud = aud;
            // A classic helix ends here, without a break piece, and its edge awards only +1.
            return helix;
        }
        var endless = edge.AddComponent<EdgeDetectorEndless>();
        (endless.text, endless.text2, endless.text3, endless.text4, endless.text5) = (gains[0], gains[1], gains[2], gains[3], gains[4]);
        endless.aud = aud;
        var crack = Trigger("Break", helix, "Break");
        crack.AddComponent<Animator>();
        var breaker = crack.AddComponent<BreakDetector>();
        breaker.text = gains[1];
        // A num of 2 goes with the "+2" prefab it is given.
        breaker.num = 2;
        return helix;
    }

    static void Grow(GameObject helix, GameObject next)
    {
        foreach (var go in Tree(helix))
        {
            // Grow reaches every detector in the helix's tree, so each edge and break piece spawns
            // next. A classic helix has neither detector, so Grow would leave it unchanged.
            if (go.GetComponent<EdgeDetectorEndless>() is EdgeDetectorEndless edge) edge.helixes = new[] { next };
            if (go.GetComponent<BreakDetector>() is BreakDetector breaker) breaker.helixes = new[] { next };
        }
    }

    static GameObject Ball(string name, bool active, bool classic, GameObject canvas)
    {
        // The balls sit at y 1 and are tagged Player. Only the active one is found by
        // FindGameObjectWithTag.
        var ball = At(Make(name, null, "Player", active), 1);
        ball.AddComponent<Player>();
        // With this stub's AddForce, a mass of 0.1 adds 0.02 / 0.1 = 0.2 × force to the velocity
        // per call.
        ball.AddComponent<Rigidbody>().mass = 0.1f;
        ball.AddComponent<Collider>();
        var script = classic ? (MonoBehaviour)ball.AddComponent<PlayerScriptDef>() : ball.AddComponent<PlayerScript>();
        Wire(script, canvas);
        Set(script, "speed", 1500f);
        // The script gets two separate AudioSources on the ball.
        Set(script, "audS", new[] { ball.AddComponent<AudioSource>(), ball.AddComponent<AudioSource>() });
        return ball;
    }
}
