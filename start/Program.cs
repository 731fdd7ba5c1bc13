// The start, the host's part: reads the settings, registers the scene builders, loads SceneLogo as
// Unity loads a game's first scene, then runs the player loop from typed commands (one a line).
using System;
using UnityEngine;

namespace Start
{
    public class Settings
    {
        /// <summary>
        /// Loopback at DefaultPort unless --server is given.
        /// </summary>
        public string Server = "http://127.0.0.1:" + DefaultPort + "/";
        public SystemLanguage Language = SystemLanguage.English;
        public bool Editor;
        public string Line;
        public string Prefs;
        public const int DefaultPort = 8088;

        public static Settings Parse(string[] args)
        {
            Settings s = new Settings();
            for (int i = 0; i < args.Length; i++)
            {
                // Null when the option is the last argument. The value options then get null,
                // except --language, which throws, and Main turns that into exit code 2.
                string next = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--server": s.Server = next; i++; break;
                    case "--language": s.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), next, true); i++; break;
                    case "--editor": s.Editor = true; break;
                    case "--line": s.Line = next; i++; break;
                    case "--prefs": s.Prefs = next; i++; break;
                    default:
                        throw new ArgumentException("unknown option " + args[i] +
                            " (options: --server URL, --language NAME, --editor, --line PATH, --prefs PATH)");
                }
            }
            return s;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            Settings s;
            // Bad options print the message to stderr and exit with code 2 before any scene loads.
            try { s = Settings.Parse(args); }
            catch (Exception e) { Console.Error.WriteLine(e.Message); return 2; }
            Scenes.RegisterAll(s);
            Application.LoadLevel("SceneLogo");
            string line;
            // Ends at end of input, on quit, or when the game asks to quit. All three give exit
            // code 0.
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                if (!Commands.Run(line)) break;
            }
            return 0;
        }
    }
}
