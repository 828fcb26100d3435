// Test helper: the game as the example starts it, on a fresh set of statics and a temporary prefs file,
// driven through the device console; device events are read from Player.Events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using RainbowTrail.Example;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RainbowTrail.Tests
{
    /// <summary>
    /// One game per test, sharing the process's statics with every other game, which is why
    /// parallel tests are turned off. Building one resets those statics and starts the host on its
    /// own prefs file.
    /// </summary>
    public sealed class Game : IDisposable
    {
        /// <summary>
        /// Taken once, by the first game built, and reused by every later one.
        /// </summary>
        static List<(FieldInfo field, object value)> initialStatics;
        public readonly string PrefsFile = Path.GetTempFileName();
        readonly StringWriter screen = new StringWriter();
        readonly DeviceConsole console;

        public Game(params string[] args) : this(null, args) { }

        // Starts on the prefs an earlier game left.
        public static Game WithPrefs(string prefsFile, params string[] args) => new Game(prefsFile, args);

        Game(string prefsFile, string[] args)
        {
            RestoreStatics();
            // The temp file already exists, so Copy needs overwrite. Without prefs the file is
            // deleted, so the game starts with none.
            if (prefsFile != null) File.Copy(prefsFile, PrefsFile, true);
            else File.Delete(PrefsFile);
            Player.Output = null;
            UnityEngine.Random.seed = 7;
            Host.Start(args.Concat(new[] { "--prefs", PrefsFile }).ToArray());
            console = new DeviceConsole(screen);
        }

        // Every static of the game and the stand-ins back to its value before any game ran.
        static void RestoreStatics()
        {
            // Generic type definitions are skipped because their static fields cannot be read or
            // set without type arguments.
            var types = new[] { typeof(LoopHandler).Assembly, typeof(Player).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition).ToList();
            if (initialStatics == null)
            {
                // Static constructors are forced first so the snapshot holds their values; they
                // run only once per process.
                foreach (var t in types) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                // Constants and readonly statics are not captured, so an object in a readonly
                // static keeps whatever a game did to it.
                initialStatics = types.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToList();
            }
            // This runs before the fields are written back, so the snapshot wins wherever both set
            // the same field.
            Player.Reset();
            // Arrays are cloned again on each restore so a game never writes into the snapshot.
            // Other reference values, lists included, are shared between games.
            foreach (var (field, value) in initialStatics) field.SetValue(null, Copy(value));
        }

        static object Copy(object value) => value is Array a ? a.Clone() : value;

        /// <summary>
        /// The screen is cleared first, so the result holds only these commands' output. A mistyped
        /// command only prints; any entry in Player.Errors fails the test.
        /// </summary>
        public string Do(params string[] commands)
        {
            screen.GetStringBuilder().Clear();
            foreach (var c in commands) console.Execute(c);
            Assert.Empty(Player.Errors);
            return screen.ToString();
        }

        public string Look() => Do("look");

        // From the start to the main menu, its camera still.
        public Game ToMainMenu()
        {
            // The start shows the main menu by 11.5 s; 12 s covers it.
            Do("wait 12");
            Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
            return this;
        }

        // From the main menu into a stage of world 1, the cannon turned in and how-to panel 1 closed.
        public Game ToStage(int stage = 1)
        {
            ToMainMenu();
            // Only single-digit stages name a button: 8 gives "buttonStage08", while 10 would give
            // "buttonStage010".
            Do("click buttonStart", "wait 2", "click buttonWorldSnap", "wait 2", $"click buttonStage0{stage}", "wait 4");
            Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
            Assert.True(LoopHandler.gameInPause);
            Do("click buttonResume2");
            Assert.False(LoopHandler.gameInPause);
            return this;
        }

        // The stage's generator makes nothing more, the elements it made are gone and the cannon is blue again.
        // (Closing a how-to panel with the mouse also fires a comet straight up: elements stand off x = 0.)
        public Game Quiet()
        {
            // The name must match the private field; if it differs, GetField returns null and this
            // line throws.
            typeof(GeneratorHandler).GetField("genTTL", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(Named("GeneratorHandler")[0].GetComponent<GeneratorHandler>(), float.MaxValue);
            // Destroy takes effect at the end of the frame, so the elements are gone only after
            // the next wait.
            foreach (var e in Named("std")) UnityEngine.Object.Destroy(e);
            GeneratorHandler.numBlueEnergy = GeneratorHandler.numRedEnergy = GeneratorHandler.numGreenEnergy = GeneratorHandler.numPurpleEnergy = GeneratorHandler.numYellowEnergy = 0;
            Do("wait 3", "click 0 -17", "wait 3");
            return this;
        }

        /// <summary>
        /// This is a prefix, not a name: "std" matches every element, and [0] takes the first in
        /// Player.Objects order.
        /// </summary>
        public static GameObject[] Named(string prefix) => Player.Objects().Where(go => go.name.StartsWith(prefix)).ToArray();

        // An element of the game's own prefabs dropped where the generator would put it, waited for until it lives.
        public ElementHandler Drop(string prefab, float x, float y)
        {
            var template = ((GameObject)Resources.Load("Prefabs/Elements/" + prefab)).transform;
            var element = (Transform)UnityEngine.Object.Instantiate(template, new Vector3(x, y, 0), template.rotation);
            // Parented to the generator so it counts among the generator's elements, which
            // ClearWith relies on.
            element.parent = GeneratorHandler.generatorTransform;
            element.rigidbody.useGravity = false;
            var handler = element.GetComponent<ElementHandler>();
            // At most 400 steps of 0.05 s, 20 s of game time. An element that never settles is
            // returned anyway, and the caller's asserts decide.
            for (int i = 0; i < 400 && !(handler.elementState == ElementHandler.LIVE && !LoopHandler.gameInPause && !LoopHandler.needHowToPlayPause && CannonHandler.currentCometsOnScreen == 0); i++)
            {
                Do("wait 0.05");
                if (LoopHandler.gameInPause) Do("click buttonResume2");
                if (element.rigidbody != null) element.rigidbody.useGravity = false;
            }
            return handler;
        }

        // The cannon's colour as the prefabs name it ("Blue"), read from its texture.
        public string CannonColor()
        {
            // The third '_'-separated part of the texture name, capitalised: "a_b_blue" gives
            // "Blue". A name with fewer than two '_' throws.
            string color = Named("cannon")[0].renderer.material.mainTexture.name.Split('_')[2];
            return char.ToUpper(color[0]) + color.Substring(1);
        }

        /// <summary>
        /// A substring match: "billing purchase" also matches "billing purchase ...: failed".
        /// </summary>
        public bool Printed(string deviceEvent) => Player.Events.Any(e => e.Contains(deviceEvent));

        public void Dispose() { File.Delete(PrefsFile); }
    }
}
