// The start, the host's part: the typed commands that drive the player loop (frames of 1/30 s of
// game time), stand in for the touch screen (NGUI's camera) and for the renderer (`screen`).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Start
{
    public static class Commands
    {
        /// <summary>
        /// One step of game time; a wait of 1 s runs 30 such steps.
        /// </summary>
        public const float Frame = 1f / 30f;
        /// <summary>Where command output goes (stdout; a test may swap it).</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Runs one command line. Returns false when the session should end.</summary>
        public static bool Run(string line)
        {
            line = line.Trim();
            // Blank lines and lines starting with '#' are skipped and keep the session running.
            if (line.Length == 0 || line.StartsWith("#")) return true;
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            switch (cmd)
            {
                case "wait":
                    float sec;
                    // The invariant culture makes "0.5" read the same under any locale. A bad
                    // number prints an error and the session goes on.
                    if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out sec)) { Print("! wait needs SECONDS"); break; }
                    Wait(sec);
                    break;
                case "click": Touch(arg, 0); break;
                case "press": Touch(arg, 1); break;
                case "release": Touch(arg, 2); break;
                case "key":
                    KeyCode k;
                    if (!Enum.TryParse(arg, true, out k)) { Print("! no key " + arg); break; }
                    Host.PressKey(k);
                    // One frame is stepped after the press, so a key command always advances game
                    // time by 1/30 s.
                    Host.Step(Frame);
                    break;
                case "pause": Host.SendApplicationPause(true); break;
                case "resume": Host.SendApplicationPause(false); break;
                case "screen": Screen(); break;
                case "quit": return false;
                default: Print("! unknown command " + cmd + " (wait, click, press, release, key, pause, resume, screen, quit)"); break;
            }
            // The session also ends when the game itself asked to quit during the command.
            return !Host.QuitRequested;
        }

        public static void Wait(float seconds)
        {
            // Rounds to whole frames, with at least one: 1 s gives 30 steps, and 0.01 s gives 0,
            // so 1. Stops early once a quit is requested.
            int n = Mathf.Max(1, (int)Math.Round(seconds / Frame));
            for (int i = 0; i < n && !Host.QuitRequested; i++) Host.Step(Frame);
        }

        /// <summary>Finds an object by names joined with '/' from a scene root.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            GameObject found = null;
            // The first part names a root, and the rest name children one level at a time. The
            // first match is kept unless a later one is active, so the last active match wins.
            foreach (GameObject root in Host.Roots)
            {
                if (root == null || root.name != parts[0]) continue;
                Transform t = root.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && (found == null || t.gameObject.active)) found = t.gameObject;
            }
            return found;
        }

        static void Touch(string path, int kind)
        {
            GameObject go = Find(path);
            // The checks run in this order. The first reason that fails is printed, and no touch
            // is sent.
            string why = go == null ? "no object" : !go.active ? "not active" : !InView(go.transform.position) ? "off screen" : Refusal(go);
            if (why != null) { Print("! " + (kind == 0 ? "click" : kind == 1 ? "press" : "release") + " " + path + ": " + why); return; }
            if (kind == 0) UICamera.Tap(go);
            else if (kind == 1) UICamera.Press(go);
            else UICamera.Release(go);
        }

        /// <summary>Why a tap on an active object reaches nothing, or null if it takes taps.</summary>
        static string Refusal(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            // Only a disabled collider refuses. An object with no collider still counts.
            if (col != null && !col.enabled) return "collider off";
            if (!Tappable(go)) return "nothing takes a tap here";
            // A button wall (the lobby's touch blocker) covers its scene while its collider is on.
            foreach (ButtonWall wall in go.transform.root.gameObject.GetComponentsInChildren<ButtonWall>())
            {
                Collider w = wall.GetComponent<Collider>();
                // A wall never blocks itself, only other objects under the same root.
                if (wall.gameObject != go && w != null && w.enabled) return "covered by " + wall.name;
            }
            return null;
        }

        static bool Tappable(GameObject go)
        {
            foreach (Component c in go.GetComponents<Component>())
            {
                // A missing script leaves a null component, which is skipped.
                if (c == null) continue;
                if (c is UIEventListener) return true;
                Type t = c.GetType();
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
                // Matched by name and signature only: OnClick() or OnPress(bool), public or not.
                if (t.GetMethod("OnClick", all, null, Type.EmptyTypes, null) != null) return true;
                if (t.GetMethod("OnPress", all, null, new[] { typeof(bool) }, null) != null) return true;
            }
            return false;
        }

        /// <summary>The renderer's stand-in: what a player would see in the 640x960 view.</summary>
        public static List<string> ScreenLines()
        {
            List<string> lines = new List<string>();
            // Walks a copy, so Host.Roots may change during the walk without breaking the loop.
            foreach (GameObject root in new List<GameObject>(Host.Roots))
                if (root != null && root.active) Walk(root.transform, root.name, lines);
            return lines;
        }

        public static void Screen()
        {
            foreach (string l in ScreenLines()) Print(l);
            Print("--");
        }

        /// <summary>
        /// The view is centred on the origin: ±320 by ±480, edges included, compared with world
        /// positions.
        /// </summary>
        static bool InView(Vector3 p) { return Mathf.Abs(p.x) <= 320f && Mathf.Abs(p.y) <= 480f; }

        static void Walk(Transform t, string path, List<string> lines)
        {
            GameObject go = t.gameObject;
            // An inactive object hides its whole subtree. An off-screen one still has its children
            // walked.
            if (!go.active) return;
            Vector3 p = t.position;
            bool inView = InView(p);
            bool tap = inView && Refusal(go) == null;
            string mark = tap ? " *" : "";
            bool shown = false;
            if (inView)
            {
                UILabel label = go.GetComponent<UILabel>();
                // Newlines are written as \n so each entry stays on one output line.
                if (label != null && label.enabled && label.alpha > 0f && label.text.Trim().Length > 0)
                { lines.Add("label  " + path + mark + "  \"" + label.text.Trim().Replace("\n", "\\n") + "\""); shown = true; }
                UISprite sprite = go.GetComponent<UISprite>();
                if (sprite != null && sprite.enabled && sprite.alpha > 0f && !string.IsNullOrEmpty(sprite.spriteName))
                {
                    // The alpha is shown, to two decimals, only when it is below 1.
                    lines.Add("sprite " + path + mark + "  " + sprite.spriteName + (sprite.alpha < 1f ? " (alpha " + sprite.alpha.ToString("0.00", CultureInfo.InvariantCulture) + ")" : ""));
                    shown = true;
                }
                UITexture tex = go.GetComponent<UITexture>();
                if (tex != null && tex.enabled && tex.alpha > 0f && tex.material != null && tex.material.mainTexture != null)
                {
                    Texture tx = tex.material.mainTexture;
                    lines.Add("texture " + path + mark + "  " + tx.width + "x" + tx.height + " at " + t.localScale.x.ToString("0", CultureInfo.InvariantCulture) + "x" + t.localScale.y.ToString("0", CultureInfo.InvariantCulture));
                    shown = true;
                }
                // A tappable object that draws nothing is listed as a button.
                if (tap && !shown) lines.Add("button " + path + mark);
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                Walk(c, path + "/" + c.name, lines);
            }
        }
    }
}
