// The example: plays the engine host's part. It registers the levels, loads the menu, runs the
// frame loop and reads one command a line from standard input; after each it prints what a user
// would see.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ca.NorsaVik.CoverFlow;
using TouchScript;
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Printed once at the start and again for any word Run does not know.
    /// </summary>
    private const string Help = "commands: flick dx dy | tap [object] | press | release | pan dx | click back|sound|text|overlay|object | key f|d | wait seconds | level name|index | quit";

    public static void Main()
    {
        Levels.Register();
        Application.LoadLevel(0);
        // Lets one second pass on the host before the first report is printed.
        Host.Wait(1);
        Console.WriteLine(Help);
        Console.WriteLine(Report());
        string line;
        // Stops at the end of input or on a line that is "quit" once trimmed.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Run(line);
            Console.WriteLine(Report());
        }
    }

    /// <summary>Does what one command says, then runs a frame.</summary>
    public static void Run(string line)
    {
        // An empty or blank line does nothing and runs no frame.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // Missing or unparsable numbers become 0, so "flick 300" flicks with dy 0.
        float x = words.Length > 1 ? Number(words[1]) : 0, y = words.Length > 2 ? Number(words[2]) : 0;
        Vector2 centre = new Vector2(Screen.width / 2, Screen.height / 2);
        switch (words[0])
        {
            case "flick":
                // The touch starts at the screen centre on the first object with a FlickGesture
                // and ends offset by (x, y) with no frame in between, e.g. "flick -300 0" ends 300
                // pixels left of centre.
                TouchManager.Begin(Target(typeof(FlickGesture), null), centre);
                TouchManager.End(centre + new Vector2(x, y));
                break;
            case "tap":
                // With a name, looks the object up by name whatever its gestures; otherwise the
                // first object with a TapGesture.
                GameObject tapped = Target(typeof(TapGesture), words.Length > 1 ? words[1] : null);
                if (!tapped)
                {
                    Console.WriteLine("no object " + (words.Length > 1 ? "named " + words[1] : "to tap") + " on screen");
                    // Returns before Host.Frame, so a failed tap runs no frame.
                    return;
                }
                TouchManager.Begin(tapped, centre);
                TouchManager.End(centre);
                break;
            case "press":
                // press and release are separate commands so a hold can span others, e.g. press,
                // wait 2, release.
                TouchManager.Begin(Target(typeof(PressGesture), null), centre);
                break;
            case "release":
                TouchManager.End(centre);
                break;
            case "pan":
                TouchManager.Begin(Target(typeof(SimplePanGesture), null), centre);
                for (int step = 1; step <= 10; step++)
                {
                    // Ten evenly spaced moves, each with its own frame; for "pan 200" step 4 moves
                    // to centre plus 80.
                    TouchManager.Move(centre + new Vector2(x * step / 10, 0));
                    Host.Frame();
                }
                TouchManager.End(centre + new Vector2(x, 0));
                break;
            case "click":
                Click(words[1]);
                break;
            case "key":
                Host.Press(words[1]);
                break;
            case "wait":
                Host.Wait(x);
                // Returns without the extra frame the other commands get.
                return;
            case "level":
                int index;
                // A numeric word loads by index, any other by level name.
                if (int.TryParse(words[1], out index))
                    Application.LoadLevel(index);
                else
                    Application.LoadLevel(words[1]);
                break;
            default:
                Console.WriteLine(Help);
                return;
        }
        // One frame after each handled command, so its effects show in the next report.
        Host.Frame();
    }

    private static float Number(string word)
    {
        float value;
        // Invariant culture: "1.5" parses, while "1,5" fails and gives 0.
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
    }

    private static GameObject Target(Type gesture, string name)
    {
        if (name != null)
            return GameObject.Find(name);
        // The first object of that gesture type, or null when there is none.
        Component c = (Component)UnityEngine.Object.FindObjectOfType(gesture);
        return c ? c.gameObject : null;
    }

    /// <summary>The navigation bar's buttons call what their Inspector events name; other objects get OnClick.</summary>
    private static void Click(string name)
    {
        NavigationView nav = GameObject.FindGameObjectWithTag("NavigationView").GetComponent<NavigationView>();
        switch (name)
        {
            case "back": new EventDelegate(nav, "Pop").Execute(); break;
            case "sound": new EventDelegate(nav, "playAudio").Execute(); break;
            case "text": new EventDelegate(nav, "ShwitchDescription").Execute(); break;
            case "overlay": new EventDelegate(nav.overlay, "Play").Execute(); break;
            default:
                GameObject clicked = GameObject.Find(name);
                if (clicked)
                    clicked.SendMessage("OnClick");
                else
                    Console.WriteLine("no object named " + name + " on screen");
                break;
        }
    }

    public static string Report()
    {
        // Each section is added only when its object is present, so the menu, the levels and the
        // error screen each report only their own parts.
        StringBuilder s = new StringBuilder("level " + Application.loadedLevelName);
        GameObject bar = GameObject.FindGameObjectWithTag("NavigationView");
        if (bar)
        {
            NavigationView nav = bar.GetComponent<NavigationView>();
            s.Append(" | title \"" + nav.title.text + "\"");
            s.Append(nav.IsDescriptionShowed() ? " | description shown \"" + nav.description.GetComponent<UILabel>().text + "\"" : " | description hidden");
            string[] names = { "back", "sound", "text", "overlay" };
            // A bar without an overlay, as in the menu, counts the overlay button as hidden.
            bool[] shown = { nav.backButton.activeSelf, nav.soundButton.activeSelf, nav.textButton.activeSelf, nav.overlay && nav.overlay.button.enabled };
            s.Append(" | buttons " + string.Join(",", names.Where((n, i) => shown[i])));
            AudioSource audio = nav.GetComponent<AudioSource>();
            s.Append(audio.isPlaying ? " | sound playing " + audio.clip.name : " | sound off");
            if (nav.overlay)
                s.Append(" | overlay " + (nav.overlay.Active ? "in" : "out"));
        }
        // FindObjectOfType returns only active objects, so the page of a hidden story is never the
        // one reported.
        PageScrollView page = (PageScrollView)UnityEngine.Object.FindObjectOfType(typeof(PageScrollView));
        if (page)
            s.Append(" | frame " + page.transform.parent.name + "/" + page.getGameObjectActive().name);
        GameObject dots = GameObject.FindGameObjectWithTag("NavigationDot");
        if (dots)
            s.Append(" | dot " + dots.transform.Cast<Transform>().ToList().FindIndex(d => d.GetComponent<UIWidget>().color == Color.red));
        ChangeTitleNavBar view = (ChangeTitleNavBar)UnityEngine.Object.FindObjectOfType(typeof(ChangeTitleNavBar));
        if (view || GameObject.Find("Map"))
            s.Append(" | view " + (view ? view.name : "Map x" + GameObject.Find("Map").transform.localScale.x.ToString("F2", CultureInfo.InvariantCulture)));
        if (Singleton<FlowView>.Instance)
            s.Append(" | covers " + string.Join(" ", Singleton<FlowView>.Instance.Views.Select(v => v.name + "@" + v.transform.localPosition.x.ToString("F1", CultureInfo.InvariantCulture))));
        GameObject message = GameObject.Find("Message");
        if (message)
            s.Append(" | \"" + message.GetComponent<UILabel>().text + "\"");
        return s.ToString();
    }
}
