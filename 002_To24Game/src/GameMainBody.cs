/*
 * Runs one round of a card game in which the player builds an arithmetic expression from four
 * dealt cards that must come to 24. Update reads one tap per frame, moves the gameHours state
 * machine (Preparation, Flop, Gameing, GotIt, Helping, OtherFlop, TimeOver, YouWin) and edits the
 * expression list. Draw renders the current state and also ends the Flop and OtherFlop animations,
 * so both methods move the state forward. They share controlKeys, expression, message and the
 * clock pair beginTime/endTime, and the flip animations share ControlState.timerTrademark and
 * isAtoB. InitGame sets the mode, clock and first deal that Update and Draw then work on.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using DalviVik;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace To24Game
{
    /// <summary>
    /// Holds all in-round state. InitGame resets the counters, clock, state and deal, while the
    /// sprite and tile tables built in the constructor stay as they are.
    /// </summary>
    class GameMainBody
    {
        //Game Logic
        private GameHours gameHours;
        /// <summary>
        /// Chooses the side panel. ScoreMessage shows the right and wrong counts with HelpBtn, and
        /// HelpMessage shows the help picture with BackBtn; taps on those buttons switch it during
        /// Gameing.
        /// </summary>
        private ShowMessage showMessage;
        /// <summary>
        /// beginTime and endTime form the round clock that PlayerLife reads. In the countdown modes
        /// the gap is time left, and in LookTime it is time used. TimeTicked moves one end or the
        /// other each frame, either to count or to hold the gap still.
        /// </summary>
        DateTime beginTime;
        DateTime endTime;
        /// <summary>
        /// Counts of accepted and rejected answers in this round. Score works from their
        /// difference, and LookTime ends in YouWin once rightTime reaches 10.
        /// </summary>
        private int rightTime;
        private int errorTime;
        /// <summary>
        /// Phase flag for ShowFlop and ShowOtherFlop: false while the cards narrow, true while they
        /// widen back. Every path into an animation clears it together with
        /// ControlState.timerTrademark.
        /// </summary>
        bool isAtoB;
        /// <summary>
        /// Public so callers can read the mode; InitGame overwrites it.
        /// </summary>
        public GameMode gameMode;

        //Game Res
        private Dictionary<PuKePai, Rectangle> tempPuKePaiMatrix;
        /// <summary>
        /// Maps each character that the private Draw may meet in a number's text to a tile. A
        /// character with no entry makes the dictionary lookup throw, so every digit, sign and
        /// point a drawn value can print needs a key here.
        /// </summary>
        private Dictionary<char, Rectangle> tempNumMatrix;

        //Game object
        private Dictionary<string, DalroroMatrix> matrixs;
        /// <summary>
        /// Nineteen touch keys are built in the constructor. Keys 0 to 3 are the card slots, 4 to 7
        /// are buttons that NextProblem gives the same cards, and 8 onward are Del, the four
        /// operators, Clrscr, Zuo, You, Ok, Next and Help. Several loops rely on these index
        /// ranges.
        /// </summary>
        private List<ControlKey> controlKeys;
        /// <summary>
        /// Keys the player has entered, in order. expressionStr turns them into the text that
        /// Calculator evaluates and that message shows.
        /// </summary>
        private List<PuKePai> expression;
        /// <summary>
        /// Deck of the first 52 PuKePai values. NextProblem removes cards to deal them, so one deal
        /// has no repeats, and then puts them back, so the list holds 52 entries between deals.
        /// </summary>
        private List<PuKePai> puKePaiList;
        /// <summary>
        /// Joins Calculator.NameToCtrl of each entered key into one string; an empty expression
        /// gives an empty string.
        /// </summary>
        private string expressionStr
        {
            get
            {
                string str = string.Empty;
                foreach (PuKePai pu in expression)
                {
                    str += Calculator.NameToCtrl(pu);
                }
                return str;
            }
        }
        /// <summary>
        /// True only when all four dealt cards (slots 0 to 3) are in the expression. The entry rule
        /// in Update lets a card in only once, so this means each card is used exactly once. Ok
        /// does nothing until then, and GetColor darkens it.
        /// </summary>
        private bool isGo
        {
            get
            {
                return expression.Contains(controlKeys[0].keyName) &&
                    expression.Contains(controlKeys[1].keyName) &&
                    expression.Contains(controlKeys[2].keyName) &&
                    expression.Contains(controlKeys[3].keyName);
            }
        }
        /// <summary>
        /// Text shown above the keys: the live expression, its result after Ok, or "Error". Draw
        /// scales it to fit.
        /// </summary>
        private string message;
        /// <summary>
        /// Help text built from Calculator.Answer when Help is tapped; it is drawn only in the
        /// Helping state.
        /// </summary>
        private string answer;

        //Exit
        bool isExit;

        /// <summary>
        /// Milliseconds between beginTime and endTime, clamped at 0. Setting it restarts the clock
        /// from now: PlayerLife = 120000 puts endTime 120000 ms ahead, so the getter reads 120000
        /// until TimeTicked moves an end.
        /// </summary>
        private int PlayerLife
        {
            get { return (endTime - beginTime).TotalMilliseconds > 0 ? (int)((endTime - beginTime).TotalMilliseconds) : 0; }
            set
            {
                beginTime = DateTime.Now;
                endTime = DateTime.Now.AddMilliseconds(value);
            }
        }
        /// <summary>
        /// The score depends on the mode and is never below zero.
        /// </summary>
        public double Score
        {
            get
            {
                switch (gameMode)
                {
                    case GameMode.LossTime:
                        // Countdown scoring gives 100 per net right answer. With 7 right and 3
                        // wrong the score is 400, and more wrong than right gives 0.
                        return ((rightTime - errorTime) > 0 ? (rightTime - errorTime) : 0) * 100;
                    case GameMode.LookTime:
                        // LookTime scoring gives 120 per net right answer less the seconds used,
                        // as a fraction. With 10 right, 2 wrong and 300000 ms used it is 8 * 120 -
                        // 300 = 660; a slow round falls to 0.
                        return (((rightTime - errorTime) * 120) - (PlayerLife / 1000d)) > 0 ? (((rightTime - errorTime) * 120) - (PlayerLife / 1000d)) : 0;
                    case GameMode.ModeTime:
                        return ((rightTime - errorTime) > 0 ? (rightTime - errorTime) : 0) * 100;
                    default:
                        return 0;
                }
            }
        }

        /// <summary>
        /// Builds the lookup tables once: named sprites, tiles for cards, operator keys and digits,
        /// the touch keys and the deck. No cards are dealt here; InitGame does that.
        /// </summary>
        public GameMainBody(ContentManager paramContent)
        {
            gameMode = GameMode.ModeTime;
            showMessage = ShowMessage.ScoreMessage;
            answer = string.Empty;
            // Named sprites drawn from ControlState.TextureMatrix by key. Update tests their
            // Bounds for taps and sets their color, Black while pressed and White otherwise. Draw
            // picks which ones to show for the current state.
            matrixs = new Dictionary<string, DalroroMatrix>();
            matrixs.Add("BackGround", new DalroroMatrix(new Rectangle(5, 955, 542, 421), 1E-07f, new Vector2(185.5f, 126.5f), new Point(289, 241), Color.White, 0f, new Vector2(271f, 210.5f)));
            matrixs.Add("ScoreMessage", new DalroroMatrix(new Rectangle(566, 1004, 80, 109), 2E-07f, new Vector2(120f, 170f), new Point(80, 109), Color.White, 0f, new Vector2(40, 54.5f)));
            matrixs.Add("HelpMessage", new DalroroMatrix(new Rectangle(645, 959, 261, 164), 2E-07f, new Vector2(185.5f, 140f), new Point(261, 164), Color.White, 0f, new Vector2(130.5f, 82f)));
            matrixs.Add("HelpBtn", new DalroroMatrix(new Rectangle(862, 512, 34, 34), 2E-07f, new Vector2(290f, 65f), new Point(40, 40), Color.White, 0f, new Vector2(17, 17)));
            // BackBtn and HelpBtn share one position and size, so they cover the same spot, and
            // only the one that matches showMessage is drawn.
            matrixs.Add("BackBtn", new DalroroMatrix(new Rectangle(862, 480, 34, 34), 2E-07f, new Vector2(290f, 65f), new Point(40, 40), Color.White, 0f, new Vector2(17, 17)));
            matrixs.Add("ExitMessage", new DalroroMatrix(new Rectangle(0, 1380, 363, 99), 0.6000007f, new Vector2(400f, 280f), new Point(363, 99), Color.White, 0f, new Vector2(181.5f, 49.5f)));
            matrixs.Add("OKBtn", new DalroroMatrix(new Rectangle(376, 1382, 42, 43), 0.6000007f, new Vector2(330f, 370f), new Point(42, 43), Color.White, 0f, new Vector2(21f, 21.5f)));
            matrixs.Add("EscBtn", new DalroroMatrix(new Rectangle(418, 1382, 42, 43), 0.6000007f, new Vector2(430f, 370f), new Point(42, 43), Color.White, 0f, new Vector2(17f, 17f)));
            matrixs.Add("ContinueBtn", new DalroroMatrix(new Rectangle(564, 1381, 111, 44), 0.6000004f, new Vector2(300f, 340f), new Point(111, 44), Color.White, 0f, new Vector2(55.5f, 22)));
            matrixs.Add("ToMenuBtn", new DalroroMatrix(new Rectangle(459, 1380, 106, 44), 0.6000004f, new Vector2(500f, 340f), new Point(106, 44), Color.White, 0f, new Vector2(53f, 22f)));
            matrixs.Add("YourScoreIs", new DalroroMatrix(new Rectangle(862, 758, 34, 134), 0.6000004f, new Vector2(400f, 170f), new Point(60, 200), Color.White, 4.71f, new Vector2(17, 67)));
            matrixs.Add("TimeOver", new DalroroMatrix(new Rectangle(807, 653, 47, 102), 0.6000002f, new Vector2(185.5f, 100f), new Point(47, 102), Color.White, 4.71f, new Vector2(23.5f, 51f)));
            matrixs.Add("Preparation", new DalroroMatrix(new Rectangle(808, 761, 45, 101), 0.6000002f, new Vector2(185.5f, 100f), new Point(45, 101), Color.White, 4.71f, new Vector2(22.5f, 50.5f)));
            matrixs.Add("GotIt", new DalroroMatrix(new Rectangle(810, 487, 43, 165), 0.6000002f, new Vector2(185.5f, 100f), new Point(43, 165), Color.White, 4.71f, new Vector2(21.5f, 82.5f)));
            matrixs.Add("Message", new DalroroMatrix(new Rectangle(861, 549, 36, 197), 0.6000002f, new Vector2(185.5f, 180f), new Point(36, 197), Color.White, 4.71f, new Vector2(18f, 93.5f)));
            matrixs.Add("SoundMessage", new DalroroMatrix(new Rectangle(674, 1381, 96, 43), 0.7f, new Vector2(250f, 130f), new Point(78, 36), Color.White, 0f, new Vector2(48f, 21.5f)));
            matrixs.Add("SoundBG", new DalroroMatrix(new Rectangle(793, 1369, 60, 60), 0.7f, new Vector2(250f, 175f), new Point(45, 45), Color.White, 0f, new Vector2(30f, 30f)));
            matrixs.Add("SoundIsON",new DalroroMatrix(new Rectangle(860,1377,43,43), 0.7000001f, new Vector2(250f, 175f), new Point(32, 32), Color.White, 0f, new Vector2(21.5f, 21.5f)));

            // Card tiles sit in a grid of 70 by 95 cells: thirteen ranks from A to K across, and
            // one suit per row at y 0, 95, 190 and 285.
            tempPuKePaiMatrix = new Dictionary<PuKePai, Rectangle>(52);
            tempPuKePaiMatrix.Add(PuKePai.FPA, new Rectangle(0, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP2, new Rectangle(70, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP3, new Rectangle(140, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP4, new Rectangle(210, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP5, new Rectangle(280, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP6, new Rectangle(350, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP7, new Rectangle(420, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP8, new Rectangle(490, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP9, new Rectangle(560, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FP10, new Rectangle(630, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FPJ, new Rectangle(700, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FPQ, new Rectangle(770, 0, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.FPK, new Rectangle(840, 0, 70, 95));

            tempPuKePaiMatrix.Add(PuKePai.CHA, new Rectangle(0, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH2, new Rectangle(70, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH3, new Rectangle(140, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH4, new Rectangle(210, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH5, new Rectangle(280, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH6, new Rectangle(350, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH7, new Rectangle(420, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH8, new Rectangle(490, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH9, new Rectangle(560, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CH10, new Rectangle(630, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CHJ, new Rectangle(700, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CHQ, new Rectangle(770, 95, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.CHK, new Rectangle(840, 95, 70, 95));

            tempPuKePaiMatrix.Add(PuKePai.HXA, new Rectangle(0, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX2, new Rectangle(70, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX3, new Rectangle(140, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX4, new Rectangle(210, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX5, new Rectangle(280, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX6, new Rectangle(350, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX7, new Rectangle(420, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX8, new Rectangle(490, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX9, new Rectangle(560, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HX10, new Rectangle(630, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HXJ, new Rectangle(700, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HXQ, new Rectangle(770, 190, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HXK, new Rectangle(840, 190, 70, 95));

            tempPuKePaiMatrix.Add(PuKePai.HTA, new Rectangle(0, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT2, new Rectangle(70, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT3, new Rectangle(140, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT4, new Rectangle(210, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT5, new Rectangle(280, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT6, new Rectangle(350, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT7, new Rectangle(420, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT8, new Rectangle(490, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT9, new Rectangle(560, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HT10, new Rectangle(630, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HTJ, new Rectangle(700, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HTQ, new Rectangle(770, 285, 70, 95));
            tempPuKePaiMatrix.Add(PuKePai.HTK, new Rectangle(840, 285, 70, 95));

            // _Null uses the first cell of the next row. The card slots and number buttons draw it
            // whenever a card must not be shown, as in Preparation and the flip animations.
            tempPuKePaiMatrix.Add(PuKePai._Null, new Rectangle(0, 380, 70, 95));

            // Operator and function key tiles follow in the row bands at y 380 and 428.
            tempPuKePaiMatrix.Add(PuKePai._Jia, new Rectangle(546, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._Jian, new Rectangle(594, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._Cheng, new Rectangle(642, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._Chu, new Rectangle(690, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._Zuo, new Rectangle(738, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._You, new Rectangle(786, 380, 48, 48));
            tempPuKePaiMatrix.Add(PuKePai._Next, new Rectangle(82, 428, 110, 47));
            tempPuKePaiMatrix.Add(PuKePai._Del, new Rectangle(206, 428, 100, 47));
            tempPuKePaiMatrix.Add(PuKePai._Help, new Rectangle(320, 428, 101, 47));
            tempPuKePaiMatrix.Add(PuKePai._Clrscr, new Rectangle(437, 428, 100, 47));
            tempPuKePaiMatrix.Add(PuKePai._Ok, new Rectangle(551, 428, 77, 47));

            // Digit tiles for the private Draw; '-' reuses the _Jian tile at (594, 380).
            tempNumMatrix = new Dictionary<char, Rectangle>(10);
            tempNumMatrix.Add('1', new Rectangle(71, 380, 43, 48));
            tempNumMatrix.Add('2', new Rectangle(114, 380, 48, 48));
            tempNumMatrix.Add('3', new Rectangle(162, 380, 48, 48));
            tempNumMatrix.Add('4', new Rectangle(210, 380, 48, 48));
            tempNumMatrix.Add('5', new Rectangle(258, 380, 48, 48));
            tempNumMatrix.Add('6', new Rectangle(306, 380, 48, 48));
            tempNumMatrix.Add('7', new Rectangle(354, 380, 48, 48));
            tempNumMatrix.Add('8', new Rectangle(402, 380, 48, 48));
            tempNumMatrix.Add('9', new Rectangle(450, 380, 48, 48));
            tempNumMatrix.Add('0', new Rectangle(498, 380, 48, 48));
            tempNumMatrix.Add('-', new Rectangle(594, 380, 48, 48));
            tempNumMatrix.Add('.', new Rectangle(875, 380, 22, 46));
            tempNumMatrix.Add('?', new Rectangle(860, 428, 37, 49));

            controlKeys = new List<ControlKey>();
            // Card slots 0 to 3 run along the top, each 70 by 95 like a card tile. They hold _Null
            // until NextProblem deals.
            controlKeys.Add(new ControlKey(new Point(70, 95), new Vector2(390f, 90f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(70, 95), new Vector2(495f, 90f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(70, 95), new Vector2(600f, 90f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(70, 95), new Vector2(705f, 90f), PuKePai._Null));
            // Number buttons 4 to 7 form the row at y 295. NextProblem gives each one the same
            // card as slot i - 4.
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(100f, 295f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(250f, 295f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(400f, 295f), PuKePai._Null));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(550f, 295f), PuKePai._Null));
            // Del ends the row at y 295. The rows at y 360 and 425 hold the operators, Clrscr,
            // Zuo, You, Ok, Next and Help.
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(700f, 295f), PuKePai._Del));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(100f, 360f), PuKePai._Jia));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(250f, 360f), PuKePai._Jian));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(400f, 360f), PuKePai._Cheng));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(550f, 360f), PuKePai._Chu));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(700f, 360f), PuKePai._Clrscr));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(100f, 425f), PuKePai._Zuo));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(250f, 425f), PuKePai._You));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(400f, 425f), PuKePai._Ok));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(550f, 425f), PuKePai._Next));
            controlKeys.Add(new ControlKey(new Point(140, 60), new Vector2(700f, 425f), PuKePai._Help));

            puKePaiList = new List<PuKePai>();
            message = string.Empty;
            // Fills the deck with the first 52 enum values by casting each index.
            for (int i = 0; i < 52; i++)
            {
                puKePaiList.Add((PuKePai)i);
            }

            expression = new List<PuKePai>();
        }

        /// <summary>
        /// Starts a round: stores the mode, sets the clock for it, resets the counters and the exit
        /// overlay, enters Preparation and deals the first cards.
        /// </summary>
        public void InitGame(Random paramRandom, GameMode paramGameMode)
        {
            beginTime = DateTime.Now;
            // The switch assigns gameMode and branches on the new value in one step.
            switch (gameMode = paramGameMode)
            {
                case GameMode.LossTime:
                    // LossTime gives one 300-second clock for the whole round.
                    PlayerLife = 300000;
                    break;
                case GameMode.LookTime:
                    // LookTime counts up from zero instead of down.
                    PlayerLife = 0;
                    break;
                case GameMode.ModeTime:
                    // ModeTime gives 120 seconds, and Update refills it to 120 seconds on each
                    // right answer.
                    PlayerLife = 120000;
                    break;
            }
            isExit = false;
            gameHours = GameHours.Preparation;
            rightTime = errorTime = 0;
            // Deals the first problem now so the cards are ready when Preparation ends;
            // Preparation draws them hidden.
            NextProblem(paramRandom);
        }
        /// <summary>
        /// Per-frame input step. Pause handling comes first, then the clock, then either the exit
        /// overlay or the state switch, and last the key colors, which read the state just set.
        /// </summary>
        public void Update(GameTime gameTime, GetTouch getTouch, Random paramRandom)
        {
            Point tempPoint = default(Point);
            // IsTap also gives the touch point. The point is used below even when isTap is false,
            // to darken buttons held under a finger.
            bool isTap = getTouch.IsTap(out tempPoint);

            #region Exit Or Back
            // A pause request toggles the exit overlay. The first request opens it and, when no
            // Guide dialog is already up, shows a two-button message box whose answer goes to
            // RespCallback. A second request closes the overlay. Procedures.Back() runs in both
            // cases.
            if (Procedures.ProceduresState == GameState.MainGame_ConfirmPause)
            {
                if ((isExit = !isExit))
                {
                    List<string> tempList = new List<string>();
                    tempList.Add("确定");
                    tempList.Add("取消");
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox("提示", "现在退出将结束游戏,是否退出?", tempList, 0, MessageBoxIcon.Alert, RespCallback, null);
                    }
                }
                Procedures.Back();
            }
            #endregion

            #region Timer
            // The clock stops for good once the round reaches TimeOver or YouWin. In the other
            // non-playing states, TimeTicked itself holds the clock still.
            if (gameHours != GameHours.TimeOver && gameHours != GameHours.YouWin)
            {
                TimeTicked(gameTime);
            }
            #endregion

            #region Operating
            // While the exit overlay is open it takes every tap, and the game states below get
            // none.
            if (isExit)
            {
                Exiting(isTap, getTouch.IsDown, tempPoint);
            }
            else
            {
                switch (gameHours)
                {
                    // Any tap leaves the opening screen and starts the reveal animation, with the
                    // phase flag and counter reset.
                    case GameHours.Preparation:
                        if (isTap)
                        {
                            gameHours = GameHours.Flop;
                            isAtoB = false;
                            ControlState.timerTrademark = 0;
                        }
                        break;
                    // After a right answer or the help text, a tap starts the hide animation,
                    // which leads to a new deal.
                    case GameHours.GotIt:
                    case GameHours.Helping:
                        if (isTap)
                        {
                            gameHours = GameHours.OtherFlop;
                            isAtoB = false;
                            ControlState.timerTrademark = 0;
                        }
                        break;
                    // A tap during the hide animation skips it. The expression and message are
                    // cleared, NextProblem deals at once, and play goes straight to Gameing.
                    case GameHours.OtherFlop:
                        if (isTap)
                        {
                            gameHours = GameHours.Gameing;
                            if (expression.Count > 0)
                            {
                                expression.Clear();
                            }
                            message = string.Empty;
                            NextProblem(paramRandom);
                        }
                        break;
                    // A tap during the reveal animation also skips to Gameing, and NextProblem
                    // replaces the cards that were being shown with a new deal.
                    case GameHours.Flop:
                        if (isTap)
                        {
                            gameHours = GameHours.Gameing;
                            if (expression.Count > 0)
                            {
                                expression.Clear();
                            }
                            message = string.Empty;
                            NextProblem(paramRandom);
                        }
                        break;
                    case GameHours.Gameing:
                        if (isTap)
                        {
                            // Only the button for the open panel reacts, so a tap on the shared
                            // spot switches between the score and help panels.
                            switch (showMessage)
                            {
                                case ShowMessage.HelpMessage:
                                    if (matrixs["BackBtn"].Bounds.Contains(tempPoint))
                                    {
                                        showMessage = ShowMessage.ScoreMessage;
                                    }
                                    break;
                                case ShowMessage.ScoreMessage:
                                    if (matrixs["HelpBtn"].Bounds.Contains(tempPoint))
                                    {
                                        showMessage = ShowMessage.HelpMessage;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // With no tap, both buttons darken while a finger is held on the spot
                            // they share.
                            matrixs["BackBtn"].color = matrixs["HelpBtn"].color = getTouch.IsDown && matrixs["BackBtn"].Bounds.Contains(tempPoint) && matrixs["HelpBtn"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
                        }
                        // Scans every key. Slots 0 to 3 and buttons 4 to 7 carry the same cards,
                        // so tapping either one enters that card.
                        for (int i = 0; i < controlKeys.Count; i++)
                        {
                            // Keys whose KeyName text is empty are ignored.
                            if (!controlKeys[i].KeyName.Equals(string.Empty) && isTap && controlKeys[i].Bounds.Contains(tempPoint))
                            {
                                switch (controlKeys[i].keyName)
                                {
                                    case PuKePai._Ok:
                                        // Ok works only when all four cards are in the expression.
                                        // A null result from Calculate counts as an error and
                                        // clears the expression. A number that is not 24 also
                                        // counts as an error but keeps the expression so it can be
                                        // edited.
                                        if (isGo)
                                        {
                                            double? tempDouble = Calculator.Calculate(expressionStr);
                                            // Is24 lets a value such as 8 / (3 - 8 / 3), which
                                            // misses 24 by rounding, count as right.
                                            if (tempDouble.HasValue && Calculator.Is24(tempDouble.Value))
                                            {
                                                message = expressionStr + "=24";
                                                // Effects play only when the stored Sound value is
                                                // 0.
                                                if (IniData.GetValue("Sound") == 0) GameAudio.GetSoundEffect("Right").Play();
                                                gameHours = GameHours.GotIt;
                                                rightTime++;
                                                // Only ModeTime refills the clock on a right answer;
                                                // the other modes keep counting.
                                                switch (gameMode)
                                                {
                                                    case GameMode.ModeTime:
                                                        PlayerLife = 120000;
                                                        break;
                                                }
                                            }
                                            else if (tempDouble.HasValue)
                                            {
                                                if (IniData.GetValue("Sound") == 0) GameAudio.GetSoundEffect("Error").Play();
                                                message = expressionStr + "=" + tempDouble.Value;
                                                errorTime++;
                                            }
                                            else
                                            {
                                                expression.Clear();
                                                message = "Error";
                                                if (IniData.GetValue("Sound") == 0) GameAudio.GetSoundEffect("Error").Play();
                                                errorTime++;
                                            }
                                        }
                                        break;
                                    // Del removes the last key. If a message is showing, it is
                                    // rebuilt from the shorter expression, so a result or Error
                                    // line gives way to the current input.
                                    case PuKePai._Del:
                                        if (expression.Count > 0)
                                        {
                                            expression.RemoveAt(expression.Count - 1);
                                        }
                                        if (!message.Equals(string.Empty))
                                        {
                                            message = expressionStr;
                                        }
                                        break;
                                    // Clrscr empties both the expression and the message.
                                    case PuKePai._Clrscr:
                                        if (expression.Count > 0)
                                        {
                                            expression.Clear();
                                        }
                                        if (!message.Equals(string.Empty))
                                        {
                                            message = string.Empty;
                                        }
                                        break;
                                    // Next gives up on this deal without touching the counters and
                                    // runs the hide animation, which then deals anew.
                                    case PuKePai._Next:
                                        gameHours = GameHours.OtherFlop;
                                        isAtoB = false;
                                        ControlState.timerTrademark = 0;
                                        break;
                                    // Help shows Calculator.Answer in the Helping state. The next
                                    // tap moves on to a new deal, so the problem can't be finished
                                    // after asking.
                                    case PuKePai._Help:
                                        answer = "Answer:24=\n" + Calculator.Answer;
                                        gameHours = GameHours.Helping;
                                        break;
                                    default:
                                        // The first key is always taken, and an operator key is
                                        // always taken. After that, a card is taken only right
                                        // after an operator and only if it isn't already in the
                                        // expression. For example, after entering card 3 and +,
                                        // tapping 3 again does nothing and tapping 5 adds it.
                                        if (expression.Count == 0 || Calculator.IsOperator(controlKeys[i].KeyName))
                                            expression.Add(controlKeys[i].keyName);
                                        else
                                            if (Calculator.IsOperator(Calculator.NameToCtrl(expression[expression.Count - 1])) && !expression.Contains(controlKeys[i].keyName))
                                                expression.Add(controlKeys[i].keyName);
                                        // message mirrors the expression after every entry
                                        // attempt, even one that was refused.
                                        message = expressionStr;
                                        break;
                                }
                            }
                        }
                        break;
                    // A tap on the time-over screen moves on to the score screen.
                    case GameHours.TimeOver:
                        if (isTap)
                        {
                            gameHours = GameHours.YouWin;
                        }
                        break;
                    case GameHours.YouWin:
                        // Continue restarts through GameState.Mainbody_GameOver. To menu clears
                        // to the menu and sets Mainbody_GameOver as the next state.
                        if (isTap && matrixs["ContinueBtn"].Bounds.Contains(tempPoint))
                        {
                            Procedures.Goto(GameState.Mainbody_GameOver);
                        }
                        else if (isTap && matrixs["ToMenuBtn"].Bounds.Contains(tempPoint))
                        {
                            Procedures.Clrscr(GameState.MainMenu);
                            Procedures.ProceduresState = GameState.Mainbody_GameOver;
                        }
                        else
                        {
                            matrixs["ContinueBtn"].color = getTouch.IsDown && matrixs["ContinueBtn"].Bounds.Contains(tempPoint) && matrixs["ContinueBtn"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
                            matrixs["ToMenuBtn"].color = getTouch.IsDown && matrixs["ToMenuBtn"].Bounds.Contains(tempPoint) && matrixs["ToMenuBtn"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
                        }
                        break;
                }
            }
            #endregion

            #region ControlKeys Color
            // Recolors every key after input, so GetColor sees this frame's expression and state.
            for (int i = 0; i < controlKeys.Count; i++)
            {
                controlKeys[i].color = GetColor(getTouch, i, tempPoint);
            }
            #endregion
        }
        /// <summary>
        /// Renders one frame. Besides drawing, the Flop and OtherFlop branches advance gameHours
        /// when their animation finishes, and OtherFlop deals the next problem. Draw must therefore
        /// run each frame for those states to end, unless a tap skips them.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont spriteFont, Random paramRandom)
        {
            // The background is drawn first in every state.
            matrixs["BackGround"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            #region Exit
            // The exit overlay shows the OK and cancel buttons, the sound toggle and the current
            // score. The sound toggle's on mark appears only when Sound is 0.
            if (isExit)
            {
                matrixs["BackGround"].Draw(ControlState.TextureMatrix, new Point(542, 421), gameTime, spriteBatch, new Vector2(400f, 240f), Color.White, 0.6000006f);
                matrixs["ExitMessage"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                matrixs["OKBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                matrixs["EscBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);

                matrixs["SoundBG"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                matrixs["SoundMessage"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                if (IniData.GetValue("Sound") == 0)
                {
                    matrixs["SoundIsON"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch, matrixs["SoundBG"].color);
                }

                matrixs["YourScoreIs"].Draw(ControlState.TextureMatrix, new Point(40, 160), gameTime, spriteBatch, new Vector2(500f, 130f), Color.White, 7f / 10);
                Draw(spriteBatch, Score, new Point(300, 30), new Vector2(500f, 180f), tempNumMatrix, 7f / 10);
            }
            #endregion

            #region ShowMessage
            // The score panel shows rightTime and errorTime as digit tiles; the help panel shows
            // the help picture.
            switch (showMessage)
            {
                case ShowMessage.HelpMessage:
                    matrixs["HelpMessage"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["BackBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    break;
                case ShowMessage.ScoreMessage:
                default:
                    matrixs["ScoreMessage"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["HelpBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    Draw(spriteBatch, rightTime, new Point(150, 45), new Vector2(230f, 140f), tempNumMatrix, 2E-07f);
                    Draw(spriteBatch, errorTime, new Point(150, 45), new Vector2(230f, 200f), tempNumMatrix, 2E-07f);
                    break;
            }
            #endregion

            #region ShowGame or message
            switch (gameHours)
            {
                // Preparation draws the slots and buttons with _Null in place of the dealt cards,
                // then restores each keyName. The restore matters because Update and GetColor read
                // keyName, and the deal from InitGame must survive until play starts.
                case GameHours.Preparation:
                    PuKePai tempPuKePai;
                    for (int i = 0; i < 4; i++)
                    {
                        tempPuKePai = controlKeys[i].keyName;
                        controlKeys[i].keyName = PuKePai._Null;
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                        controlKeys[i].keyName = tempPuKePai;
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        tempPuKePai = controlKeys[i].keyName;
                        controlKeys[i].keyName = PuKePai._Null;
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                        controlKeys[i].keyName = tempPuKePai;
                    }
                    matrixs["Preparation"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["BackGround"].Draw(ControlState.TextureMatrix, matrixs["BackGround"].Side, gameTime, spriteBatch, matrixs["BackGround"].position, Color.White, 0.6000001f);
                    matrixs["Message"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    break;
                case GameHours.GotIt:
                    for (int i = 0; i < 4; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                    }
                    matrixs["GotIt"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["BackGround"].Draw(ControlState.TextureMatrix, matrixs["BackGround"].Side, gameTime, spriteBatch, matrixs["BackGround"].position, Color.White, 0.6000001f);
                    matrixs["Message"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    break;
                case GameHours.Flop:
                    // ShowFlop returns true once the widen phase ends; the input is then cleared
                    // and play starts.
                    if (ShowFlop(gameTime, spriteBatch))
                    {
                        if (expression.Count > 0)
                        {
                            expression.Clear();
                        }
                        message = string.Empty;
                        gameHours = GameHours.Gameing;
                    }
                    break;
                case GameHours.OtherFlop:
                    // When the hide animation ends, a new deal is made and the reveal animation
                    // starts with a reset phase flag and counter.
                    if (ShowOtherFlop(gameTime, spriteBatch))
                    {
                        gameHours = GameHours.Flop;
                        isAtoB = false;
                        ControlState.timerTrademark = 0;
                        NextProblem(paramRandom);
                    }
                    break;
                // Helping shows the cards and the answer text, scaled to fit a 250 by 120 box. The
                // scale is the smaller of 250 / width and 120 / height, so text 500 wide and 60
                // high is drawn at 0.5.
                case GameHours.Helping:
                    for (int i = 0; i < 4; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                    }
                    Vector2 tempAnswerVector2 = spriteFont.MeasureString(answer);
                    float tempFloat = 250f / tempAnswerVector2.X < 120f / tempAnswerVector2.Y ? 250f / tempAnswerVector2.X : 120f / tempAnswerVector2.Y;
                    spriteBatch.DrawString(spriteFont, answer, new Vector2(185.5f, 100f), new Color(160, 160, 160, 160), 0, tempAnswerVector2 / 2, tempFloat, SpriteEffects.None, 0.6000002f);
                    matrixs["BackGround"].Draw(ControlState.TextureMatrix, matrixs["BackGround"].Side, gameTime, spriteBatch, matrixs["BackGround"].position, Color.White, 0.6000001f);
                    matrixs["Message"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    break;
                // During play, only the cards and number buttons are drawn here. Function keys and
                // the message are drawn after the switch in every state.
                case GameHours.Gameing:
                    for (int i = 0; i < 4; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                    }
                    break;
                case GameHours.TimeOver:
                    for (int i = 0; i < 4; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                    }
                    matrixs["TimeOver"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["BackGround"].Draw(ControlState.TextureMatrix, matrixs["BackGround"].Side, gameTime, spriteBatch, matrixs["BackGround"].position, Color.White, 0.6000001f);
                    matrixs["Message"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    break;
                case GameHours.YouWin:
                    for (int i = 0; i < 4; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White);
                    }
                    for (int i = 4; i < 8; i++)
                    {
                        controlKeys[i].Draw(gameTime, spriteBatch, tempNumMatrix);
                    }
                    // The score screen draws Score and the two buttons that Update tests for
                    // Continue and To menu.
                    Draw(spriteBatch, Score, new Point(400, 44), new Vector2(400f, 265f), tempNumMatrix, 0.6000005f);
                    matrixs["YourScoreIs"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);

                    matrixs["ContinueBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["ToMenuBtn"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
                    matrixs["BackGround"].Draw(ControlState.TextureMatrix, new Point(400, 340), gameTime, spriteBatch, new Vector2(400f, 240f), Color.White, 0.6000003f);
                    break;
            }
            #endregion

            #region controlKeys
            // Time is shown in whole seconds, truncated by integer division: 119999 ms shows as
            // 119.
            Draw(spriteBatch, PlayerLife / 1000, new Point(120, 30), new Vector2(120f, 68f), tempNumMatrix, 2E-07f);
            ControlState.BackGroundMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            // Function keys 8 onward are drawn in every state from the card-tile table.
            for (int i = 8; i < controlKeys.Count; i++)
            {
                controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix);
            }
            // The message is scaled to fit 395 by 80, in the same way as the help text.
            Vector2 tempMessageVector2 = spriteFont.MeasureString(message);
            float tempFloat3 = 395f / tempMessageVector2.X < 80f / tempMessageVector2.Y ? 395f / tempMessageVector2.X : 80f / tempMessageVector2.Y;
            spriteBatch.DrawString(spriteFont, message, new Vector2(547.5f, 202f), new Color(160, 160, 160, 160), 0, tempMessageVector2 / 2, tempFloat3, SpriteEffects.None, 0.6f);

            #endregion

        }
        #region other
        /// <summary>
        /// Guide calls this when the message box closes. Button 0 clears to the main menu, button 1
        /// closes the overlay, and a dismissed box (null) leaves the overlay open.
        /// </summary>
        private void RespCallback(IAsyncResult asynchronousResult)
        {
            int? response = Guide.EndShowMessageBox(asynchronousResult);
            if (response.HasValue)
            {
                switch (response.Value)
                {
                    case 0:
                        Procedures.Clrscr(GameState.MainMenu);
                        break;
                    case 1:
                        isExit = false;
                        break;
                }
            }
        }
        /// <summary>
        /// Handles the overlay buttons. Cancel hides it, OK leaves to the game-over state, and the
        /// sound button flips the stored setting between 0 (on) and 1.
        /// </summary>
        private void Exiting(bool isTap, bool IsDown, Point tempPoint)
        {
            // Taps are tested on cancel first, then on OK. With no tap on either, each darkens
            // while held under a finger.
            if (isTap && matrixs["EscBtn"].Bounds.Contains(tempPoint))
            {
                isExit = false;
            }
            else if (isTap && matrixs["OKBtn"].Bounds.Contains(tempPoint))
            {
                Procedures.Goto(GameState.Mainbody_GameOver);
            }
            else
            {
                matrixs["OKBtn"].color = IsDown && matrixs["OKBtn"].Bounds.Contains(tempPoint) && matrixs["OKBtn"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
                matrixs["EscBtn"].color = IsDown && matrixs["EscBtn"].Bounds.Contains(tempPoint) && matrixs["EscBtn"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
            }

            // The sound toggle is tested separately, so it works whatever the other buttons did
            // this frame.
            if (isTap && matrixs["SoundBG"].Bounds.Contains(tempPoint))
            {
                IniData.SetValue("Sound", IniData.GetValue("Sound") == 0 ? 1 : 0);
            }
            else
            {
                matrixs["SoundBG"].color = IsDown && matrixs["SoundBG"].Bounds.Contains(tempPoint) ? Color.Black : Color.White;
            }
        }
        /// <summary>
        /// Reveal animation, one step per call. For each card slot the saved width is narrowed by
        /// the shared counter. In the first phase the slot and its button are drawn with _Null and
        /// the counter rises. Once the counter passes the width, the phase flag flips, and later
        /// draws show the real card while the counter falls back. Returns true once the second
        /// phase brings the counter to 0 or below.
        /// </summary>
        private bool ShowFlop(GameTime gameTime, SpriteBatch spriteBatch)
        {
            bool IsGo = false;
            int tempInt = 0;
            PuKePai tempPuKePai;
            for (int i = 0; i < 4; i++)
            {
                tempPuKePai = PuKePai._Null;
                // The slot's side is narrowed only for this draw and restored afterwards, so the
                // stored size never changes.
                tempInt = controlKeys[i].side.X;
                controlKeys[i].side.X -= ControlState.timerTrademark;
                if (!isAtoB)
                {
                    tempPuKePai = controlKeys[i].keyName;
                    // keyName is blanked only around the draw and restored right after, which
                    // keeps the deal intact.
                    controlKeys[i + 4].keyName = controlKeys[i].keyName = PuKePai._Null;
                }
                controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White, controlKeys[i].side);
                controlKeys[i + 4].Draw(gameTime, spriteBatch, tempNumMatrix);
                // The counter moves once per card, so it changes by four each frame and the four
                // cards are drawn at slightly different widths.
                if (isAtoB)
                {
                    ControlState.timerTrademark--;
                }
                else
                {
                    controlKeys[i + 4].keyName = controlKeys[i].keyName = tempPuKePai;
                    ControlState.timerTrademark++;
                    // For example, with width 70 the first phase ends on the step where the
                    // counter reaches 71.
                    isAtoB = ControlState.timerTrademark > tempInt;
                }
                controlKeys[i].side.X = tempInt;
            }
            IsGo = isAtoB && ControlState.timerTrademark <= 0;
            return IsGo;
        }
        /// <summary>
        /// Hide animation, the reverse of ShowFlop. The real cards narrow first while the counter
        /// rises, and once it reaches the width the slots widen back showing _Null. It ends under
        /// the same test as ShowFlop, and Draw then deals the next problem.
        /// </summary>
        private bool ShowOtherFlop(GameTime gameTime, SpriteBatch spriteBatch)
        {
            bool IsGo = false;
            int tempInt = 0;
            PuKePai tempPuKePai;
            for (int i = 0; i < 4; i++)
            {
                tempPuKePai = PuKePai._Null;
                tempInt = controlKeys[i].side.X;
                controlKeys[i].side.X -= ControlState.timerTrademark;
                if (isAtoB)
                {
                    tempPuKePai = controlKeys[i].keyName;
                    controlKeys[i + 4].keyName = controlKeys[i].keyName = PuKePai._Null;
                }
                controlKeys[i].Draw(gameTime, spriteBatch, tempPuKePaiMatrix, Color.White, controlKeys[i].side);
                controlKeys[i + 4].Draw(gameTime, spriteBatch, tempNumMatrix);
                if (isAtoB)
                {
                    controlKeys[i + 4].keyName = controlKeys[i].keyName = tempPuKePai;
                    ControlState.timerTrademark--;
                }
                else
                {
                    ControlState.timerTrademark++;
                    // Uses >= where ShowFlop uses >, so with width 70 this phase ends at 70.
                    isAtoB = ControlState.timerTrademark >= tempInt;
                }
                controlKeys[i].side.X = tempInt;
            }
            IsGo = isAtoB && ControlState.timerTrademark <= 0;
            return IsGo;
        }
        /// <summary>
        /// Draws a number as digit tiles fitted inside paramSide and centered on paramPosition.X.
        /// Pass one sums the tile widths and takes the tallest height, and the scale is the smaller
        /// of the two fit ratios. For example, 300 in a 400 by 44 box uses three 48 by 48 tiles,
        /// 144 wide, so the scale is min(400/144, 44/48) = 0.917 and the drawing spans 132 px
        /// starting at X - 66.
        /// </summary>
        private void Draw(SpriteBatch spriteBatch, double paramNumber, Point paramSide, Vector2 paramPosition, Dictionary<char, Rectangle> paramNumMatrix, float paramLayerDepth)
        {
            float sumWidth = 0;
            float sumHeight = 0;
            // The text is the double's ToString output, so a fractional score prints with a point,
            // and each character must be in paramNumMatrix.
            string str = paramNumber.ToString();
            for (int i = 0; i < str.Length; i++)
            {
                char tempChar = str[i];
                sumWidth += paramNumMatrix[tempChar].Width;
                sumHeight = sumHeight < paramNumMatrix[tempChar].Height ? paramNumMatrix[tempChar].Height : sumHeight;
            }
            float changeProportion = (float)paramSide.X / sumWidth < (float)paramSide.Y / sumHeight ? (float)paramSide.X / sumWidth : (float)paramSide.Y / sumHeight;
            sumWidth *= changeProportion;
            sumHeight *= changeProportion;
            Vector2 tempVector2 = new Vector2(paramPosition.X - sumWidth / 2, paramPosition.Y);
            str = paramNumber.ToString();
            for (int i = 0; i < str.Length; i++)
            {
                char tempChar = str[i];
                // Each tile is drawn around its own center, so the pen advances half a scaled
                // width before the tile and half after.
                tempVector2.X += changeProportion * paramNumMatrix[tempChar].Width / 2;
                spriteBatch.Draw(ControlState.TextureMatrix, tempVector2, paramNumMatrix[tempChar], Color.White, 0, new Vector2(paramNumMatrix[tempChar].Width / 2, paramNumMatrix[tempChar].Height / 2), changeProportion, SpriteEffects.None, paramLayerDepth);
                tempVector2.X += changeProportion * paramNumMatrix[tempChar].Width / 2;
            }
        }

        /// <summary>
        /// Clears the expression and message, then deals four distinct cards to slots 0 to 3 and
        /// copies each to buttons 4 to 7. It retries until Calculator.IsCanTo24 accepts the four
        /// values.
        /// </summary>
        private void NextProblem(Random paramRandom)
        {
            double[] tempNumbers = new double[4];
            expression.Clear();
            message = string.Empty;
            do
            {
                for (int i = 0; i < 4; i++)
                {
                    // Removing the picked card keeps later picks in this deal from repeating it.
                    int tempRandomInt = paramRandom.Next(puKePaiList.Count);
                    controlKeys[i + 4].keyName = controlKeys[i].keyName = puKePaiList[tempRandomInt];
                    puKePaiList.RemoveAt(tempRandomInt);
                }
                for (int i = 0; i < 4; i++)
                {
                    // The KeyName text is parsed as the card's number. On failure TryParse leaves
                    // 0 and message becomes "Error".
                    if (!double.TryParse(controlKeys[i].KeyName, out tempNumbers[i]))
                    {
                        message = "Error";
                    }
                    // Each card goes back to the deck at once, so every retry and every later deal
                    // draws from all 52.
                    puKePaiList.Add(controlKeys[i].keyName);
                }
            } while (!Calculator.IsCanTo24(tempNumbers));
        }
        /// <summary>
        /// Returns Black to mark a key as pressed or unavailable, and White otherwise; all four
        /// tests apply only in Gameing. A key is Black while held under the finger, when it is a
        /// card already in the expression, when it is Del or Clrscr with nothing to clear, or when
        /// it is Ok before all four cards are entered.
        /// </summary>
        private Color GetColor(GetTouch paramGetTouch, int index, Point paramPoint)
        {
            if (((paramGetTouch.IsDown && controlKeys[index].Bounds.Contains(paramPoint)) ||
                        (!Calculator.IsOperator(Calculator.NameToCtrl(controlKeys[index].keyName)) && expression.Contains(controlKeys[index].keyName)) ||
                        ((controlKeys[index].keyName.Equals(PuKePai._Del) || controlKeys[index].keyName.Equals(PuKePai._Clrscr)) && message.Equals(string.Empty) && expression.Count <= 0) ||
                        (controlKeys[index].keyName.Equals(PuKePai._Ok) && !isGo)) && gameHours == GameHours.Gameing)
            {
                return Color.Black;
            }
            else
            {
                return Color.White;
            }
        }
        /// <summary>
        /// 计时器
        /// </summary>
        private void TimeTicked(GameTime gameTime)
        {
            // Moves the clock for the mode. In the non-playing states other than Flop, the current
            // gap is carried forward unchanged, so time is held still while messages or the hide
            // animation show.
            switch (gameMode)
            {
                case GameMode.LookTime:
                    // Holds the used time: beginTime moves so that endTime minus beginTime stays
                    // the same.
                    if (GameHours.Gameing != gameHours && GameHours.Flop != gameHours)
                    {
                        beginTime = DateTime.Now - (endTime - beginTime);
                    }
                    if (PlayerLife + gameTime.ElapsedGameTime.Milliseconds > int.MaxValue)
                    {
                        gameHours = GameHours.TimeOver;
                    }
                    else if (rightTime >= 10)
                    {
                        // LookTime has no time limit of its own; ten right answers end it as a
                        // win.
                        gameHours = GameHours.YouWin;
                    }
                    else
                    {
                        // Advances the count-up by moving endTime to now.
                        endTime = DateTime.Now;
                    }
                    break;
                case GameMode.LossTime:
                case GameMode.ModeTime:
                    // Holds the time left: endTime moves to now plus the remaining gap.
                    if (GameHours.Gameing != gameHours && GameHours.Flop != gameHours)
                    {
                        endTime = DateTime.Now.Add(endTime - beginTime);
                    }
                    // Ends the round when this frame's elapsed time would use up what is left.
                    if (PlayerLife - gameTime.ElapsedGameTime.Milliseconds <= 0)
                    {
                        gameHours = GameHours.TimeOver;
                    }
                    else
                    {
                        // Otherwise the countdown advances by moving beginTime to now. For
                        // example, with endTime 120000 ms ahead, a frame 16 ms later leaves 119984
                        // ms.
                        beginTime = DateTime.Now;
                    }
                    break;
            }
        }
        #endregion
    }
}
