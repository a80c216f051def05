// The example's levels, built in code the way their scenes would hold them: objects, tags,
// components and the Inspector's values and references. Art is blank placeholder textures.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ca.NorsaVik.CoverFlow;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

public static class Levels
{
    /// <summary>
    /// Folder named data beside the program's base directory; Url resolves every data file the
    /// levels name (covers.bundle, version.json, body.json) inside it.
    /// </summary>
    public static string Data = Path.Combine(AppContext.BaseDirectory, "data");

    /// <summary>
    /// The indices and names are the ones asked for elsewhere: Main loads index 0, the menu, and
    /// CMenu loads "Error" by name when content cannot be had.
    /// </summary>
    public static void Register()
    {
        Host.RegisterLevel(0, "Menu", Menu);
        Host.RegisterLevel(1, "Episode", Episode);
        Host.RegisterLevel(2, "Map", Map);
        Host.RegisterLevel(3, "Error", Error);
    }

    /// <summary>
    /// Turns a file in Data into an absolute file URI, so the download code is handed a URI rather
    /// than a plain path.
    /// </summary>
    public static string Url(string file)
    {
        return new Uri(Path.Combine(Data, file)).AbsoluteUri;
    }

    /// <summary>An object with these components under parent; without parent a scene root, hidden until Show.</summary>
    private static GameObject Add(GameObject parent, string name, params Type[] components)
    {
        // A root is made inactive so its components do not wake until Show, after the builder has
        // filled in their fields; children of a hidden root are inactive in the hierarchy too.
        GameObject go = parent == null ? new GameObject(name) : NGUITools.AddChild(parent);
        go.name = name;
        if (parent == null)
            go.SetActive(false);
        foreach (Type type in components)
            go.AddComponent(type);
        return go;
    }

    private static void Show(params GameObject[] roots)
    {
        foreach (GameObject root in roots)
            root.SetActive(true);
    }

    /// <summary>
    /// Keeps one ObjectManager across levels: when ObjectManager.Get() finds one, it is reused and
    /// its download link is not set again.
    /// </summary>
    private static void Manager()
    {
        if (ObjectManager.Get())
            return;
        GameObject go = Add(null, "ObjectManager", typeof(ObjectManager));
        // Set before Show, so the link is already in place when the manager becomes active.
        go.GetComponent<ObjectManager>().linkAssetBundleDownload = Url("covers.bundle");
        Show(go);
    }

    private static GameObject Root()
    {
        // Tagged UIRoot and left hidden; each level shows it last, once everything under it is
        // built.
        GameObject ui = Add(null, "UIRoot", typeof(UIRoot), typeof(UIPanel));
        ui.tag = "UIRoot";
        return ui;
    }

    private static NavigationView NavigationBar(GameObject ui, bool scena)
    {
        GameObject go = Add(ui, "NavigationView", scena ? typeof(NavigationViewScena) : typeof(NavigationView), typeof(AudioSource));
        go.tag = "NavigationView";
        NavigationView nav = go.GetComponent<NavigationView>();
        GameObject header = Add(go, "Header", typeof(UIWidget), typeof(UIPlayTween), typeof(TweenPosition));
        TweenPosition slide = header.GetComponent<TweenPosition>();
        // Disabled so the slide does not play on its own; its two ends are 135 units apart on y.
        slide.enabled = false;
        slide.from = new Vector3(0, 450, 0);
        slide.to = new Vector3(0, 315, 0);
        nav.header = header.GetComponent<UIWidget>();
        nav.header.height = 90;
        nav.title = Add(header, "Title", typeof(UILabel)).GetComponent<UILabel>();
        nav.backButton = Add(header, "Back", typeof(UISprite));
        nav.soundButton = Add(header, "Sound", typeof(UISprite));
        nav.textButton = Add(header, "Text", typeof(UISprite));
        // Only the back button starts active; Report lists the buttons by activeSelf, so a fresh
        // bar shows just "back".
        nav.soundButton.SetActive(false);
        nav.textButton.SetActive(false);
        nav.description = Add(go, "Description", typeof(UILabel), typeof(TweenPosition));
        nav.description.GetComponent<TweenPosition>().enabled = false;
        if (scena)
        {
            go.AddComponent<AudioTextBehaviour>();
            go.AddComponent<NavMachine>();
            Overlay overlay = Add(go, "Overlay", typeof(UITexture), typeof(Overlay)).GetComponent<Overlay>();
            overlay.button = Add(header, "OverlayButton", typeof(UISprite)).GetComponent<UIWidget>();
            // Starts disabled; Report counts the overlay button as shown only while it is enabled.
            overlay.button.enabled = false;
            // Keyframe takes time, value, in tangent and out tangent, so both ends have slope 1
            // and each curve is a straight line from 0 to 1 over one unit of time; forward and
            // reverse are the same.
            overlay.animForw = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
            overlay.animRev = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
            nav.overlay = overlay;
        }
        return nav;
    }

