// The device console: each command a line, as the README lists them. Device events print as they happen.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace RainbowTrail.Example
{
    public sealed class DeviceConsole
    {
        static readonly string[] MainStates = { "SPLASH", "MAIN", "WORLDS", "STAGES", "INGAME", "OPTIONS", "?", "PAUSE", "GAMEOVER", "STAGECLEAR" };
        static readonly string[] SubStates = { "ENTER", "UPDATE", "EXIT" };
        readonly TextWriter output;

        public DeviceConsole(TextWriter output) { this.output = output; }

        public void Execute(string line)
        {
            // Splitting on spaces with empty entries removed means extra spaces never matter: the
            // first word picks the command, and the rest is joined again with single spaces, so
            // "click   Play   Button" looks for an object named "Play Button".
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "wait":
                    // Seconds become whole frames through Player.Run, which rounds seconds /
                    // 0.0167: "wait 0.5" runs 30 frames and "wait 0.008" runs none.
                    if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Player.Run(seconds);
                    else output?.WriteLine($"wait needs seconds, not \"{rest}\"");
                    break;
                case "click":
                    // Exactly two numbers after click are a world point with z 0; anything else,
                    // including one number or three, is taken as an object name.
                    if (words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                        && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
                        Click(new Vector3(x, y, 0));
                    else
                    {
                        // Only active, undestroyed objects are searched, the name must match
                        // exactly including case, and of several with that name the first in scene
                        // order is clicked.
                        var target = Player.Objects().FirstOrDefault(go => go.name == rest);
                        if (target == null) output?.WriteLine($"no active object named {rest}");
                        else Click(target.transform.position);
                    }
                    break;
                case "key":
                    // Enum.TryParse is case-sensitive here, so "escape" fails, while a plain
                    // number such as "1" parses to whatever KeyCode has that value.
                    if (Enum.TryParse(rest, out KeyCode key)) Player.PressKey(key);
                    else output?.WriteLine($"no key named {rest}");
                    break;
                case "alert": if (!EtceteraAndroidManager.AnswerAlert(rest)) output?.WriteLine($"no dialog with the button {rest}"); break;
                case "suspend": Player.ApplicationPause(true); break;
                case "resume": Player.ApplicationPause(false); break;
                case "look": Look(); break;
                case "quit": Application.Quit(); break;
                default: output?.WriteLine($"unknown command {words[0]}"); break;
            }
        }

        /// <summary>
        /// The world point goes through the main camera to a screen point, so a click on an object
        /// lands where that camera shows it.
        /// </summary>
        static void Click(Vector3 world) => Player.Click(Camera.main.WorldToScreenPoint(world));

        /// <summary>
        /// Positions print with two decimals whatever the culture: (1.5, -2) gives "(1.50, -2.00)".
        /// </summary>
        static string Xy(Vector3 p) => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", p.x, p.y);

        void Look()
        {
            int main = LoopHandler.loopMainState, sub = LoopHandler.loopSubState;
            // Each index is looked up in its name table, and a value outside the table prints as
            // the bare number: main 4 and sub 1 print "state INGAME UPDATE", while main 12 prints
            // "state 12".
            output.WriteLine($"state {(main >= 0 && main < MainStates.Length ? MainStates[main] : main.ToString())} {(sub >= 0 && sub < SubStates.Length ? SubStates[sub] : sub.ToString())}");
            output.WriteLine($"camera {Camera.main.transform.position}");
            foreach (var go in Player.Objects())
            {
                var r = go.renderer;
                // Objects with a TextMesh are left out of the renderer lines because the next
                // check prints them as text lines instead.
                if (r != null && r.isVisible && go.GetComponent<TextMesh>() == null)
                {
                    var texture = r.material.mainTexture;
                    output.WriteLine(string.Format(CultureInfo.InvariantCulture, "renderer {0} texture {1} alpha {2:0.00}", go.name, texture == null ? "-" : texture.name, r.material.color.a));
                }
                var mesh = go.GetComponent<TextMesh>();
                if (mesh != null && mesh.renderer.isVisible) output.WriteLine($"text {go.name} \"{mesh.text}\"");
                var gui = go.GetComponent<GUIText>();
                if (gui != null && gui.enabled) output.WriteLine($"text {go.name} \"{gui.text}\"");
                var source = go.GetComponent<AudioSource>();
                if (source != null && source.clip != null) output.WriteLine($"{go.name} {source.clip.name} {(source.isPlaying ? "playing" : "stopped")}");
            }
            // In the states before INGAME_STATE and in OPTIONS_STATE, only the general listing
            // above is printed, with no stage, score, cannon, element or comet lines.
            if (main < LoopHandler.INGAME_STATE || main == LoopHandler.OPTIONS_STATE) return;
            output.WriteLine(string.Format(CultureInfo.InvariantCulture, "stage {0} score {1} target {2} stars {3}", StageHandler.currentStage, ScoreHandler.totalScore, ScoreHandler.scoreToReach, ScoreHandler.numStars));
            // The cannon is the first active object that has a CannonHandler; when there is none,
            // or its material has no texture, the line prints "-".
            var cannon = Player.Objects().Select(go => go.GetComponent<CannonHandler>()).FirstOrDefault(c => c != null);
            var cannonTexture = cannon?.renderer.material.mainTexture;
            output.WriteLine($"cannon {(cannonTexture == null ? "-" : cannonTexture.name)} comets {CannonHandler.currentCometsOnScreen}/{CannonHandler.maxCometsOnScreen}");
            foreach (var go in Player.Objects())
            {
                var element = go.GetComponent<ElementHandler>();
                if (element != null) output.WriteLine($"element {go.name} type {element.elementType} at {Xy(go.transform.position)}");
                var comet = go.GetComponent<CometHandler>();
                if (comet != null) output.WriteLine($"comet {go.name} type {comet.cometType} at {Xy(go.transform.position)}");
            }
        }
    }
}
