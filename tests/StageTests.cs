// Playing a stage on desktop (J5-J8): the cannon, the comets, game over, stage clear and pause.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RainbowTrail.Tests
{
    public class StageTests
    {
        /// <summary>
        /// Reads the GUIText of the first object with this name; First throws when no object has
        /// it.
        /// </summary>
        static string Text(string name) => Player.Objects().First(go => go.name == name).GetComponent<GUIText>().text;

        [Fact]
        public void TheCannonTurnsInThenFiresAtThePointerAndAComboScores()
        {
            using var game = new Game().ToMainMenu();
            game.Do("click buttonStart", "wait 2", "click buttonWorldSnap", "wait 2", "click buttonStage01", "wait 2.5");
            // Two and a half seconds into stage 1 the cannon is still turning in; 1.5 seconds
            // later it is live and the first how-to has paused the game.
            Assert.Equal(CannonHandler.BORN, CannonHandler.cannonState);
            game.Do("wait 1.5");
            Assert.Equal(CannonHandler.LIVE, CannonHandler.cannonState);
            Assert.True(LoopHandler.gameInPause);
            var howTo1 = Game.Named("HowToManager")[0].GetComponent<HowToManager>().howToTransformList[0].gameObject;
            Assert.True(howTo1.activeSelf);
            game.Do("click buttonResume2", "wait 3");
            Assert.False(howTo1.activeSelf);
            var energy = Game.Named("std")[0];
            if (LoopHandler.gameInPause) game.Do("click buttonResume2", "wait 2");
            var cannon = Game.Named("cannon")[0];
            string color = game.CannonColor();
            // Aims at an existing energy of the cannon's colour, or drops one at (0.6, -17.5) when
            // none is there.
            var target = Game.Named("std" + color).FirstOrDefault() ?? game.Drop("std" + color + "Energy", 0.6f, -17.5f).gameObject;
            Vector3 at = target.transform.position;
            game.Do($"click {at.x} {at.y}");
            // The first click only turns the cannon, so the shot counter still reads x 0 while the
            // angle has moved.
            Assert.Equal("x 0", Text("textShootCounter"));
            Assert.NotEqual(0f, cannon.transform.eulerAngles.z);
            // The second click at the same point fires exactly one comet of the cannon's colour.
            game.Do($"click {at.x} {at.y}");
            Assert.Single(Game.Named(color.ToLower() + "Comet"));
            game.Do("wait 1.5");
            // As the first hit of a combo the energy scores its value times 1, and one energy is
            // counted.
            Assert.Equal(ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
            Assert.Equal(1, ScoreHandler.numEnergy);
            Assert.True(game.Printed("sound Audio/Effects/energy_absorb"));
            var counter = Game.Named("textShootCounter")[0].transform;
            // Steps of about one 60th of a second, at most 400, stop once the counter reads x 1;
            // at that moment it is scaled up, and half a second later it is back at its start
            // scale.
            for (int i = 0; i < 400 && Text("textShootCounter") != "x 1"; i++) game.Do("wait 0.0167");
            Assert.True(counter.localScale.x > ScoreHandler.START_X_SCALE);
            game.Do("wait 0.5");
            Assert.Equal(new Vector3(ScoreHandler.START_X_SCALE, ScoreHandler.START_Y_SCALE, 1), counter.localScale);
        }

        [Fact]
        public void AnEnergyNearTheLineTurnsItRedAndTouchingItEndsTheStageRetryAndMenuFollow()
        {
            using var game = new Game().ToStage();
            // At most 140 half-second steps with no shots; whenever the warning zone is on, the
            // line's substate must be WARNING.
            for (int i = 0; i < 140 && LoopHandler.loopMainState == LoopHandler.INGAME_STATE; i++)
            {
                game.Do("wait 0.5");
                if (LoopHandler.gameInPause && LoopHandler.loopMainState == LoopHandler.INGAME_STATE) game.Do("click buttonResume2");
                if (LineHandler.warningZone) Assert.Equal(LineHandler.WARNING, LineHandler.lineSubState);
            }
            Assert.Equal(LoopHandler.GAMEOVER_STATE, LoopHandler.loopMainState);
            var lineColor = LineHandler.gameoverLineRenderer.material.color;
            // Full red with green and blue below 0.9 means the game-over line is tinted red.
            Assert.True(lineColor.r == 1 && lineColor.g < 0.9f && lineColor.b < 0.9f);
            game.Do("wait 2");
            string screen = game.Look();
            Assert.Contains("text textGameOver \"Game Over\"", screen);
            // Nothing was absorbed, so every stat reads zero and the stage music is stopped.
            Assert.Contains("text textStatEnergyAbsorb \"energies= 0\"", screen);
            Assert.Contains("text textStatMaxCombo \"max combos= 0\"", screen);
            Assert.Contains("text textStatMaxHit \"max hits= x0\"", screen);
            Assert.Contains("music Audio/crazy_kangaroo_full_loop stopped", screen);
            // Retry restarts stage 1 in play with the score back at 0.
            game.Do("click buttonRetry", "wait 5");
            Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
            Assert.Equal(1, StageHandler.currentStage);
            Assert.Equal(StageHandler.UPDATING, StageHandler.stageState);
            Assert.Equal(0, ScoreHandler.totalScore);
            // Leaving through pause and menu returns to the main state with music playing and no
            // energies left.
            game.Do("click buttonPause", "wait 2", "click buttonMenu", "wait 5");
            Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
            Assert.Contains("music Audio/crazy_kangaroo_full_loop playing", game.Look());
            Assert.Empty(Game.Named("std"));
        }

        [Fact]
        public void ReachingTheTargetClearsTheStageSavesProgressAndNextGoesOn()
        {
            using var game = new Game().ToStage();
            // Putting the score at the first star step and stepping once spawns a star and triples
            // deltaStar; the generator is then stopped so no new energies fall.
            ScoreHandler.totalScore = ScoreHandler.deltaStar;
            game.Do("wait 0.1");
            Game.Named("GeneratorHandler")[0].GetComponent<GeneratorHandler>().enabled = false;
            var star = Game.Named("star(Clone)")[0];
            Assert.Equal(ScoreHandler.deltaStarBase * 3, ScoreHandler.deltaStar);
            game.Drop("stdYellowEnergy", -1.5f, -16f);
            // Clicks the star at its current position up to 20 times, a second apart, until it is
            // caught.
            for (int i = 0; i < 20 && ScoreHandler.numStars == 0; i++)
            {
                var at = star.transform.position;
                game.Do($"click {at.x} {at.y}", "wait 1");
            }
            Assert.Equal(1, ScoreHandler.numStars);
            var energy = game.Drop("stdBlueEnergy", 0.4f, -17f);
            // One point short of the target, so absorbing the energy dropped at (0.4, -17) reaches
            // it.
            ScoreHandler.totalScore = ScoreHandler.scoreToReach - 1;
            game.Do("click 0.4 -17", "wait 3");
            Assert.Equal(LoopHandler.STAGECLEAR_STATE, LoopHandler.loopMainState);
            Assert.Equal("Complete!", Text("textStageClear"));
            Assert.Contains("renderer buttonNextStage", game.Look());
            // The prefs file holds key=value lines: stage 1 moves to 2, stage 2 is unlocked at 1
            // and stage 1 keeps one star.
            var prefs = File.ReadAllLines(game.PrefsFile);
            Assert.Contains("stage1-unlock=2", prefs);
            Assert.Contains("stage2-unlock=1", prefs);
            Assert.Contains("stage1-stars=1", prefs);
            // Next stage enters stage 2, and the level counter shows 2.
            game.Do("click buttonNextStage", "wait 5");
            Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
            Assert.Equal(2, StageHandler.currentStage);
            Assert.Contains("text textLevelCounter \"2\"", game.Look());
            // Back on the world screen, stage 1's first star is filled and stage 2 uses the
            // unlocked button texture.
            game.Do("click buttonPause", "wait 2", "click buttonMenu", "wait 5", "click buttonStart", "wait 2", "click buttonWorldSnap", "wait 2");
            string screen = game.Look();
            Assert.Contains("renderer eStage01Star1 texture Textures/UI_Menu/star_fill_256", screen);
            Assert.Contains("renderer buttonStage02 texture Textures/UI_Menu/level_button_unlocked_128", screen);
        }

        [Fact]
        public void PauseStopsTheStageUntilResumeFromTheButtonEscapeOrSuspend()
        {
            using var game = new Game().ToStage();
            game.Do("wait 3");
            if (LoopHandler.gameInPause) game.Do("click buttonResume2", "wait 1");
            var energy = Game.Named("std")[0].transform;
            // The pause button, Escape and a suspend must each pause, stop the music and hold the
            // energy still for two seconds.
            foreach (var pause in new[] { "click buttonPause", "key Escape", "suspend" })
            {
                game.Do(pause, "wait 2");
                Assert.Equal(LoopHandler.PAUSE_STATE, LoopHandler.loopMainState);
                string screen = game.Look();
                Assert.Contains("text textPause \"Pause\"", screen);
                Assert.Contains("music Audio/crazy_kangaroo_full_loop stopped", screen);
                var y = energy.position.y;
                game.Do("wait 2");
                Assert.Equal(y, energy.position.y);
                // A resume is sent every round, which undoes the suspend; an Escape pause is left
                // with Escape and the others with the resume button.
                game.Do("resume", pause == "key Escape" ? "key Escape" : "click buttonResume", "wait 2");
                Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
                Assert.Contains("music Audio/crazy_kangaroo_full_loop playing", game.Look());
                // After the resume the energy falls again, so its y has dropped.
                Assert.True(energy.position.y < y);
            }
            // Retry from the pause panel restarts stage 1.
            game.Do("click buttonPause", "wait 2", "click buttonRetry", "wait 5");
            Assert.Equal(LoopHandler.INGAME_STATE, LoopHandler.loopMainState);
            Assert.Equal(1, StageHandler.currentStage);
        }
    
        // Reaches the stage's target with one absorbed energy of the cannon's colour, the given stars caught.
        static void ClearWith(Game game, int stars)
        {
            // Up to five rounds while the stage is in play: wait, resume any pause, drop an energy
            // of the cannon's colour, then set stars and score one short and absorb it.
            for (int i = 0; i < 5 && LoopHandler.loopMainState == LoopHandler.INGAME_STATE; i++)
            {
                game.Do("wait 2");
                if (LoopHandler.gameInPause) game.Do("click buttonResume2", "wait 2");
                string color = game.CannonColor();
                var energy = game.Drop("std" + color + "Energy", 0.8f, -17f);
                // The colour is read again after the drop, and the round is skipped when it has
                // changed.
                if (color != game.CannonColor()) continue;
                // Every other child of the generator is destroyed, leaving the dropped energy
                // alone.
                foreach (Transform other in GeneratorHandler.generatorTransform) if (other != energy.transform) Object.Destroy(other.gameObject);
                ScoreHandler.numStars = stars;
                ScoreHandler.starsGenerated = 3;
                ScoreHandler.totalScore = ScoreHandler.scoreToReach - 1;
                game.Do("click 0.8 -17", "wait 3");
            }
            Assert.Equal(LoopHandler.STAGECLEAR_STATE, LoopHandler.loopMainState);
        }

        [Fact]
        public void ThreeStarsArePerfectTheEighthStageOpensTheNextWorldAndBetterStarsAreKept()
        {
            // A temporary prefs file starts stage 8 unlocked with two stars, and the game enters
            // stage 8 directly.
            string prefs = Path.GetTempFileName();
            File.WriteAllLines(prefs, new[] { "stage8-unlock=1", "stage8-stars=2" });
            using var game = Game.WithPrefs(prefs).ToStage(8);
            Assert.Equal(8, StageHandler.currentStage);
            // Three stars give Perfect, unlock world 2 at index 1 and stage 9, and save three
            // stars for stage 8.
            ClearWith(game, 3);
            Assert.Equal("Perfect!", Text("textStageClear"));
            Assert.Equal(1, LoopHandler.worldsUnlockedList[1]);
            Assert.Contains("stage8-stars=3", File.ReadAllLines(game.PrefsFile));
            Assert.Contains("stage9-unlock=1", File.ReadAllLines(game.PrefsFile));
            game.Do("click buttonRetry", "wait 5");
            // A retry cleared with one star shows Complete, but stage 8 keeps three stars both in
            // memory at index 7 and in the file.
            ClearWith(game, 1);
            Assert.Equal("Complete!", Text("textStageClear"));
            Assert.Equal(3, LoopHandler.stagesStarsCollectedList[7]);
            Assert.Contains("stage8-stars=3", File.ReadAllLines(game.PrefsFile));
            // Next stage after stage 8 moves to stage 9 in world 2.
            game.Do("click buttonNextStage", "wait 5");
            Assert.Equal(2, StageHandler.currentWorld);
            Assert.Equal(9, StageHandler.currentStage);
            File.Delete(prefs);
        }
    }
}