    private static GameObject Dots(GameObject ui)
    {
        GameObject dots = Add(ui, "NavigationDot", typeof(NavigationDotEpisodio));
        dots.tag = "NavigationDot";
        dots.GetComponent<UIGrid>().cellWidth = 30;
        // The dot template is hidden and placed under ui rather than under dots, so Report's scan
        // of the dots' children for the red one never counts it.
        GameObject dot = Add(ui, "Dot", typeof(UISprite));
        dot.SetActive(false);
        dots.GetComponent<NavigationDotEpisodio>().dot = dot;
        return dots;
    }

    private static GameObject Frame(GameObject parent, string name)
    {
        UITexture texture = Add(parent, name, typeof(UITexture)).GetComponent<UITexture>();
        // Every frame is 1280 by 643 with a blank texture of the same size; the map's grid uses
        // the same 1280 as its cell width.
        texture.SetDimensions(1280, 643);
        texture.mainTexture = new Texture2D(1280, 643);
        return texture.gameObject;
    }

    private static GameObject Container(GameObject page, string name, Type animation, int frames)
    {
        GameObject container = Add(page, name, typeof(UIWidget), animation);
        // Children are numbered from 1, e.g. ("Corner", 2) adds Corner1 and Corner2.
        for (int i = 1; i <= frames; i++)
            Frame(container, name + i);
        return container;
    }

    private static ChangeTitleNavBar View(GameObject parent, string name, string title, string description, string sound)
    {
        ChangeTitleNavBar view = Add(parent, name, typeof(UIWidget), typeof(ChangeTitleNavBar)).GetComponent<ChangeTitleNavBar>();
        view.title = title;
        view.description = description;
        // A view without a sound gets no clip and is marked alwaysActiveSound, as with the Church
        // on the map.
        view.audio = sound == null ? null : new AudioClip { name = sound };
        view.alwaysActiveSound = sound == null;
        return view;
    }

    /// <summary>A story of frames; its texts, sounds and overlays are given per flick step.</summary>
    private static GameObject Story(GameObject episode, string name, params float[] sleep)
    {
        // Returns the Frames page, not the story object, so callers add frames to the page; the
        // story itself is page.transform.parent.
        GameObject story = Add(episode, name, typeof(ControllerSwipe), typeof(FlickGesture));
        ControllerSwipe swipe = story.GetComponent<ControllerSwipe>();
        swipe.sleep = sleep;
        // One entry per sleep value; for Morning with four values: titles Morning 1 to Morning 4,
        // descriptions on steps 1 and 3 only, overlays on steps 1 and 4, sounds "Morning theme 1",
        // "Morning theme 1", "Morning theme 2" and none on step 4.
        swipe.titles = sleep.Select((s, i) => name + " " + (i + 1)).ToArray();
        swipe.descriptions = sleep.Select((s, i) => i % 2 == 0 ? "What happens in " + name + " " + (i + 1) : "").ToArray();
        swipe.overlayers = sleep.Select((s, i) => i % 3 == 0 ? new Texture2D(1280, 643) : null).ToArray();
        swipe.sounds = sleep.Select((s, i) => i == 3 ? null : new AudioClip { name = name + " theme " + (i / 2 + 1) }).ToArray();
        PageScrollView page = Add(story, "Frames", typeof(PageScrollView)).GetComponent<PageScrollView>();
        page.level_principal = true;
        // n is the number of sleep values, i.e. one page per flick step.
        page.n = sleep.Length;
        page.factor_movement = 1;
        return page.gameObject;
    }

