// The rules ScoreHandler rests on: how a hit scores, a stage's target and star steps, the combos kept at the end.
using RainbowTrail.Example;
using UnityEngine;
using Xunit;

namespace RainbowTrail.Tests
{
    public class ScoreRulesTests
    {
        /// <summary>
        /// Builds a game, steps it 0.1 seconds and zeroes the score statics; the game is disposed
        /// only when the method returns, after the zeroing.
        /// </summary>
        static void Fresh()
        {
            using var game = new Game();
            game.Do("wait 0.1");
            ScoreHandler.totalScore = 0;
            ScoreHandler.currentHit = ScoreHandler.numEnergy = ScoreHandler.numStars = ScoreHandler.numCombos = ScoreHandler.maxHits = 0;
        }

        [Fact]
        public void ComboHitsScoreHitsTimesValueAndCountEnergies()
        {
            Fresh();
            // Each combo hit multiplies its value by the running hit count: 5 × 1 + 5 × 2 + 10 × 3
            // = 45, and each counts one energy.
            ScoreHandler.ComputeScore(5, true, false);
            ScoreHandler.ComputeScore(5, true, false);
            ScoreHandler.ComputeScore(10, true, false);
            Assert.Equal(5 + 2 * 5 + 3 * 10, ScoreHandler.totalScore);
            Assert.Equal(3, ScoreHandler.numEnergy);
            Assert.Equal(3, ScoreHandler.currentHit);
        }

        [Fact]
        public void StarAddsItsScoreAndCountsAStarOtherHitsOnlyScore()
        {
            Fresh();
            // A star hit adds its value once and counts a star, a plain hit adds its value only,
            // and neither moves the hit count.
            ScoreHandler.ComputeScore(100, false, true);
            ScoreHandler.ComputeScore(10, false, false);
            Assert.Equal(110, ScoreHandler.totalScore);
            Assert.Equal(1, ScoreHandler.numStars);
            Assert.Equal(0, ScoreHandler.numEnergy);
            Assert.Equal(0, ScoreHandler.currentHit);
        }

        [Theory]
        [InlineData(1, 1000)]
        [InlineData(12, 5000)]
        [InlineData(22, 15000)]
        [InlineData(29, 50000)]
        [InlineData(37, 9000)]
        [InlineData(48, 18000)]
        public void EachWorldsStagesHaveTheirTargetAndStarSteps(int stage, int target)
        {
            // Each stage gets its target from the inline data, and the star step base is the
            // target divided by 6 in integers, e.g. 1000 / 6 = 166 and 5000 / 6 = 833.
            ScoreHandler.ComputeScoreToReach(stage);
            ScoreHandler.ComputeDeltaStar(stage);
            Assert.Equal(target, ScoreHandler.scoreToReach);
            Assert.Equal(target / 6, ScoreHandler.deltaStarBase);
            // Right after ComputeDeltaStar the working step equals its base.
            Assert.Equal(ScoreHandler.deltaStarBase, ScoreHandler.deltaStar);
        }

        [Fact]
        public void FlushCountsARunningComboOfTwoOrMoreAndKeepsTheLongest()
        {
            Fresh();
            // A run of one hit is not a combo, so numCombos stays 0.
            ScoreHandler.currentHit = 1;
            ScoreHandler.FlushCombosStat();
            Assert.Equal(0, ScoreHandler.numCombos);
            ScoreHandler.maxHits = 5;
            ScoreHandler.currentHit = 3;
            // A run of 3 counts one combo but is shorter than the kept 5, so maxHits stays 5.
            ScoreHandler.FlushCombosStat();
            Assert.Equal(1, ScoreHandler.numCombos);
            Assert.Equal(5, ScoreHandler.maxHits);
            ScoreHandler.currentHit = 7;
            // A run of 7 beats the kept 5 and becomes the new longest.
            ScoreHandler.FlushCombosStat();
            Assert.Equal(7, ScoreHandler.maxHits);
        }
    }
}
