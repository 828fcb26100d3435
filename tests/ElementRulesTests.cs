// What a comet does to each kind of element, the borders, the how-to panels and what the generator makes.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace RainbowTrail.Tests
{
    /// <summary>
    /// Each test gets a fresh Game, with statics restored and a new prefs file. It drops elements
    /// by hand, fires comets at them and reads element states, ScoreHandler statics and device
    /// events. Test parallelization is off, so these shared statics never overlap between tests.
    /// </summary>
    public class ElementRulesTests
    {
        /// <summary>
        /// This is stage 1 with the generator held back, so the elements a test drops are the only
        /// ones in play. Counts such as Game.Named("std") then mean only what the test itself
        /// produced.
        /// </summary>
        static Game Quiet() => new Game().ToStage().Quiet();

        // Fires at an element once no comet is left on screen.
        static void Fire(Game game, ElementHandler at, float wait = 1.5f)
        {
            // The wait is bounded at 100 steps of 0.1 s, which is 10 s of game time. After that
            // the click goes ahead even if a comet is still flying.
            for (int i = 0; i < 100 && CannonHandler.currentCometsOnScreen > 0; i++) game.Do("wait 0.1");
            // The click aims at the element's world position. The wait is how long the hit gets to
            // play out before the caller asserts, 1.5 s unless given.
            game.Do($"click {at.transform.position.x} {at.transform.position.y}", $"wait {wait}");
        }

        /// <summary>
        /// The cannon is blue after Quiet. Its comet leaves the red energy LIVE with no score, then
        /// takes the rainbow and the blue one, so the total is exactly one RAINBOW_ENERGY_SCORE
        /// plus one STD_ENERGY_SCORE.
        /// </summary>
        [Fact]
        public void ACometTakesItsOwnColourAndAnyRainbowButPassesOtherColours()
        {
            using var game = Quiet();
            var red = game.Drop("stdRedEnergy", 0.5f, -17.5f);
            Fire(game, red);
            Assert.Equal(ElementHandler.LIVE, red.elementState);
            Assert.Equal(0, ScoreHandler.totalScore);
            var rainbow = game.Drop("rainbowEnergy", -0.6f, -17.5f);
            var blue = game.Drop("stdBlueEnergy", 0.9f, -16.5f);
            Fire(game, rainbow);
            Fire(game, blue);
            Assert.Equal(ElementHandler.ZOMBIE, rainbow.elementState);
            Assert.Equal(ElementHandler.ZOMBIE, blue.elementState);
            Assert.Equal(ElementHandler.RAINBOW_ENERGY_SCORE + ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
        }

        [Fact]
        public void AKingOfTheCometsColourTakesEveryStandardEnergyOfThatColourForOneFrame()
        {
            // Two blue energies sit away from the king and a red one sits beside them. Only the
            // blues may go when the king is hit.
            using var game = Quiet();
            var blues = new[] { game.Drop("stdBlueEnergy", 1.3f, -16f), game.Drop("stdBlueEnergy", -1.3f, -16.5f) };
            var red = game.Drop("stdRedEnergy", -1.3f, -17.2f);
            var king = game.Drop("kingBlueEnergy", 0.6f, -17.5f);
            Fire(game, king);
            Assert.All(blues, b => Assert.Equal(ElementHandler.ZOMBIE, b.elementState));
            Assert.Equal(ElementHandler.LIVE, red.elementState);
            // By the time Fire returns the sweep flag is already false again, so the sweep acts
            // once rather than staying on.
            Assert.False(GeneratorHandler.destroyAllBlue);
            // The total is one king plus the two blues swept up: KING_ENERGY_SCORE + 2 ×
            // STD_ENERGY_SCORE.
            Assert.Equal(ElementHandler.KING_ENERGY_SCORE + 2 * ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
            Assert.True(game.Printed("sound Audio/Effects/king_absorb"));
            // The blue dropped after the sweep is at the same spot as an earlier one and stays
            // LIVE 0.5 s later. This shows the sweep did not linger.
            var late = game.Drop("stdBlueEnergy", 1.3f, -16f);
            game.Do("wait 0.5");
            Assert.Equal(ElementHandler.LIVE, late.elementState);
        }

        [Fact]
        public void AGhostIsTakenOnlyWhileItShows()
        {
            using var game = Quiet();
            var ghost = game.Drop("ghostEnergy", 0.6f, -18.6f);
            // There are two passes over the same ghost. In the first it is kept hidden and must
            // survive the shot; in the second it shows and must be taken.
            foreach (bool hidden in new[] { true, false })
            {
                // Clicking the ghost's coordinates directly skips Fire's comet wait. The 3 s pause
                // at the end of each pass lets the previous comet clear instead.
                game.Do("click 0.6 -18.6");
                for (int i = 0; i < 20; i++)
                {
                    // disappear is set before every 0.05 s step, 20 steps or 1 s in all, so the
                    // chosen visibility holds for the whole flight of the comet.
                    ghost.disappear = hidden;
                    game.Do("wait 0.05");
                }
                Assert.Equal(hidden ? ElementHandler.LIVE : ElementHandler.ZOMBIE, ghost.elementState);
                game.Do("wait 3");
            }
            Assert.Equal(ElementHandler.ZOMBIE, ghost.elementState);
            // Only the visible pass scores, so the total is a single GHOST_ENERGY_SCORE.
            Assert.Equal(ElementHandler.GHOST_ENERGY_SCORE, ScoreHandler.totalScore);
            Assert.True(game.Printed("sound Audio/Effects/ghost_moan"));
        }

        [Fact]
        public void WallsAndGeneratorsTakeHitsAndAGeneratorThrowsSixEnergies()
        {
            using var game = Quiet();
            var wall = game.Drop("wall", 1f, -17.5f);
            game.Do("wait 0.5");
            // Half a second after the drop, the wall's x scale has settled at 1.5.
            Assert.Equal(1.5f, wall.transform.localScale.x);
            Fire(game, wall);
            // The first hit leaves one point of resistance and no comet on screen, so the wall
            // stopped the comet rather than letting it through.
            Assert.Equal(1, wall.resistance);
            Assert.Equal(0, CannonHandler.currentCometsOnScreen);
            Fire(game, wall);
            Assert.Equal(ElementHandler.ZOMBIE, wall.elementState);
            var generator = game.Drop("generator", 1f, -17.5f);
            // The generator's throw is read 0.8 s after the click.
            Fire(game, generator, 0.8f);
            Assert.Equal(1, generator.resistance);
            // Quiet removed every "std" object and zeroed the colour counters, so both counts here
            // come from this one generator hit: six by name, and six across the five colour
            // counters.
            Assert.Equal(6, Game.Named("std").Length);
            Assert.Equal(6, GeneratorHandler.numBlueEnergy + GeneratorHandler.numRedEnergy + GeneratorHandler.numGreenEnergy + GeneratorHandler.numPurpleEnergy + GeneratorHandler.numYellowEnergy);
            // The total equals three ET2_SCORE: two for the wall's hits and one for the
            // generator's.
            Assert.Equal(2 * ElementHandler.ET2_SCORE + ElementHandler.ET2_SCORE, ScoreHandler.totalScore);
        }

        [Fact]
        public void LaserAndBombTakeWhatTheyReachAndIceStopsTheFallForAWhile()
        {
            using var game = Quiet();
            // The red energy at x = 1.5 shares the laser's row; the star at x = -1.5 is on the
            // same row on the other side. Only the red is expected to go.
            var row = game.Drop("stdRedEnergy", 1.5f, -17.5f);
            var star = game.Drop("star", -1.5f, -17.5f);
            var laser = game.Drop("laser", -0.6f, -17.5f);
            Fire(game, laser, 1);
            Assert.Equal(ElementHandler.ZOMBIE, row.elementState);
            Assert.Equal(ElementHandler.LIVE, star.elementState);
            // The laser scores ET2_SCORE and the red energy it reached scores STD_ENERGY_SCORE.
            // The star adds nothing.
            Assert.Equal(ElementHandler.ET2_SCORE + ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
            Assert.True(game.Printed("sound Audio/Effects/laser_beam"));
            game.Do("wait 2");
            // Two seconds later no laserFX object remains.
            Assert.Empty(Game.Named("laserFX"));
            var near = game.Drop("stdGreenEnergy", 0.6f, -16.6f);
            star = game.Drop("star", -0.4f, -17.2f);
            var bomb = game.Drop("bomb", 0.5f, -17.2f);
            // The score is kept before the bomb so that the check below measures only what the
            // bomb added.
            float score = ScoreHandler.totalScore;
            Fire(game, bomb, 0.5f);
            // The check runs before each of 15 steps of 0.1 s, which covers 1.5 s of the bomb
            // effect. Every bombFX present must keep a non-negative x scale, and Assert.All passes
            // if none exist.
            for (int i = 0; i < 15; i++, game.Do("wait 0.1"))
                Assert.All(Game.Named("bombFX"), fx => Assert.True(fx.transform.localScale.x >= 0));
            Assert.Equal(ElementHandler.ZOMBIE, near.elementState);
            Assert.Equal(ElementHandler.LIVE, star.elementState);
            // The bomb adds its own ET2_SCORE plus one standard energy. The nearby green goes
            // while the star at (-0.4, -17.2) stays LIVE.
            Assert.Equal(score + ElementHandler.ET2_SCORE + ElementHandler.STD_ENERGY_SCORE, ScoreHandler.totalScore);
            Assert.True(game.Printed("sound Audio/Effects/vortex_bomb"));
            var falling = game.Drop("stdRedEnergy", 1.4f, -16f);
            // This red is the only dropped element given gravity, because Drop turns it off. It is
            // the one whose fall the ice must stop.
            falling.rigidbody.useGravity = true;
            var ice = game.Drop("ice", -0.7f, -17.5f);
            falling.rigidbody.useGravity = true;
            Fire(game, ice, 1);
            Assert.True(GeneratorHandler.iceActivate);
            Assert.True(Game.Named("iceFX")[0].renderer.enabled);
            // y is read after the ice hit. Still matching to three decimals 2 s later means the
            // fall was frozen.
            float y = falling.transform.position.y;
            game.Do("wait 2");
            Assert.Equal(y, falling.transform.position.y, 3);
            game.Do("wait 3");
            // Five seconds after the hit the ice is over and its effect is hidden. After one more
            // second the energy is lower than y, so the fall has resumed.
            Assert.False(GeneratorHandler.iceActivate);
            Assert.False(Game.Named("iceFX")[0].renderer.enabled);
            game.Do("wait 1");
            Assert.True(falling.transform.position.y < y);
        }

        [Fact]
        public void ADeflectorTurnsTheCometAndAMultiplierSplitsItInFour()
        {
            using var game = Quiet();
            var deflector = game.Drop("deflector", 0.8f, -17.5f);
            // This clicks straight at the deflector instead of using Fire and reads the comet 0.8
            // s later.
            game.Do("click 0.8 -17.5", "wait 0.8");
            var comet = Game.Named("blueComet")[0].transform;
            Assert.Equal(ElementHandler.ZOMBIE, deflector.elementState);
            // The comet's heading is read as -right. It must be more than 10° away from (0.8, 3,
            // 0) for the hit to count as a turn.
            Assert.True(Vector3.Angle(-comet.right, new Vector3(0.8f, 3f, 0)) > 10);
            // The 4 s wait lets the deflected comet leave before the multiplier is dropped.
            game.Do("wait 4");
            var multiplier = game.Drop("multiplier", -0.8f, -17.5f);
            Fire(game, multiplier, 0.5f);
            var quartet = Game.Named("blueQuartet")[0];
            Assert.Equal(4, quartet.transform.childCount);
            // The four comets of the quartet are children of one object.
            // CannonHandler.currentCometsOnScreen stays at zero while they fly.
            Assert.Equal(0, CannonHandler.currentCometsOnScreen);
            game.Do("wait 8");
            // After 8 s the quartet object is gone.
            Assert.Empty(Game.Named("blueQuartet"));
        }

        [Fact]
        public void CometsBounceOnTheBordersUntilTheirBouncesAreSpent()
        {
            using var game = Quiet();
            // A click this low and to the side sends the comet into a border almost at once.
            game.Do("click 1.5 -19.8", "wait 0.6");
            var comet = Game.Named("blueComet")[0].GetComponent<CometHandler>();
            // After 0.6 s exactly one bounce has been spent from maxBounces.
            Assert.Equal(CannonHandler.maxBounces - 1, comet.numBounces);
            Assert.True(game.Printed("sound Audio/Effects/comet_bounce"));
            // This waits at most 40 × 0.25 s, which is 10 s, for the comet to go. The count must
            // then be zero, with the comet's bounces spent down to zero or below.
            for (int i = 0; i < 40 && CannonHandler.currentCometsOnScreen > 0; i++) game.Do("wait 0.25");
            Assert.Equal(0, CannonHandler.currentCometsOnScreen);
            Assert.True(comet.numBounces <= 0);
        }

        [Fact]
        public void EachNewKindShowsItsHowToPanelOnce()
        {
            using var game = Quiet();
            // This is the list of how-to panels held by the HowToManager in the scene.
            var panels = Game.Named("HowToManager")[0].GetComponent<HowToManager>().howToTransformList;
            var template = ((GameObject)Resources.Load("Prefabs/Elements/wall")).transform;
            // The wall is instantiated directly rather than through Drop, because Drop would
            // resume the how-to pause itself.
            var wall = (Transform)Object.Instantiate(template, new Vector3(0.8f, -16, 0), template.rotation);
            wall.parent = GeneratorHandler.generatorTransform;
            game.Do("wait 1.5");
            Assert.True(LoopHandler.gameInPause);
            // The wall is the first of its kind on screen, so within 1.5 s the game pauses on
            // panel index 4.
            Assert.True(panels[4].gameObject.activeSelf);
            game.Do("click buttonResume2");
            Assert.False(panels[4].gameObject.activeSelf);
            // Panel index 4 pairs with the one-based key "howTo5-show". Closing it writes 2, the
            // same value buttonHowTo writes to every flag when tutorials are switched off.
            Assert.Equal(2, PlayerPrefs.GetInt("howTo5-show"));
            var second = (Transform)Object.Instantiate(template, new Vector3(0.8f, -16, 0), template.rotation);
            second.parent = GeneratorHandler.generatorTransform;
            game.Do("wait 1.5");
            // A second wall of the same kind no longer pauses the game.
            Assert.False(LoopHandler.gameInPause);
        }

        [Fact]
        public void TheGeneratorDropsAStarWhenAskedAndABurstOfEnergiesAsAMalus()
        {
            using var game = Quiet();
            GeneratorHandler.generateStar = true;
            GeneratorHandler.generateMalus = true;
            // One 0.1 s step is enough for the generator to act on both requests and clear both
            // flags.
            game.Do("wait 0.1");
            Assert.False(GeneratorHandler.generateStar || GeneratorHandler.generateMalus);
            Assert.Single(Game.Named("star(Clone)"));
            // The generator was stopped and its counts zeroed by Quiet, so every "std" energy here
            // comes from the malus burst.
            Assert.Equal(GeneratorHandler.MALUS_ENERGIES, Game.Named("std").Length);
            Assert.Equal(GeneratorHandler.MALUS_ENERGIES, GeneratorHandler.numBlueEnergy + GeneratorHandler.numRedEnergy + GeneratorHandler.numGreenEnergy + GeneratorHandler.numPurpleEnergy + GeneratorHandler.numYellowEnergy);
        }

        /// <summary>
        /// This samples the scene every 0.25 s for the given seconds, so 20 s means 80 samples. It
        /// closes any how-to pause so generation keeps going, and records each distinct element's
        /// elementType once. spawned returns how many distinct elements were seen.
        /// </summary>
        static HashSet<int> Kinds(Game game, float seconds, out int spawned)
        {
            var seen = new HashSet<GameObject>();
            var kinds = new HashSet<int>();
            for (float t = 0; t < seconds; t += 0.25f)
            {
                game.Do("wait 0.25");
                if (LoopHandler.gameInPause) game.Do("click buttonResume2");
                foreach (var e in Player.Objects().Select(go => go.GetComponent<ElementHandler>()).Where(e => e != null))
                    if (seen.Add(e.gameObject)) kinds.Add(e.elementType);
                // Objects with these prefixes are destroyed once they sink below y = -19. Other
                // kinds are left where they are.
                foreach (var e in Game.Named("std").Concat(Game.Named("king")).Concat(Game.Named("wall")).Concat(Game.Named("generator")).Concat(Game.Named("rainbow")))
                    if (e.transform.position.y < -19f) Object.Destroy(e);
            }
            spawned = seen.Count;
            return kinds;
        }

        [Fact]
        public void KindsFollowTheHowToOrderAndComeFasterAsTheStagesGo()
        {
            int first, later;
            // ToStage alone does not call Quiet, so stage 1's generator runs normally here.
            using (var game = new Game().ToStage(1))
                Assert.Subset(new HashSet<int> { 3, 4, 5, 6, 7 }, Kinds(game, 20, out first));
            string prefs = Path.GetTempFileName();
            File.WriteAllLines(prefs, new[] { "stage9-unlock=1" });
            using (var game = Game.WithPrefs(prefs).ToMainMenu())
            {
                // The right arrow moves to world 2, and its first stage button is stage 9. The
                // menu tests show world 2's buttons labelled 9 to 16.
                game.Do("click buttonStart", "wait 2", "click buttonArrowRX", "wait 0.3", "click buttonWorldSnap", "wait 2", "click buttonStage01", "wait 4", "click buttonResume2");
                Assert.Equal(9, StageHandler.currentStage);
                var kinds = Kinds(game, 20, out later);
                Assert.Subset(new HashSet<int> { 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 20, 26 }, kinds);
                // At least one kind beyond stage 1's range, above 7, must appear at stage 9.
                Assert.Contains(kinds, k => k > 7);
            }
            // Both runs last the same 20 s, so more distinct elements at stage 9 means they spawn
            // faster.
            Assert.True(later > first);
            File.Delete(prefs);
        }
    }
}