    private static void Menu()
    {
        Manager();
        GameObject ui = Root();
        NavigationBar(ui, false);
        GameObject bar = Add(ui, "ProgressBar", typeof(UISprite));
        bar.GetComponent<UIWidget>().SetDimensions(600, 20);
        UIWidget progress = Add(bar, "Progress", typeof(UISprite)).GetComponent<UIWidget>();
        // Anchored to the bar on every side, then the right edge is reset to the bar's left
        // (relative 0).
        progress.SetAnchor(bar, 0, 0, 0, 0);
        progress.rightAnchor.Set(0, 0);
        GameObject previews = Add(ui, "Previews");
        // The cover flow and the menu are scene roots, not children of ui, and are shown together
        // with ui only after the menu's references are all set.
        GameObject flow = Add(null, "CoverFlow", typeof(FlowView), typeof(CCoverflow), typeof(SimplePanGesture), typeof(DetectSimplePan));
        CMenu menu = Add(null, "Menu", typeof(CMenu)).GetComponent<CMenu>();
        menu.urlCheckVersion = Url("version.json");
        menu.urlBody = Url("body.json");
        menu.progress = progress;
        menu.coverflow = flow.GetComponent<CCoverflow>();
        menu.previews = previews;
        Show(ui, flow, menu.gameObject);
    }

    private static void Episode()
    {
        Manager();
        GameObject ui = Root();
        NavigationBar(ui, true);
        Dots(ui);
        GameObject episode = Add(ui, "Episode", typeof(ControllerEpisode));
        // Night has eight steps; its page gets one plain frame followed by four animated
        // containers.
        GameObject frames = Story(episode, "Night", 0, 0, 0, 0, 0, 0, 0, 0);
        Frame(frames, "Snow");
        Container(frames, "Corner", typeof(Corner), 2);
        Container(frames, "CornerHalf", typeof(CornerHalf), 2);
        Container(frames, "Fade", typeof(Fade), 2);
        Container(frames, "Vertical", typeof(Vertical), 3);
        // Four frames for Morning's four sleep values.
        GameObject morning = Story(episode, "Morning", 0, 2, 2, 0);
        for (int i = 1; i <= 4; i++)
            Frame(morning, "Sun" + i);
        // The second story is hidden so only the first shows at the start, matching
        // ControllerEpisode's starting index of 0.
        morning.transform.parent.gameObject.SetActive(false);
        Show(ui);
    }

    private static void Map()
    {
        Manager();
        GameObject ui = Root();
        NavigationBar(ui, true);
        GameObject dots = Dots(ui);
        // Tagged Points; it holds one view per named point: the Mill with a sound, the Church
        // without.
        GameObject points = Add(ui, "Points");
        points.tag = "Points";
        View(points, "Mill", "The mill", "Where the flour is made.", "mill");
        View(points, "Church", "The church", "", null);
        Map map = Add(ui, "Map", typeof(UIGrid), typeof(PressGesture), typeof(ReleaseGesture), typeof(TapGesture), typeof(Corner), typeof(Map)).GetComponent<Map>();
        map.GetComponent<UIGrid>().cellWidth = 1280;
        map.navDot = dots.GetComponent<NavigationDotEpisodio>();
        map.previews = new List<GameObject>();
        for (int i = 1; i <= 4; i++)
        {
            GameObject area = Frame(map.gameObject, "Area" + i);
            // Each area frame goes into the map's grid, while its preview view goes under ui and
            // into map.previews, in the same order as the areas.
            map.previews.Add(View(ui, "Preview" + i, "Area " + i, "The houses of area " + i + ".", "area" + i).gameObject);
        }
        Frame(map.gameObject, "Legend");
        Frame(map.gameObject, "Compass");
        foreach (string point in new[] { "Mill", "Church", "Tower" })
        {
            // GetChild(0) is Area1, the first frame added to the map, so all three point buttons
            // sit on the first area.
            GameObject button = Add(map.transform.GetChild(0).gameObject, point, typeof(PointButton));
            Add(button, "Icon", typeof(UISprite));
        }
        Show(ui);
    }

    private static void Error()
    {
        // No ObjectManager and no navigation bar here; Report shows only the level name and this
        // message.
        GameObject ui = Root();
        Add(ui, "Message", typeof(UILabel)).GetComponent<UILabel>().text = "The content could not be loaded.";
        Show(ui);
    }
}
