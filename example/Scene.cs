// The host's part of Unity: the two levels the game's scene holds, built the way the editor would have saved
// them, with the fields filled before Awake. Level 0 holds GameLoader; level 1 the game.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace RainbowTrail.Example
{
    public static class Scene
    {
        /// <summary>
        /// Hands Player a builder for each level index instead of built objects: level 0 builds a
        /// single GameLoader object, and level 1 runs BuildGame.
        /// </summary>
        public static void Register()
        {
            Player.RegisterLevel(0, () => new GameObject("GameLoader").AddComponent<GameLoader>());
            Player.RegisterLevel(1, BuildGame);
        }

        /// <summary>
        /// Sets the parent before position and localScale, so position is in world space while the
        /// scale is relative to the parent. Components are added last, in the order given, and a
        /// null parent leaves the object at the root.
        /// </summary>
        static GameObject Make(string name, Vector3 position, Vector3 scale, Transform parent = null, params Type[] components)
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.parent = parent;
            go.transform.position = position;
            go.transform.localScale = scale;
            foreach (var type in components) go.AddComponent(type);
            return go;
        }

        /// <summary>
        /// Short helper for vectors; z defaults to 0, so V(0, -24) lies on the z = 0 plane.
        /// </summary>
        static Vector3 V(float x, float y, float z = 0) => new Vector3(x, y, z);

        /// <summary>
        /// Returns the same component after switching it off, so an AddComponent call can be
        /// wrapped inline. A disabled behaviour gets no Update until the game's code enables it, as
        /// GeneratorHandler.Init does with enabled = true.
        /// </summary>
        static T Disabled<T>(T behaviour) where T : Behaviour
        {
            behaviour.enabled = false;
            return behaviour;
        }

        // Where the code leaves an object alone, it lies in the view that shows it (CameraHandler's *_POS).
        static Vector3 Place(string name)
        {
            switch (name)
            {
                case "eLogo": return V(0, 0.5f);
                case "eTitle": return V(0, -4.3f);
                case "eCup": return V(1.2f, -13.13f);
                case "buttonMusic": return V(5.4f, -5.2f);
                case "buttonSound": return V(6.6f, -5.2f);
                case "buttonHowTo": return V(5.4f, -6.4f);
                case "buttonClear": return V(6.6f, -6.4f);
            }
            // Credits stack downward in the order of the Credits array, 0.15 apart:
            // textCreditsCode (index 0) sits at y -3.6, textCreditsCoder1 at -3.75 and
            // textCreditsThx2 (index 10) at -5.1. A textCredits name missing from the array gets
            // index -1 and lands at -3.45.
            if (name.StartsWith("textCredits")) return V(6, -3.6f - 0.15f * Array.IndexOf(Credits, name));
            if (name == "textGameVersion") return V(6, -8.7f);
            // Every other name, panel objects and stage stars among them, starts at the origin and
            // is moved later where it needs to be.
            return V(0, 0);
        }

        /// <summary>
        /// The order here is the top-to-bottom order of the credits column.
        /// </summary>
        static readonly string[] Credits = { "textCreditsCode", "textCreditsCoder1", "textCreditsCoder2", "textCreditsGraphics", "textCreditsArtist1", "textCreditsMusic", "textCreditsMusician1", "textCreditsMusician2", "textCreditsSpecialThx", "textCreditsThx1", "textCreditsThx2" };

        /// <summary>
        /// The tests run in order and the first match wins. z stays 1 for every button, and any
        /// name not listed gets the wide default of 1 by 0.5.
        /// </summary>
        static Vector3 ButtonScale(string name)
        {
            if (name.StartsWith("buttonStage0")) return V(0.8f, 0.8f, 1);
            if (name == "buttonWorldSnap") return V(2, 2, 1);
            if (name.StartsWith("buttonArrow") || name == "buttonSocialGaming" || name == "buttonSocialComet" || name == "buttonPause" || name == "buttonResume2") return V(0.4f, 0.4f, 1);
            if (name == "buttonPurchase" || name == "buttonMusic" || name == "buttonSound" || name == "buttonHowTo" || name == "buttonClear") return V(0.8f, 0.8f, 1);
            if (name == "buttonMenu" || name == "buttonResume" || name == "buttonRetry" || name == "buttonNextStage") return V(0.5f, 0.5f, 1);
            return V(1, 0.5f, 1);
        }

        // The texts the scene shows before the code writes any.
        static string Label(string name)
        {
            switch (name)
            {
                case "textWorldName": return "Dark Hills";
                case "textWorldNumber": return "World-1";
                case "textStages": return "Stages";
                case "textLevel": return "Stage";
                case "textCombo2": return "hits";
                case "textLoading": return "Loading...";
                case "textPause": return "Pause";
                case "textGameOver": return "Game Over";
                case "textGameVersion": return "Rainbow Trail";
                // Credits lines show their own name without the textCredits prefix, so
                // textCreditsMusic shows Music and textCreditsThx1 shows Thx1; all other texts
                // start empty.
                default: return name.StartsWith("textCredits") ? name.Substring("textCredits".Length) : "";
            }
        }

        /// <summary>
        /// Buttons whose colliders start switched off.
        /// </summary>
        static readonly string[] InGameButtons = { "buttonMenu", "buttonResume", "buttonResume2", "buttonRetry", "buttonNextStage", "buttonPause" };

        /// <summary>
        /// Objects parented under buttonDialog and placed by PanelPlace in its local space, so they
        /// move with the dialog.
        /// </summary>
        static readonly string[] PanelNames = { "buttonMenu", "buttonResume", "buttonRetry", "buttonNextStage", "eFrameInGame", "eStar1InGame", "eStar2InGame", "eStar3InGame" };

        /// <summary>
        /// Offsets are local to buttonDialog. The four panel buttons all share one spot 0.9 below
        /// it, and the frame sits at z 0.1, behind the stars and buttons at z 0.
        /// </summary>
        static Vector3 PanelPlace(string name)
        {
            switch (name)
            {
                case "eFrameInGame": return V(0, 0.3f, 0.1f);
                case "eStar1InGame": return V(-0.6f, 1.1f);
                case "eStar2InGame": return V(0, 1.2f);
                case "eStar3InGame": return V(0.6f, 1.1f);
                default: return V(0, -0.9f);
            }
        }

        static void BuildGame()
        {
            // Every public instance field of LoopHandler is filled from this scene according to
            // its type: Renderers, TextMeshes and GUITexts each get an object built here.
            var fields = typeof(LoopHandler).GetFields(BindingFlags.Public | BindingFlags.Instance);
            // Collects the value for each LoopHandler field; all of them are written at once after
            // the LoopHandler exists.
            var values = new System.Collections.Generic.Dictionary<FieldInfo, object>();
            var camera = Make("Main Camera", CameraHandler.INITIAL_POS, Vector3.one, null, typeof(Camera));
            camera.tag = "MainCamera";
            // The dialog at y -24 is the parent of the panel objects.
            var dialog = Make("buttonDialog", V(0, -24), Vector3.one);
            values[typeof(LoopHandler).GetField("buttonDialogTransform")] = dialog.transform;

            foreach (var f in fields.Where(f => typeof(Renderer).IsAssignableFrom(f.FieldType)))
            {
                // The object is named after the field minus its last eight characters, so
                // bgMain02Renderer yields bgMain02. This relies on every Renderer field ending in
                // Renderer.
                string name = f.Name.Substring(0, f.Name.Length - "Renderer".Length);
                bool button = name.StartsWith("button");
                bool onPanel = PanelNames.Contains(name);
                // Panel objects hang under the dialog, bgBlack hangs under the camera so it
                // follows the view, and everything else sits at the root.
                Transform parent = onPanel ? dialog.transform : name == "bgBlack" ? camera.transform : null;
                var go = Make(name, Place(name), button ? ButtonScale(name) : V(1, 1, 1), parent, typeof(MeshRenderer));
                // Make placed panel objects at the world origin; this replaces that with their
                // offset inside the dialog.
                if (onPanel) go.transform.localPosition = PanelPlace(name);
                if (name == "bgBlack")
                {
                    // bgBlack sits one unit along z from the camera, 12 by 12, black with alpha 0,
                    // so it shows nothing until its colour's alpha is raised.
                    go.transform.localPosition = V(0, 0, 1);
                    go.transform.localScale = V(12, 12, 1);
                    go.renderer.material.color = new Color(0, 0, 0, 0);
                }
                if (button)
                {
                    // the in-game buttons wait, hidden and not touchable, until the code shows them
                    go.AddComponent<BoxCollider>().enabled = !InGameButtons.Contains(name);
                    // Arrow buttons get a slide direction, 1 for buttonArrowRX and 0 for any other
                    // arrow; every other button gets the standard handler.
                    if (name.StartsWith("buttonArrow")) go.AddComponent<ButtonArrowHandler>().slideDir = name == "buttonArrowRX" ? 1 : 0;
                    else go.AddComponent<ButtonStandardHandler>();
                }
                // The title's handler is added switched off.
                if (name == "eTitle") Disabled(go.AddComponent<TitleHandler>());
                // go.renderer is the MeshRenderer that Make added.
                values[f] = go.renderer;
            }
            // Stage stars are found by field name. Character 7 is the stage digit after eStage0
            // and character 12 is the star number, so each star needs a buttonStage0 field with
            // the same digit. ToList takes a snapshot of the matching entries first.
            foreach (var kv in values.Where(kv => kv.Key.Name.StartsWith("eStage0")).ToList())
            {
                // a stage's stars sit under its button
                var star = ((Renderer)kv.Value).transform;
                star.parent = ((Renderer)values[typeof(LoopHandler).GetField("buttonStage0" + kv.Key.Name[7] + "Renderer")]).transform;
                // Star 1 sits at local x -0.35, star 2 at 0 and star 3 at 0.35, just below the
                // button and slightly in front along z. Its 0.3 scale is relative to the button's
                // 0.8, giving 0.24 in world size.
                star.localPosition = V(-0.35f + 0.35f * (kv.Key.Name[12] - '1'), -0.45f, -0.01f);
                star.localScale = V(0.3f, 0.3f, 1);
            }
            foreach (var f in fields.Where(f => f.FieldType == typeof(TextMesh)))
            {
                // These are world-space texts, scaled to a tenth, placed by Place and showing the
                // Label text.
                var go = Make(f.Name, Place(f.Name), V(0.1f, 0.1f, 1), null, typeof(TextMesh), typeof(MeshRenderer));
                go.GetComponent<TextMesh>().text = Label(f.Name);
                values[f] = go.GetComponent<TextMesh>();
            }
            foreach (var f in fields.Where(f => f.FieldType == typeof(GUIText)))
            {
                // GUITexts are placed with ViewportPlace, whose values are screen fractions rather
                // than world units.
                var go = Make(f.Name, ViewportPlace(f.Name), V(1, 1, 1), null, typeof(GUIText));
                go.GetComponent<GUIText>().text = Label(f.Name);
                // The shoot counter's handler starts switched off.
                if (f.Name == "textShootCounter") Disabled(go.AddComponent<TextShootCounterHandler>());
                values[f] = go.GetComponent<GUIText>();
            }

            var uiExtra = Make("uiExtra", V(0, 0), Vector3.one);
            var cameraScript = camera.AddComponent<CameraHandler>();
            cameraScript.uiExtraTransform = uiExtra.transform;
            // Needs the Renderer loop above to have stored bgMain02Renderer.
            cameraScript.bgMain02 = ((Renderer)values[typeof(LoopHandler).GetField("bgMain02Renderer")]).transform;

            var audio = Make("AudioManager", V(0, 0), Vector3.one);
            // Music and sound effects get separate AudioSources on child objects, and each is
            // handed to AudioManager.
            var music = Make("music", V(0, 0), Vector3.one, audio.transform, typeof(AudioSource));
            var sounds = Make("sounds", V(0, 0), Vector3.one, audio.transform, typeof(AudioSource));
            var audioManager = audio.AddComponent<AudioManager>();
            audioManager.ASMusic = music.GetComponent<AudioSource>();
            audioManager.ASSounds = sounds.GetComponent<AudioSource>();

            // The score handler, switched off, goes to BuildStage for StageHandler.
            var score = Disabled(Make("ScoreHandler", V(0, 0), Vector3.one).AddComponent<ScoreHandler>());
            var stars = Make("ShootingStarGenerator", V(1, -8), Vector3.one).AddComponent<ShootingStarGenerator>();
            var howTo = BuildHowTo();
            var stage = BuildStage(score);
            // An object of this name with no components.
            Make("IABAndroidManager", V(0, 0), Vector3.one);

            var loop = Make("LoopHandler", V(0, 0), Vector3.one).AddComponent<LoopHandler>();
            // Every collected Renderer, TextMesh and GUIText, and the dialog transform, is written
            // into its field by reflection; then the four script references are set directly.
            foreach (var kv in values) kv.Key.SetValue(loop, kv.Value);
            loop.camScript = cameraScript;
            loop.stageScript = stage;
            loop.shootingStarGeneratorScript = stars;
            loop.howToScript = howTo;
        }

        /// <summary>
        /// Positions are fractions of the screen: x 0.08 and y 0.96 puts textLevel near the top
        /// left, and unnamed texts go to the centre (0.5, 0.5).
        /// </summary>
        static Vector3 ViewportPlace(string name)
        {
            switch (name)
            {
                case "textLevel": return V(0.08f, 0.96f);
                case "textLevelCounter": return V(0.22f, 0.96f);
                case "textCombo": return V(0.5f, 0.82f);
                case "textCombo2": return V(0.5f, 0.76f);
                case "textShootCounter": return V(0.85f, 0.05f);
                case "textStatEnergyAbsorb": return V(0.5f, 0.56f);
                case "textStatMaxCombo": return V(0.5f, 0.51f);
                case "textStatMaxHit": return V(0.5f, 0.46f);
                case "textCurrentUnlockedAchievement": return V(0.5f, 0.9f);
                default: return V(0.5f, 0.5f);
            }
        }

        // The 17 how-to panels, inactive until HowToManager shows one, each holding the renderers named for it.
        static HowToManager BuildHowTo()
        {
            // The manager and all 17 panels sit four units along z from the in-game view position.
            var go = Make("HowToManager", CameraHandler.INGAME_POS + V(0, 0, 4), Vector3.one);
            var manager = go.AddComponent<HowToManager>();
            // Slot i holds panel howTo(i+1), so slot 0 is howTo1.
            manager.howToTransformList = new Transform[17];
            for (int i = 0; i < 17; i++)
            {
                var panel = Make("howTo" + (i + 1), CameraHandler.INGAME_POS + V(0, 0, 4), Vector3.one, go.transform);
                panel.SetActive(false);
                manager.howToTransformList[i] = panel.transform;
            }
            foreach (var f in typeof(HowToManager).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => f.FieldType == typeof(Renderer)))
            {
                // The field's trailing digits give its panel number, counting from 1, so a name
                // ending in 12 lands in slot 11. A Renderer field without trailing digits would
                // make int.Parse fail.
                int n = int.Parse(new string(f.Name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()));
                // Background renderers sit at z 4.1, 0.1 behind the rest of their panel, and are
                // scaled 18 by 17; all others are 0.5.
                bool background = f.Name.StartsWith("bgRenderer");
                // Replace drops every occurrence of Renderer, so bgRenderer3 becomes bg3.
                var r = Make(f.Name.Replace("Renderer", ""), CameraHandler.INGAME_POS + V(0, 0, background ? 4.1f : 4), background ? V(18, 17, 1) : V(0.5f, 0.5f, 1), manager.howToTransformList[n - 1], typeof(MeshRenderer));
                f.SetValue(manager, r.renderer);
            }
            return manager;
        }

        // The stage: cannon at the bottom of the stage view, the game-over line above it, the generator with its
        // element and effect parents and the ice overlay, and the trigger borders around the view.
        static StageHandler BuildStage(ScoreHandler score)
        {
            float y = CameraHandler.INGAME_POS.y;
            // The cannon sits 2.5 below the centre of the stage view, with its renderer and script
            // off until the stage starts.
            var cannon = Make("cannon", V(0, y - 2.5f), Vector3.one, null, typeof(MeshRenderer), typeof(MeshFilter));
            cannon.renderer.enabled = false;
            var cannonScript = Disabled(cannon.AddComponent<CannonHandler>());
            cannonScript.cannonMeshFilter = cannon.GetComponent<MeshFilter>();
            // Needs a smoke prefab under Resources at Prefabs/FX/smoke; a missing one makes this
            // line throw.
            cannonScript.smokeParticleFXPrefab = ((GameObject)Resources.Load("Prefabs/FX/smoke")).transform;

            // The game-over line is a thin 4 by 0.1 trigger 2 below the view's centre, half a unit
            // above the cannon, with its renderer off.
            var line = Make("gameoverLine", V(0, y - 2f), V(4, 0.1f, 1), null, typeof(MeshRenderer), typeof(BoxCollider));
            line.renderer.enabled = false;
            line.GetComponent<BoxCollider>().isTrigger = true;
            var lineScript = Disabled(line.AddComponent<LineHandler>());

            var generator = Make("GeneratorHandler", V(0, 0), Vector3.one);
            // The ice overlay lies half a unit along negative z, 4 by 6, white with alpha 0 and
            // hidden. Its handler goes to the generator, which calls Clear on it at each thaw.
            var ice = Make("iceFX", V(0, y, -0.5f), V(4, 6, 1), null, typeof(MeshRenderer));
            ice.renderer.enabled = false;
            ice.renderer.material.color = new Color(1, 1, 1, 0);
            var generatorScript = Disabled(generator.AddComponent<GeneratorHandler>());
            // These three fields are what GeneratorHandler.Awake copies into its static fields.
            generatorScript.elementsParent = Make("elements", V(0, 0), Vector3.one, generator.transform).transform;
            generatorScript.effectsParent = Make("effects", V(0, 0), Vector3.one, generator.transform).transform;
            generatorScript.iceFX = Disabled(ice.AddComponent<IceFXHandler>());

            // Four trigger borders frame the view: a 6-wide top at y + 3.25, 8-tall sides at x
            // -2.3 and 2.3, and a thin bottom at y - 3.2. Each carries its two-letter code as both
            // its tag and its name suffix.
            foreach (var (tag, position, size) in new[] { ("BU", V(0, y + 3.25f), V(6, 1, 1)), ("BL", V(-2.3f, y), V(1, 8, 1)), ("BR", V(2.3f, y), V(1, 8, 1)), ("BD", V(0, y - 3.2f), V(6, 0.6f, 1)) })
            {
                var border = Make("border" + tag, position, size, null, typeof(BoxCollider));
                border.tag = tag;
                border.GetComponent<BoxCollider>().isTrigger = true;
            }

            var stage = Make("StageHandler", V(0, 0), Vector3.one).AddComponent<StageHandler>();
            stage.scoreScript = score;
            stage.cannonScript = cannonScript;
            stage.lineScript = lineScript;
            stage.generatorScript = generatorScript;
            // The line and the stage hold references to each other.
            lineScript.stageScript = stage;
            return stage;
        }
    }
}
