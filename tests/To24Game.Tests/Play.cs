using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DalviVik;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using static To24Game.Tests.Driver;

namespace To24Game.Tests
{
    /// <summary>
    /// Where the game's buttons are and how a player uses them.
    /// </summary>
    static class Play
    {
        public static readonly Vector2 StartButton = new Vector2(200, 115), ScoreButton = new Vector2(335, 185),
            AboutButton = new Vector2(200, 255), ExitButton = new Vector2(268, 325);
        public static readonly Vector2 LossTime = new Vector2(400, 150), ModeTime = new Vector2(400, 230),
            LookTime = new Vector2(400, 310), LevelBack = new Vector2(600, 390), LevelSound = new Vector2(320, 390);
        public static readonly Vector2 PanelButton = new Vector2(290, 65), OverlayOk = new Vector2(330, 370),
            OverlayEsc = new Vector2(430, 370), OverlaySound = new Vector2(250, 175),
            Continue = new Vector2(300, 340), ToMenu = new Vector2(500, 340);

        public static GameMainBody Body(GameMain game)
        {
            return Get<GameMainBody>(Get<ControlState>(game, "controlState"), "gameMainBody");
        }

        public static List<ControlKey> Keys(GameMain game)
        {
            return Get<List<ControlKey>>(Body(game), "controlKeys");
        }

        public static T Field<T>(GameMain game, string name)
        {
            return Get<T>(Body(game), name);
        }

        /// <summary>
        /// From the logo to a dealt problem in play, in the mode whose button is given.
        /// </summary>
        public static IEnumerable Start(Vector2 mode)
        {
            yield return State(GameState.MainMenu);
            yield return Tap(StartButton);
            yield return Tap(mode);
            yield return State(GameState.MainGame);
            yield return Tap(400, 200);
            yield return Tap(400, 200);
        }

        /// <summary>
        /// Ends a game through the exit overlay: the Back key, its box cancelled, then the overlay's OK,
        /// back to the level menu.
        /// </summary>
        public static IEnumerable EndByOverlay()
        {
            yield return PressBack();
            yield return Until(() => !Guide.IsVisible);
            yield return Tap(OverlayOk);
            yield return State(GameState.HardenessMenu);
        }

        public static IEnumerable Key(GameMain game, string keyName)
        {
            return Tap(Keys(game).Skip(8).First(k => k.KeyName == keyName).position);
        }

        public static IEnumerable Card(GameMain game, int slot)
        {
            return Tap(Keys(game)[slot].position);
        }

        /// <summary>
        /// Enters the dealt problem's answer (Calculator.Answer) and taps Ok.
        /// </summary>
        public static IEnumerable Solve(GameMain game)
        {
            string answer = Calculator.Answer;
            List<int> used = new List<int>();
            for (int i = 0; i < answer.Length;)
            {
                char c = answer[i];
                if (char.IsDigit(c))
                {
                    int end = i;
                    while (end < answer.Length && char.IsDigit(answer[end]))
                        end++;
                    string number = answer.Substring(i, end - i);
                    int slot = Enumerable.Range(0, 4).First(k => !used.Contains(k) && Keys(game)[k].KeyName == number);
                    used.Add(slot);
                    yield return Card(game, slot);
                    i = end;
                }
                else
                {
                    yield return Key(game, c.ToString());
                    i++;
                }
            }
            yield return Key(game, "=");
        }

        /// <summary>
        /// Enters card 0 - card 1 - card 2 - card 3, which is never 24, and taps Ok.
        /// </summary>
        public static IEnumerable Wrong(GameMain game)
        {
            for (int slot = 0; slot < 4; slot++)
            {
                if (slot > 0)
                    yield return Key(game, "-");
                yield return Card(game, slot);
            }
            yield return Key(game, "=");
        }
    }
}
