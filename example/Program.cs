// The start: does Unity's part for the game's scripts. It builds the scene and starts it, then reads typed commands from
// standard input, one a line (# starts a comment), feeds them to the scripts and prints what the screen would show.
//   wait SECONDS | mouse X Y | point NAME | press KEY | release KEY | show
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        string line;
        // The loop stops at the end of input or once a script has called Application.Quit, which
        // sets QuitRequested; the flag is tested before each read, so no line after the quit is
        // run.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            Run(line);
        if (Host.QuitRequested)
            Console.WriteLine("the game quit");
    }

    public static void Run(string line)
    {
        // Text from the first # on is dropped, then the rest is split on any whitespace with empty
        // entries removed: "press  left # fire" gives press and left, and a blank or comment-only
        // line returns here.
        string[] words = line.Split('#')[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        // The words after the command are joined by single spaces, so a name with spaces such as
        // "Main Camera" reaches Point whole.
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "wait":
                // Seconds become whole frames of Host.FrameTime, 0.02: wait 0.5 runs 25 steps.
                // Steps are counted, not game time, so with timeScale 0 the frames pass while
                // Time.time stands still; the loop ends early once the game quits.
                for (int i = (int)Math.Round(Number(rest) / Host.FrameTime); i > 0 && !Host.QuitRequested; i--)
                    Host.Step();
                break;
            case "mouse":
                Input.SetMouse(Number(words[1]), Number(words[2]));
                break;
            case "point":
                Point(rest);
                break;
            case "press":
            case "release":
                bool pressed = words[0] == "press";
                // Only the words left and right are mouse buttons, 0 and 1; any other word is a
                // key name as Input stores it, such as space or escape.
                if (rest == "left" || rest == "right")
                    Input.SetMouseButton(rest == "left" ? 0 : 1, pressed);
                else
                    Input.SetKey(rest, pressed);
                break;
            case "show":
                Console.Write(Show());
                break;
            default:
                Console.WriteLine("unknown command: " + line.Trim());
                break;
        }
    }

    static float Number(string text)
    {
        // Invariant culture, so 0.5 is read the same under any locale setting.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // the active object of that name, else its clone nearest the hero
    public static GameObject Find(string name)
    {
        Vector3 hero = GameController.instance.hero.transform.position;
        // OrderBy on a bool puts false first, so an exact name beats any clone, and among equals
        // the one nearest the hero comes first; null means nothing matched.
        // GameController.instance must already be set.
        return Object.FindObjectsOfType<Transform>().Where(t => t.name == name || t.name == name + "(Clone)")
            .OrderBy(t => t.name != name).ThenBy(t => Vector3.Distance(t.position, hero))
            .Select(t => t.gameObject).FirstOrDefault();
    }

    // the mouse onto the object, through the camera that shows it; past the screen's edge through the main camera
    static void Point(string name)
    {
        GameObject target = Find(name);
        if (target == null)
        {
            Console.WriteLine("nothing named " + name);
            return;
        }
        Vector3 p = Camera.main.WorldToScreenPoint(target.transform.position);
        // Each camera that puts the target inside the 1280 by 720 screen overrides the main
        // camera's point, and the last such camera wins: the Play button at (0, 1001), seen by the
        // Menu Camera at (0, 1000) with size 10, lands at (640, 396).
        foreach (Camera cam in Object.FindObjectsOfType<Camera>())
        {
            Vector3 q = cam.WorldToScreenPoint(target.transform.position);
            if (q.x >= 0f && q.x <= Screen.width && q.y >= 0f && q.y <= Screen.height)
                p = q;
        }
        Input.SetMouse(p.x, p.y);
    }

    public static string Show()
    {
        MenuScript menu = MenuScript.instance;
        GameController game = GameController.instance;
        Hero hero = game.hero;
        StringBuilder text = new StringBuilder();
        string[] screens = { "main menu", "game GUI", "pause", "you died", "game over" };
        GameObject[] shown = { menu.mainMenu, menu.gameGUI, menu.pauseMenu, menu.youDiedAnimation, menu.gameoverMenu };
        // Screens are named by position in the two arrays, which must keep the same length and
        // order; with none active, the line ends after the colon.
        text.AppendLine("screens: " + string.Join(", ", screens.Where((s, i) => shown[i].activeInHierarchy)));
        text.AppendLine("hero: " + (Vector2)hero.transform.position + (hero.myRenderer.enabled ? "" : " hidden") + ", health " + hero.currentHealth);
        Renderer[] full = { menu.full1, menu.full2, menu.full3 };
        Renderer[] half = { menu.half1, menu.half2, menu.half3 };
        text.AppendLine(menu.hearthParent.gameObject.activeInHierarchy
            ? "hearts: " + full.Count(r => r.enabled) + " full, " + half.Count(r => r.enabled) + " half" : "hearts: hidden");
        UpdatePoints points = Object.FindObjectsOfType<UpdatePoints>().FirstOrDefault();
        text.AppendLine("points: " + (points == null ? "hidden" : points.textComponent.text));
        text.AppendLine(string.Format("game over: kills {0}, dots {1}, time {2}, points {3}", menu.killsText.text, menu.dotsText.text, menu.timeText.text, menu.pointsText.text));
        text.AppendLine(string.Format("enemies: {0}, bullets: {1}, power-ups and coins: {2}, obstacles: {3}, background elements: {4}",
            Object.FindObjectsOfType<Enemy>().Length, Object.FindObjectsOfType<Bullet>().Length, Object.FindObjectsOfType<BonusCoin>().Length,
            Object.FindObjectsOfType<ObstacleObject>().Length, Object.FindObjectsOfType<BackgroundElement>().Length));
        SoundManager sound = SoundManager.instance;
        // Game music is tested first, so it is reported even if the menu music also plays.
        text.AppendLine("music: " + (sound.music.isPlaying ? "game" : sound.musicMenu.isPlaying ? "menu" : "none"));
        text.AppendLine(string.Format(CultureInfo.InvariantCulture, "time: {0:F2}, timeScale: {1}", Time.time, Time.timeScale));
        text.AppendLine("motion blur: " + CameraFollow.instance.GetComponent<MotionBlur>().blurAmount.ToString(CultureInfo.InvariantCulture));
        return text.ToString();
    }
}
