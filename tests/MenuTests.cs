// The start and the menus on desktop (J1-J4, J9, J15, J16), through the device console.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RainbowTrail.Tests
{
    /// <summary>
    /// Each test starts a new Game and moves through the menus with clicks and waits. It reads the
    /// Look listing, LoopHandler state statics and the main camera's position.
    /// </summary>
    public class MenuTests
    {
        /// <summary>
        /// The camera's height shows which menu is on screen: -6 for the main menu and -12 for the
        /// worlds screen.
        /// </summary>
        static float CameraY => Camera.main.transform.position.y;

        [Fact]
        public void StartFadesTheLogoInWhileTheCameraGlidesThenShowsTheMainMenu()
        {
            using var game = new Game();
            game.Do("wait 1");
            // One second in, the camera is part way through its glide, between 0.5 and 5.5.
            Assert.InRange(CameraY, 0.5f, 5.5f);
            game.Do("wait 3.5");
            // At 4.5 s the game is still in SPLASH and the logo is fully opaque.
            Assert.Equal(LoopHandler.SPLASH_STATE, LoopHandler.loopMainState);
            Assert.Contains("renderer eLogo texture - alpha 1.00", game.Look());
            game.Do("wait 7");
            string screen = game.Look();
            Assert.Contains("state MAIN UPDATE", screen);
            Assert.Equal(-6f, CameraY);
            // Look prints "renderer <name> ...". The trailing space stops a longer name that
            // starts the same way from matching.
            foreach (var button in new[] { "buttonStart", "buttonMoreGames", "buttonOptions", "buttonQuit", "buttonPurchase" })
                Assert.Contains("renderer " + button + " ", screen);
            Assert.Contains("music Audio/crazy_kangaroo_full_loop playing", screen);
            Assert.True(game.Printed("music play Audio/crazy_kangaroo_full_loop"));
            Assert.Contains(Player.Objects(), go => go.name == "ShootingStar(Clone)");
            var title = Player.Objects().First(go => go.name == "eTitle").transform;
            var scale = title.localScale;
            game.Do("wait 0.5");
            // On the main menu the title's scale changes within half a second.
            Assert.NotEqual(scale, title.localScale);
            game.Do("click buttonStart", "wait 2");
            scale = title.localScale;
            game.Do("wait 0.5");
            // After Start moves to the worlds screen, the title's scale stays fixed.
            Assert.Equal(scale, title.localScale);
        }

        [Fact]
        public void MainMenuButtonsLeadToTheirScreensAndBackAndQuitEnds()
        {
            using var game = new Game().ToMainMenu();
            game.Do("click buttonStart", "wait 2");
            Assert.Equal(LoopHandler.WORLDS_STATE, LoopHandler.loopMainState);
            Assert.Equal(-12f, CameraY);
            // Each screen has its own back button: buttonBack1 from worlds, buttonBack3 from
            // options.
            game.Do("click buttonBack1", "wait 2");
            Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
            game.Do("click buttonOptions", "wait 2");
            Assert.Equal(LoopHandler.OPTIONS_STATE, LoopHandler.loopMainState);
            // Options moves the camera sideways to x = 6 instead of down, and x returns to 0 when
            // going back.
            Assert.Equal(6f, Camera.main.transform.position.x);
            game.Do("click buttonBack3", "wait 2");
            Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
            Assert.Equal(0f, Camera.main.transform.position.x);
            game.Do("click buttonQuit");
            Assert.True(Player.HasQuit);
            // Quit sets Player.HasQuit, and "quit" is the last device event.
            Assert.Equal("quit", Player.Events.Last());
        }

        [Fact]
        public void ArrowsBrowseTheSixWorldsAndOnlyAnUnlockedOneOpens()
        {
            using var game = new Game().ToMainMenu();
            game.Do("click buttonStart", "wait 2");
            string[] names = { "Dark Hills", "Spectral Ocean", "Black Jungle", "Cold Desert", "Winter Peaks", "Beyond Earth" };
            // World 1 is unlocked on a fresh start, so no padlock shows.
            Assert.DoesNotContain("renderer eWorldPadlock", game.Look());
            for (int world = 2; world <= 6; world++)
            {
                game.Do("click buttonArrowRX", "wait 0.3");
                string screen = game.Look();
                Assert.Contains($"text textWorldNumber \"World-{world}\"", screen);
                Assert.Contains($"text textWorldName \"{names[world - 1]}\"", screen);
                Assert.Contains("text textWorldStarsCollected \"0-24\"", screen);
                Assert.Contains("renderer eWorldPadlock", screen);
            }
            // One more right arrow on world 6 stays on world 6: the worlds do not wrap.
            game.Do("click buttonArrowRX", "wait 0.3");
            Assert.Contains("\"World-6\"", game.Look());
            // World 6 is locked, so snapping to it keeps the worlds screen.
            game.Do("click buttonWorldSnap", "wait 2");
            Assert.Equal(LoopHandler.WORLDS_STATE, LoopHandler.loopMainState);
            // Six left clicks from world 6 stop at world 1, although five would already reach it.
            for (int i = 0; i < 6; i++) game.Do("click buttonArrowLX", "wait 0.3");
            Assert.Contains("\"World-1\"", game.Look());
            game.Do("click buttonWorldSnap", "wait 2");
            Assert.Equal(LoopHandler.STAGES_STATE, LoopHandler.loopMainState);
            Assert.Equal(1, StageHandler.currentWorld);
        }

        [Fact]
        public void StageButtonsShowTheWorldsStagesAndOnlyAnUnlockedOneEntersTheStage()
        {
            string prefs = Path.GetTempFileName();
            // The prefs unlock stages 1, 2 and 9, with 2 stars on stage 1 and 3 on stage 9. Stage
            // 3 and stage 10 have no keys.
            File.WriteAllLines(prefs, new[] { "stage1-unlock=2", "stage1-stars=2", "stage2-unlock=1", "stage9-unlock=1", "stage9-stars=3" });
            using var game = Game.WithPrefs(prefs).ToMainMenu();
            game.Do("click buttonStart", "wait 2", "click buttonArrowRX", "wait 0.3");
            // World 2 holds stage 9, so its collected count is stage 9's 3 stars.
            Assert.Contains("text textWorldStarsCollected \"3-24\"", game.Look());
            game.Do("click buttonWorldSnap", "wait 2");
            string screen = game.Look();
            // On world 2, button i is labelled 8 + i, so the buttons read 9 to 16.
            for (int i = 1; i <= 8; i++) Assert.Contains($"text textStageNumber0{i} \"{8 + i}\"", screen);
            Assert.Contains("renderer buttonStage01 texture Textures/UI_Menu/level_button_unlocked_128", screen);
            Assert.Contains("renderer buttonStage02 texture Textures/UI_Menu/level_button_locked_128", screen);
            Assert.Contains("renderer eStage01Star3 texture Textures/UI_Menu/star_fill_256", screen);
            game.Do("click buttonBack2", "wait 2", "click buttonArrowLX", "wait 0.3", "click buttonWorldSnap", "wait 2");
            screen = game.Look();
            Assert.Contains("renderer eStage01Star2 texture Textures/UI_Menu/star_fill_256", screen);
            Assert.Contains("renderer eStage01Star3 texture Textures/UI_Menu/star_empty_256", screen);
            // Stage 3 has no unlock key and shows no star sprites at all.
            Assert.DoesNotContain("renderer eStage03Star1", screen);
            game.Do("click buttonStage03", "wait 1");
            // Clicking the locked stage 3 leaves currentStage at NONE.
            Assert.Equal(StageHandler.NONE, StageHandler.currentStage);
            game.Do("click buttonStage02", "wait 1");
            Assert.Equal(LoopHandler.STAGES_STATE, LoopHandler.loopMainState);
            // One second after clicking stage 2, the black overlay's alpha still starts with "0.".
            // The fade is under way and the state is still STAGES.
            Assert.Contains("renderer bgBlack texture - alpha 0.", game.Look());
            game.Do("wait 2");
            // Two seconds later the stage is entered.
            Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
            Assert.Equal(2, StageHandler.currentStage);
            File.Delete(prefs);
        }

        [Fact]
        public void OptionsSwitchMusicSoundAndTutorialsAndClearErasesTheData()
        {
            using var game = new Game().ToMainMenu();
            game.Do("click buttonOptions", "wait 2", "click buttonMusic", "wait 1.5");
            Assert.Equal(0, LoopHandler.enableMusic);
            Assert.Contains("music Audio/crazy_kangaroo_full_loop stopped", game.Look());
            game.Do("click buttonMusic", "wait 1.5");
            Assert.Contains("music Audio/crazy_kangaroo_full_loop playing", game.Look());
            // The click on buttonSound happens before the event list is cleared. Only events from
            // the buttonHowTo click are checked, and with sound off there must be none.
            game.Do("click buttonSound");
            Player.Events.Clear();
            game.Do("click buttonHowTo");
            Assert.Equal(0, LoopHandler.enableSound);
            Assert.DoesNotContain(Player.Events, e => e.StartsWith("sound"));
            Assert.Equal(0, LoopHandler.enableHowToPlay);
            // Turning tutorials off sets every how-to flag to 2; turning them back on sets every
            // flag to 0.
            Assert.All(LoopHandler.howToTextsNeededList, flag => Assert.Equal(2, flag));
            game.Do("click buttonHowTo");
            Assert.All(LoopHandler.howToTextsNeededList, flag => Assert.Equal(0, flag));
            // Sound is switched back on before Clear, so the clear sound appears in the device
            // events.
            game.Do("click buttonSound");
            PlayerPrefs.SetInt("stage2-unlock", 1);
            PlayerPrefs.SetInt("musicOn", 0);
            game.Do("click buttonClear", "wait 0.2");
            // Clear resets the unlocks to stage 1 only and turns music back on, even though the
            // prefs were just set otherwise.
            Assert.Equal(new[] { 1, 0 }, LoopHandler.stagesUnlockedList.Take(2));
            Assert.Equal(1, LoopHandler.enableMusic);
            Assert.True(game.Printed("sound Audio/Effects/ui_clear_data"));
            // Saving writes the prefs to the file as key=value lines, so they can be read as text.
            PlayerPrefs.Save();
            Assert.Contains("first_launch=1", File.ReadAllLines(game.PrefsFile));
            Assert.DoesNotContain("stage2-unlock=1", File.ReadAllLines(game.PrefsFile));
        }

        [Fact]
        public void OptionsAndProgressAreFoundAgainOnTheNextStart()
        {
            string prefs;
            using (var first = new Game().ToMainMenu())
            {
                // Music and sound are both switched off, and progress is written into the prefs
                // directly.
                first.Do("click buttonOptions", "wait 2", "click buttonMusic", "click buttonSound");
                PlayerPrefs.SetInt("stage2-unlock", 1);
                PlayerPrefs.SetInt("stage1-stars", 3);
                first.Do("quit");
                prefs = Path.GetTempFileName();
                // The prefs are copied inside the using block, because Dispose deletes PrefsFile.
                File.Copy(first.PrefsFile, prefs, true);
            }
            using var second = Game.WithPrefs(prefs).ToMainMenu();
            Assert.Equal(0, LoopHandler.enableMusic);
            Assert.Equal(0, LoopHandler.enableSound);
            // Stage 2 sits at zero-based index 1, and world 1's star total comes from
            // stage1-stars.
            Assert.Equal(1, LoopHandler.stagesUnlockedList[1]);
            Assert.Equal(3, LoopHandler.worldsStarsCollectedList[0]);
            // With music saved as off, the second start plays no music.
            Assert.DoesNotContain(Player.Events, e => e.StartsWith("music play"));
            File.Delete(prefs);
        }

        /// <summary>
        /// Each screen shape gets its own placement. The two wider shapes, 640×960 and 768×1024,
        /// put Start at x = 1.35, and the three narrower ones put it at 1.10. The in-game camera z
        /// differs for every shape, such as -5 for 640×960 and -5.6 for 540×960.
        /// </summary>
        [Theory]
        [InlineData(640, 960, 1.35f, -5f)]
        [InlineData(768, 1024, 1.35f, -4.85f)]
        [InlineData(600, 1000, 1.10f, -5.5f)]
        [InlineData(640, 1024, 1.10f, -5.05f)]
        [InlineData(540, 960, 1.10f, -5.6f)]
        public void EachScreenShapeReachesTheMainMenuWithItsPlacement(int width, int height, float startX, float inGameZ)
        {
            using var game = new Game("--screen", $"{width}x{height}").ToMainMenu();
            Assert.Equal(startX, Player.Objects().First(go => go.name == "buttonStart").transform.position.x, 3);
            Assert.Equal(inGameZ, CameraHandler.INGAME_POS.z, 3);
            game.Do("click buttonStart", "wait 2");
            // Every shape still reaches the worlds screen from the main menu.
            Assert.Equal(LoopHandler.WORLDS_STATE, LoopHandler.loopMainState);
        }
    }
}
