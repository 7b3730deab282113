// The start: builds the scene, runs the engine's frame loop and turns typed commands into taps,
// clicks and physics contacts. `dotnet run --project host [--debug] [--level N] [--level-maker N]
// [--no-achievements]`, then one command a line on standard input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Output is written as UTF-8.
            Console.OutputEncoding = Encoding.UTF8;
            Game game = Game.Start(args, Console.Out);
            // Echo is on only when input is piped, so a scripted run's transcript shows each
            // non-blank command, trimmed, before its output.
            bool echo = Console.IsInputRedirected;
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (echo && line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line.Trim());
                }
                // The loop ends on quit or at the end of input.
                if (!game.Run(line))
                {
                    break;
                }
            }
            // The exit code is 1 when the engine recorded any exception during the run, including
            // click-handler exceptions passed to Engine.Report, and 0 otherwise.
            return game.Exceptions > 0 ? 1 : 0;
        }
    }

    /// <summary>A started game and the commands that drive it; tests use it as the program does.</summary>
    public partial class Game
    {
        private readonly TextWriter m_Out;
        /// <summary>
        /// Counts how many entries of Engine.Exceptions have already been written, so each one is
        /// printed once.
        /// </summary>
        private int m_Printed;

        private Game(TextWriter output)
        {
            m_Out = output;
        }

        public int Exceptions { get { return Engine.Exceptions.Count; } }

        /// <summary>
        /// Flags are read in order, and --level and --level-maker take the next argument as a
        /// number. An unknown flag throws here and is not caught. After parsing, the engine is
        /// reset, the store is mapped and the scene is built, in that order. Sixty frames then run
        /// before the first command.
        /// </summary>
        public static Game Start(string[] args, TextWriter output)
        {
            Options options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--debug":
                        options.Debug = true;
                        break;
                    case "--level":
                        options.Level = int.Parse(args[++i]);
                        break;
                    case "--level-maker":
                        options.LevelMaker = int.Parse(args[++i]);
                        break;
                    case "--no-achievements":
                        options.UseAchievement = false;
                        break;
                    default:
                        throw new ArgumentException("unknown flag " + args[i]);
                }
            }
            Engine.Reset();
            MapStore();
            Scene.Build(options);
            Game game = new Game(output);
            game.Frames(60);
            return game;
        }

        /// <summary>Runs the frames, then prints every exception not printed yet, also those a contact or click threw before.</summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Engine.Step();
            }
            // Only the first line of each exception text is printed.
            for (; m_Printed < Engine.Exceptions.Count; m_Printed++)
            {
                m_Out.WriteLine("exception: " + Engine.Exceptions[m_Printed].Split('\n')[0]);
            }
        }

        /// <summary>Runs one command line; false on quit.</summary>
        public bool Run(string line)
        {
            // A # starts a remark: it and everything after it are dropped.
            int hash = line.IndexOf('#');
            if (hash >= 0)
            {
                line = line.Substring(0, hash);
            }
            // The split gives at most two parts, the command and the rest: "click Ball_3/m_Button"
            // gives "click" and "Ball_3/m_Button".
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            // A command with no argument gets an empty string, so "frames" alone fails int.Parse
            // and prints an error line.
            string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
            try
            {
                switch (words[0])
                {
                    case "frames":
                        Frames(int.Parse(arg));
                        break;
                    case "wait":
                        // Seconds are turned into frames at 60 per second, so "wait 0.5" runs 30
                        // frames. The number is read with a dot as the separator.
                        Frames((int)Math.Round(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) * 60));
                        break;
                    case "click":
                        Click(arg);
                        break;
                    case "show":
                        Show();
                        break;
                    case "prefs":
                        foreach (KeyValuePair<string, object> kv in PlayerPrefs.All())
                        {
                            m_Out.WriteLine(kv.Key + " = " + kv.Value);
                        }
                        break;
                    case "events":
                        foreach (string e in Stubs.ServiceLog.Lines)
                        {
                            m_Out.WriteLine(e);
                        }
                        // The log is cleared after it is printed, so each events call shows only
                        // the lines logged since the last one.
                        Stubs.ServiceLog.Lines.Clear();
                        break;
                    case "tap":
                        Tap();
                        break;
                    case "pass":
                    case "graze":
                    case "reverse":
                    case "ceiling":
                    case "land":
                    case "endwall":
                        Contact(words[0]);
                        break;
                    case "video":
                        // The name is matched without regard to case; an unknown name throws
                        // ArgumentException, which is caught below.
                        Stubs.AndroidService.Video = (Stubs.VideoSetting)Enum.Parse(typeof(Stubs.VideoSetting), arg, true);
                        break;
                    case "capture":
                        m_Out.WriteLine(LevelMaker.Capture());
                        break;
                    case "notify":
                        Stubs.AndroidService.QueueNotification();
                        break;
                    case "fbpay":
                        FacebookPay(arg);
                        break;
                    case "iosbuy":
                        IOSBuy(arg);
                        break;
                    case "quit":
                        return false;
                    default:
                        m_Out.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is InvalidOperationException || e is ArgumentException)
            {
                // Only format, invalid-operation and argument exceptions become "error:" lines;
                // any other exception passes out of Run to Main.
                m_Out.WriteLine("error: " + e.Message);
            }
            return true;
        }

        /// <summary>Clicks an active button found by its object name or a path suffix such as Ball_3/m_Button.</summary>
        public void Click(string name)
        {
            // Finding no button throws, and Run prints that as an error line without stepping a
            // frame.
            Button button = FindButton(name);
            if (button == null)
            {
                throw new InvalidOperationException("no active button " + name);
            }
            try
            {
                // A handler's exception is recorded and not rethrown. The frame below still runs,
                // and Frames prints that exception after it.
                button.onClick.Invoke();
            }
            catch (Exception e)
            {
                // The engine's event system logs a click handler's exception and goes on.
                Engine.Report(name + " onClick", e);
            }
            Frames(1);
        }

        public static Button FindButton(string name)
        {
            foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                // The match needs a slash before the name: "m_Button" matches
                // ".../Ball_3/m_Button" but not ".../xm_Button". When several buttons match, the
                // first one found wins.
                if (b.interactable && b.enabled && PathOf(b.transform).EndsWith("/" + name))
                {
                    return b;
                }
            }
            return null;
        }

        public static string PathOf(Transform t)
        {
            // The path is built from the leaf up, adding each name in front: Panel_Open under
            // Panels gives "/Panels/Panel_Open".
            string path = string.Empty;
            for (; t != null; t = t.parent)
            {
                path = "/" + t.name + path;
            }
            return path;
        }

        private static string Relative(Transform t, Transform root)
        {
            // The root's path and the leading slash are removed: Ball_3 under Panel_Skin/BallPage,
            // relative to Panel_Skin, gives "BallPage/Ball_3".
            return PathOf(t).Substring(PathOf(root).Length).TrimStart('/');
        }

        public void Show()
        {
            // The time scale is printed with at most two decimals.
            m_Out.WriteLine("state: " + GameManager.gameState + "  timeScale: " + Time.timeScale.ToString("0.##") + "  vibrations: " + Engine.Vibrations);
            // Gold is printed only when both the GameManager instance and its stage manager exist.
            if (GameManager.Instance != null && GameManager.StageManager != null)
            {
                m_Out.WriteLine("gold: " + GameManager.SaveManager.gold);
            }
            GameObject panels = GameObject.Find("Panels");
            if (panels != null)
            {
                foreach (Transform panel in panels.transform)
                {
                    // Only active children of Panels that carry a PanelView are listed.
                    if (!panel.gameObject.activeInHierarchy || panel.GetComponent<PanelView>() == null)
                    {
                        continue;
                    }
                    m_Out.WriteLine("panel " + panel.name);
                    foreach (Text text in panel.GetComponentsInChildren<Text>())
                    {
                        m_Out.WriteLine("  text " + Relative(text.transform, panel) + ": " + text.text);
                    }
                    foreach (Button button in panel.GetComponentsInChildren<Button>())
                    {
                        m_Out.WriteLine("  button " + Relative(button.transform, panel));
                    }
                    foreach (Image image in panel.GetComponentsInChildren<Image>())
                    {
                        // Images with no sprite are left out.
                        if (image.sprite != null)
                        {
                            m_Out.WriteLine("  image " + Relative(image.transform, panel) + ": " + image.sprite.name);
                        }
                    }
                    foreach (Transform marker in panel.GetComponentsInChildren<Transform>())
                    {
                        // A leaf object whose only component is its Transform is printed as a
                        // shown marker. GetComponentsInChildren leaves out inactive objects here,
                        // so only markers that are up are listed.
                        if (marker.GetComponents<Component>().Length == 1 && marker.childCount == 0)
                        {
                            m_Out.WriteLine("  shown " + Relative(marker, panel));
                        }
                    }
                }
            }
            // Each SoundShot with a clip is listed, with tags for looping and muted sources.
            foreach (MeldeZa.SoundShot shot in UnityEngine.Object.FindObjectsOfType<MeldeZa.SoundShot>())
            {
                AudioSource source = shot.GetComponent<AudioSource>();
                if (source != null && source.clip != null)
                {
                    m_Out.WriteLine("sound " + source.clip.name + (source.loop ? " (loop)" : string.Empty) + (source.mute ? " (muted)" : string.Empty));
                }
            }
            // Each entry in GUI.Drawn gets its own line.
            foreach (string drawn in GUI.Drawn)
            {
                m_Out.WriteLine("gui " + drawn);
            }
        }
    }
}
