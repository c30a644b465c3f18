/*
 * Checks the game's rules at two levels. Calculator's parsing, solving and key mapping are called
 * directly as static functions. The input rules are played through a running game with the Play
 * helpers, and their results are read back from GameMainBody's private fields by name.
 * ScoreRulePerMode builds a GameMainBody with no game, writes the counters Score depends on
 * through Set, and reads Score, so the score rule is checked without playing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalviVik;
using Microsoft.Xna.Framework;
using Xunit;
using static To24Game.Tests.Driver;
using static To24Game.Tests.Play;

namespace To24Game.Tests
{
    /// <summary>
    /// The game's rules: the calculator, the input rules, the keys' colours and the score per mode.
    /// </summary>
    public class RuleTests
    {
        [Fact]
        public void CalculatorEvaluatesWithPrecedenceAndBrackets()
        {
            // Multiplication binds tighter than addition: 2+3*4 is 2+12.
            Assert.Equal(14, Calculator.Calculate("2+3*4"));
            Assert.Equal(10, Calculator.Calculate("2*3+4"));
            Assert.Equal(20, Calculator.Calculate("(2+3)*4"));
            // Equal-precedence operators group left to right: (8-2)-1 = 5, not 8-(2-1) = 7.
            Assert.Equal(5, Calculator.Calculate("8-2-1"));
            Assert.Equal(1, Calculator.Calculate("12/4/3"));
            // Adjacent digits are read as one number.
            Assert.Equal(25, Calculator.Calculate("12+13"));
            // Division keeps fractions: 3-8/3 = 1/3, and 8 divided by that is 24. The result is
            // compared to 10 decimal places.
            Assert.Equal(24, Calculator.Calculate("8/(3-8/3)").Value, 10);
        }

        [Theory]
        [InlineData("4/(2-2)")]
        [InlineData("(1+2")]
        [InlineData("1+2)")]
        [InlineData("1++2")]
        [InlineData("")]
        public void CalculatorRejectsBadExpressions(string expression)
        {
            // Division by zero, unbalanced brackets, two operators in a row and an empty string
            // all give null.
            Assert.Null(Calculator.Calculate(expression));
        }

        [Fact]
        public void IsCanTo24FindsAnAnswerOrNone()
        {
            // Only (a*b)+(c*d) solves 2, 2, 5, 7; 2, 2, 2, 3 starts with 2+2, which 2*2 equals; 1, 5, 5, 5
            // needs the partial result on the right, 5*(5-1/5); 1, 1, 2, 7 needs two sums, (1+2)*(1+7).
            foreach (double[] hand in new[] { new double[] { 4, 3, 2, 1 }, new double[] { 2, 2, 5, 7 },
                new double[] { 2, 2, 2, 3 }, new double[] { 1, 5, 5, 5 }, new double[] { 1, 1, 2, 7 } })
            {
                Assert.True(Calculator.IsCanTo24(hand));
                // Answer holds the expression found by the last IsCanTo24, and it must evaluate to
                // 24.
                Assert.Equal(24, Calculator.Calculate(Calculator.Answer));
            }
            // Four ones reach at most 4, so no answer is found and Answer is left empty.
            Assert.False(Calculator.IsCanTo24(new double[] { 1, 1, 1, 1 }));
            Assert.Equal(string.Empty, Calculator.Answer);
        }

        [Fact]
        public void NameToCtrlGivesFaceValuesAndKeys()
        {
            // Cards map to their face value as a string, with ace as 1 and king as 13. Operator
            // and control keys map to their symbol or name, and _Null maps to empty.
            Assert.Equal("1", Calculator.NameToCtrl(PuKePai.HXA));
            Assert.Equal("10", Calculator.NameToCtrl(PuKePai.CH10));
            Assert.Equal("13", Calculator.NameToCtrl(PuKePai.FPK));
            Assert.Equal("/", Calculator.NameToCtrl(PuKePai._Chu));
            Assert.Equal("=", Calculator.NameToCtrl(PuKePai._Ok));
            Assert.Equal("Clrcsr", Calculator.NameToCtrl(PuKePai._Clrscr));
            Assert.Equal(string.Empty, Calculator.NameToCtrl(PuKePai._Null));
        }

        [Fact]
        public void InputRulesAndDisabledKeys()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return Start(ModeTime);
                List<ControlKey> keys = Keys(game);
                ControlKey ok = keys.First(k => k.KeyName == "="), del = keys.First(k => k.KeyName == "Back");
                List<PuKePai> expression = Field<List<PuKePai>>(game, "expression");
                // Before any input, Ok and Back are black while the cards are white.
                Assert.Equal(Color.Black, ok.color);
                Assert.Equal(Color.Black, del.color);
                Assert.Equal(Color.White, keys[0].color);
                yield return Card(game, 0);
                // A card right after a card, or a used card, is refused; operators always go in.
                yield return Card(game, 1);
                yield return Key(game, "+");
                yield return Card(game, 0);
                // Only card 0 and "+" went in; the second card and the reused card 0 were dropped.
                Assert.Equal(new[] { keys[0].keyName, PuKePai._Jia }, expression);
                Assert.Equal(Color.Black, keys[0].color);
                Assert.Equal(Color.Black, keys[4].color);
                Assert.Equal(Color.White, keys[1].color);
                Assert.Equal(Color.White, del.color);
                Assert.Equal(Color.Black, ok.color);
                // Ok is refused until every card is used.
                yield return Key(game, "=");
                // A refused Ok does not count as a wrong answer, so errorTime stays 0.
                Assert.Equal(0, Field<int>(game, "errorTime"));
                yield return Card(game, 1);
                yield return Key(game, "*");
                yield return Card(game, 2);
                yield return Key(game, "-");
                yield return Card(game, 3);
                // With all four cards used, Ok turns white.
                Assert.Equal(Color.White, ok.color);
            }
        }

        [Fact]
        public void ScoreRulePerMode()
        {
            GameMainBody body = new GameMainBody(null);
            foreach (GameMode mode in new[] { GameMode.LossTime, GameMode.ModeTime })
            {
                body.InitGame(new Random(1), mode);
                Set(body, "rightTime", 7);
                Set(body, "errorTime", 3);
                // 7 right and 3 wrong leave 4 net right answers, which score 400, that is 100
                // each.
                Assert.Equal(400, body.Score);
                Set(body, "errorTime", 9);
                // More wrong than right gives 0 rather than a negative score.
                Assert.Equal(0, body.Score);
            }
            // LookTime: 120 for each net right answer, less the seconds played.
            body.InitGame(new Random(1), GameMode.LookTime);
            Set(body, "rightTime", 10);
            Set(body, "errorTime", 2);
            Set(body, "beginTime", DateTime.Now.AddSeconds(-300));
            Set(body, "endTime", DateTime.Now);
            // (10-2)*120 = 960, less 300 seconds, is 660. Rounding to 0 places absorbs the
            // fraction of a second between the two DateTime.Now calls.
            Assert.Equal(660, body.Score, 0);
            Set(body, "errorTime", 8);
            // 8 wrong leaves 2*120-300 = -60, which comes out as 0.
            Assert.Equal(0, body.Score);
        }
    }
}
