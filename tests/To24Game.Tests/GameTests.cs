/*
 * Plays the game's jobs through its real loop: each test hands Play a local iterator that taps
 * fixed screen points, holds Back, waits for states or fields, and asserts on GameState, on
 * GameMain fields read by reflection, on stored settings and score tables and on the console
 * output. Lines of the input string answer the game's boxes in the order they open, an empty line
 * cancelling a box. Assertions written after Play run once the game has quit. Tests run one after
 * another, since the game, TouchPanel and console are shared by the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using DalviVik;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Xunit;
using static To24Game.Tests.Driver;
using static To24Game.Tests.Play;

namespace To24Game.Tests
{
    /// <summary>
    /// The game's jobs, played through its own loop with touches, the Back key and console answers.
    /// </summary>
    public class GameTests
    {
        [Fact]
        public void Job01_LogoShowsTwoSecondsThenMainMenu()
        {
            // Started on the script's first frame, while the logo already shows, so the time
            // measured covers nearly the whole logo; 1800 to 4000 ms leaves slack around two
            // seconds.
            Stopwatch clock = new Stopwatch();
            Play(game => Script());
            IEnumerable Script()
            {
                Assert.Equal(GameState.LogoDisplay, Procedures.ProceduresState);
                clock.Start();
                yield return State(GameState.MainMenu);
                Assert.InRange(clock.ElapsedMilliseconds, 1800, 4000);
            }
        }

        [Fact]
        public void Job02_MainMenuReachesEachScreenAndExitQuits()
        {
            // Stays true because Exit stops the loop before the script resumes after Frames(10);
            // reaching the next line would mean Exit did not quit.
            bool quit = true;
            Play(game => Script());
            IEnumerable Script()
            {
                yield return State(GameState.MainMenu);
                yield return Tap(StartButton);
                Assert.Equal(GameState.HardenessMenu, Procedures.ProceduresState);
                yield return Tap(LevelBack);
                yield return Tap(ScoreButton);
                Assert.Equal(GameState.ScoreMenu, Procedures.ProceduresState);
                // These bare coordinates bring the score and about screens back to the main menu,
                // which the following taps on main-menu buttons need.
                yield return Tap(720, 400);
                yield return Tap(AboutButton);
                Assert.Equal(GameState.AboutMenu, Procedures.ProceduresState);
                yield return Tap(640, 400);
                Assert.Equal(GameState.MainMenu, Procedures.ProceduresState);
                yield return Tap(ExitButton);
                yield return Frames(10);
                quit = false;
            }
            Assert.True(quit);
        }

        [Fact]
        public void Job03_LevelMenuStartsEachModeWithItsClock()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return State(GameState.MainMenu);
                yield return Tap(StartButton);
                // Each tuple holds the level button, the mode it must start and the range of
                // PlayerLife just after the start: ModeTime within a second of 120000, LossTime of
                // 300000, LookTime of 0.
                foreach (var (button, mode, low, high) in new[] { (LossTime, GameMode.LossTime, 299000, 300000),
                    (ModeTime, GameMode.ModeTime, 119000, 120000), (LookTime, GameMode.LookTime, 0, 1000) })
                {
                    yield return Tap(button);
                    yield return State(GameState.MainGame);
                    Assert.Equal(mode, Body(game).gameMode);
                    Assert.InRange(Field<int>(game, "PlayerLife"), low, high);
                    // Score 0: no name is asked.
                    yield return EndByOverlay();
                }
                yield return Tap(LevelBack);
                Assert.Equal(GameState.MainMenu, Procedures.ProceduresState);
            }
        }

        [Fact]
        public void Job04_SoundSwitchGatesSoundsAndOutlivesRestart()
        {
            // Each console line answers the next box: the two empty ones cancel boxes so the
            // overlay stays for the sound taps, and "1" answers a later box, leading to the main
            // menu.
            Play(game => Script(game), "\n\n1\n");
            IEnumerable Script(GameMain game)
            {
                yield return State(GameState.MainMenu);
                yield return Tap(StartButton);
                // In this game a stored Sound of 1 silences effects: with it the Error effect is
                // not playing after a wrong answer, and once the overlay switch sets 0 it plays.
                yield return Tap(LevelSound);
                Assert.Equal(1, IniData.GetValue("Sound"));
                yield return Tap(ModeTime);
                yield return State(GameState.MainGame);
                yield return Tap(400, 200);
                yield return Tap(400, 200);
                yield return Wrong(game);
                Assert.NotEqual(SoundState.Playing, GameAudio.GetSoundEffect("Error").State);
                yield return PressBack();
                yield return Until(() => !Guide.IsVisible);
                yield return Tap(OverlaySound);
                Assert.Equal(0, IniData.GetValue("Sound"));
                yield return Tap(OverlayEsc);
                // Clears the expression left by the first wrong answer before entering another.
                yield return Key(game, "Clrcsr");
                yield return Wrong(game);
                Assert.Equal(SoundState.Playing, GameAudio.GetSoundEffect("Error").State);
                yield return PressBack();
                yield return Until(() => !Guide.IsVisible);
                // Switches sound back off, so 1 is the value that must be saved.
                yield return Tap(OverlaySound);
                yield return PressBack();
                yield return PressBack();
                yield return State(GameState.MainMenu);
                yield return Tap(ExitButton);
                yield return Frames(10);
            }
            // A new start loads the settings again, as ControlState's static constructor does.
            IniData.Clrscr();
            // Reloading the settings file after the game has quit shows the switch was written to
            // storage, not only held in memory.
            Assert.True(IniData.InitLoad("TFtest"));
            Assert.Equal(1, IniData.GetValue("Sound"));
        }

        [Fact]
        public void Job05_RightWrongAndBadExpressionsAreCounted()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return Start(ModeTime);
                // The first four keys are the dealt cards, and the deal must be solvable.
                Assert.True(Calculator.IsCanTo24(Keys(game).Take(4).Select(k => double.Parse(k.KeyName)).ToArray()));
                yield return Wrong(game);
                Assert.Equal(1, Field<int>(game, "errorTime"));
                Assert.Contains("=", Field<string>(game, "message"));
                // Del takes the last token, Clrscr the rest.
                yield return Key(game, "Back");
                // Wrong entered seven tokens; Back leaves six.
                Assert.Equal(6, Field<List<PuKePai>>(game, "expression").Count);
                yield return Key(game, "Clrcsr");
                Assert.Empty(Field<List<PuKePai>>(game, "expression"));
                // An open bracket left at the end cannot be evaluated.
                for (int slot = 0; slot < 4; slot++)
                {
                    // Builds card + card + card + card ( , ending on an open bracket.
                    yield return Card(game, slot);
                    yield return Key(game, slot < 3 ? "+" : "(");
                }
                yield return Key(game, "=");
                Assert.Equal("Error", Field<string>(game, "message"));
                Assert.Equal(2, Field<int>(game, "errorTime"));
                yield return Solve(game);
                Assert.EndsWith("=24", Field<string>(game, "message"));
                Assert.Equal(GameHours.GotIt, Field<GameHours>(game, "gameHours"));
                Assert.Equal(1, Field<int>(game, "rightTime"));
                // A right answer leaves the ModeTime clock within a second of its start value.
                Assert.InRange(Field<int>(game, "PlayerLife"), 119000, 120000);
                // 3, 3, 8, 8 make 24 only as 8/(3-(8/3)), whose division misses 24 by rounding.
                yield return Tap(400, 200);
                yield return Tap(400, 200);
                yield return Until(() => Field<GameHours>(game, "gameHours") == GameHours.Gameing);
                PuKePai[] cards = { PuKePai.HX3, PuKePai.HT3, PuKePai.HX8, PuKePai.HT8 };
                // Keys 0 to 7 get 3, 3, 8, 8 twice over, through i % 4.
                for (int i = 0; i < 8; i++)
                    Keys(game)[i].keyName = cards[i % 4];
                Assert.True(Calculator.IsCanTo24(new double[] { 3, 3, 8, 8 }));
                // In doubles 8/3 is 2.6666666666666665, 3 minus that is about 0.33333333333333348,
                // and 8 divided by it about 23.999999999999989, so "=24" shows only if the game
                // allows a small error.
                yield return Solve(game);
                Assert.EndsWith("=24", Field<string>(game, "message"));
                Assert.Equal(2, Field<int>(game, "rightTime"));
            }
        }

        [Fact]
        public void Job06_NextDealsAnewHelpShowsTheAnswerPanelToggles()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return Start(LossTime);
                yield return Tap(PanelButton);
                Assert.Equal(ShowMessage.HelpMessage, Field<ShowMessage>(game, "showMessage"));
                yield return Tap(PanelButton);
                Assert.Equal(ShowMessage.ScoreMessage, Field<ShowMessage>(game, "showMessage"));
                // Read before pressing Help, so the shown text can be compared with the
                // calculator's answer for this deal.
                string answer = Calculator.Answer;
                yield return Key(game, "Help");
                Assert.Equal(GameHours.Helping, Field<GameHours>(game, "gameHours"));
                Assert.Equal("Answer:24=\n" + answer, Field<string>(game, "answer"));
                yield return Tap(400, 200);
                yield return Until(() => Field<GameHours>(game, "gameHours") == GameHours.Gameing);
                // The deal is kept to show Next replaces it; the sum of the counters shows Next
                // counts neither a right nor a wrong answer.
                PuKePai[] cards = Keys(game).Take(4).Select(k => k.keyName).ToArray();
                yield return Key(game, "Next");
                Assert.Equal(GameHours.OtherFlop, Field<GameHours>(game, "gameHours"));
                yield return Until(() => Field<GameHours>(game, "gameHours") == GameHours.Gameing);
                Assert.NotEqual(cards, Keys(game).Take(4).Select(k => k.keyName).ToArray());
                Assert.Equal(0, Field<int>(game, "rightTime") + Field<int>(game, "errorTime"));
            }
        }

        [Fact]
        public void Job07_GameEndsWhenTheClockRunsOutThenContinueOrToMenu()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                foreach (bool toMenu in new[] { false, true })
                {
                    yield return Start(ModeTime);
                    // Half a second left on the clock.
                    Set(Body(game), "endTime", DateTime.Now.AddMilliseconds(500));
                    yield return Until(() => Field<GameHours>(game, "gameHours") == GameHours.TimeOver);
                    yield return Tap(400, 200);
                    Assert.Equal(GameHours.YouWin, Field<GameHours>(game, "gameHours"));
                    // Continue goes to the level menu, the other button to the main menu; from the
                    // level menu LevelBack returns to the main menu, so the next Start begins
                    // there.
                    yield return Tap(toMenu ? ToMenu : Continue);
                    yield return Frames(1);
                    Assert.Equal(toMenu ? GameState.MainMenu : GameState.HardenessMenu, Procedures.ProceduresState);
                    if (!toMenu)
                        yield return Tap(LevelBack);
                }
            }
        }

        [Fact]
        public void Job07_LookTimeEndsAfterTenRightAnswers()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return Start(LookTime);
                // Each round solves the deal and taps the middle twice, as after the right answer
                // in Job05, until ten right answers end the mode.
                for (int i = 0; i < 10; i++)
                {
                    yield return Solve(game);
                    yield return Tap(400, 200);
                    yield return Tap(400, 200);
                }
                Assert.Equal(GameHours.YouWin, Field<GameHours>(game, "gameHours"));
                Assert.InRange(Body(game).Score, 1000, 1200);
            }
        }

        [Fact]
        public void Job08_HighScoreAsksForANameFiltersItAndStoresItInRank()
        {
            // Declared outside the script so the stored table can be checked after the game quits.
            Score table = new Score(6);
            // The empty first line cancels the first box that reads input, and the name line
            // answers the next one.
            string output = Play(game => Script(game), "\nBob the #1 player!\n");
            IEnumerable Script(GameMain game)
            {
                Score old = new Score(6);
                old.PlayerName[0] = "Ann";
                old.PlayerScore[0] = 300;
                old.PlayerName[1] = "Cy";
                old.PlayerScore[1] = 50;
                ScoreData.SaveHighscore(old, "ModeTime");
                yield return Start(ModeTime);
                yield return Solve(game);
                yield return EndByOverlay();
                yield return Until(() => !Guide.IsVisible);
                ScoreData.LoadHighscore(ref table, "ModeTime");
            }
            Assert.Contains("新记录诞生啦!", output);
            // The name is cut to ten characters and its space and '#' become '?': "Bob the #1"
            // turns into "Bob?the??1", ranked by its 100 points between 300 and 50.
            Assert.Equal(new[] { "Ann", "Bob?the??1", "Cy", "", "", "" }, table.PlayerName);
            Assert.Equal(new double[] { 300, 100, 50, 0, 0, 0 }, table.PlayerScore);
        }

        [Fact]
        public void Job09_ScoreTableShowsStoredScoresInThePanelAndTabsSwitchMode()
        {
            Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                Score stored = new Score(6);
                stored.PlayerName[0] = "Ann";
                stored.PlayerScore[0] = 300;
                stored.PlayerName[1] = "Bob";
                stored.PlayerScore[1] = 100;
                ScoreData.SaveHighscore(stored, "ModeTime");
                yield return State(GameState.MainMenu);
                yield return Tap(ScoreButton);
                ControlState control = Get<ControlState>(game, "controlState");
                ScoreMenu menu = Get<ScoreMenu>(control, "scoreMenu");
                Assert.Equal(GameMode.ModeTime, Get<GameMode>(menu, "gameMode"));
                // Only text has pixels (the art is blank). The scores stand right of the names, on
                // the rows of Ann and Bob, inside the message panel (x 129 to 671).
                SpriteFont font = Get<SpriteFont>(control, "spriteFont");
                // Render draws the menu into an 800x480 array indexed [x, y].
                Color[,] pixels = LibraryTests.Render(game.GraphicsDevice,
                    batch => menu.Draw(new GameTime(), batch, font), 800, 480);
                // Rows start at y 220 and are 0.85 line spacings apart: with a LineSpacing of 20 a
                // pixel at y 240 falls in row (240 - 220) / 17 = 1, Bob's.
                float row = font.LineSpacing * 0.85f;
                bool[] rowsWithScore = new bool[6];
                // Scanning from x 400 skips the names on the left, so only score digits are
                // counted.
                for (int x = 400; x < 800; x++)
                    for (int y = 220; y < 220 + 6 * row; y++)
                        if (pixels[x, y].A > 0)
                        {
                            Assert.InRange(x, 400, 671);
                            rowsWithScore[(int)((y - 220) / row)] = true;
                        }
                Assert.Equal(new[] { true, true, false, false, false, false }, rowsWithScore);
                // The tabs lie along y 120: left LossTime, right LookTime, middle ModeTime.
                yield return Tap(250, 120);
                Assert.Equal(GameMode.LossTime, Get<GameMode>(menu, "gameMode"));
                yield return Tap(550, 120);
                Assert.Equal(GameMode.LookTime, Get<GameMode>(menu, "gameMode"));
                yield return Tap(400, 120);
                Assert.Equal(GameMode.ModeTime, Get<GameMode>(menu, "gameMode"));
            }
        }

        [Fact]
        public void Job10_BackKeyOpensTheExitOverlayAndItsBoxOnce()
        {
            // The empty line cancels the first Back's box and "1" answers the second, which leaves
            // for the main menu.
            string output = Play(game => Script(game), "\n1\n");
            IEnumerable Script(GameMain game)
            {
                yield return Start(ModeTime);
                yield return PressBack();
                Assert.True(Field<bool>(game, "isExit"));
                Assert.Equal(GameState.MainGame, Procedures.ProceduresState);
                yield return Until(() => !Guide.IsVisible);
                // The box was cancelled: the overlay stays and its Esc resumes.
                yield return Tap(OverlayEsc);
                Assert.False(Field<bool>(game, "isExit"));
                yield return PressBack();
                yield return State(GameState.MainMenu);
            }
            // Splitting gives one more part than the text occurs, so 2 means the box was shown
            // once per Back press.
            Assert.Equal(2, output.Split("现在退出将结束游戏").Length - 1);
        }

        [Fact]
        public void Job11_AboutScreenUpdateCheckAndWebPage()
        {
            // Port 0 lets the system pick a free port; http_proxy then routes the game's web
            // request to this listener.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
            List<string> requests = new List<string>();
            string output = Play(game => Script(game), "\n");
            IEnumerable Script(GameMain game)
            {
                yield return State(GameState.MainMenu);
                yield return Tap(AboutButton);
                foreach (string reply in new[] { "1", "0" })
                {
                    // Accepting is armed before the tap, and the answer, "1" then "0", is sent on
                    // a pool thread while the script waits for it.
                    var answered = server.AcceptTcpClientAsync().ContinueWith(t => Answer(t.Result, reply, requests));
                    yield return Tap(640, 260);
                    yield return Until(() => answered.IsCompleted);
                    // Frames for the game to read the reply and print its result before the next
                    // round.
                    yield return Frames(15);
                }
                yield return Until(() => !Guide.IsVisible);
                yield return Tap(640, 120);
                yield return Tap(640, 400);
                Assert.Equal(GameState.MainMenu, Procedures.ProceduresState);
            }
            server.Stop();
            // Through a proxy the request line carries the full URL, so the host and the Versin
            // query can be checked.
            Assert.All(requests, r => Assert.StartsWith("GET http://www.studio.example:8099/index.aspx?Versin=1.1", r));
            Assert.Contains("MarketplaceDetailTask: open the store page of Applications YOUR_APP_ID", output);
            Assert.Contains("Already is the latest version", output);
            Assert.Contains("WebBrowserTask: open http://www.studio.example/", output);
        }

        /// <summary>
        /// Runs on a pool thread per request; the lock guards the list the test thread reads after
        /// Play.
        /// </summary>
        static void Answer(TcpClient client, string reply, List<string> requests)
        {
            using (client)
            {
                System.IO.StreamReader reader = new System.IO.StreamReader(client.GetStream());
                lock (requests)
                    requests.Add(reader.ReadLine());
                while (!string.IsNullOrEmpty(reader.ReadLine())) ;
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\n" + reply);
                client.GetStream().Write(response, 0, response.Length);
            }
        }

        [Fact]
        public void Job12_AdShownWhilePlayingHiddenAtTheEnd()
        {
            string output = Play(game => Script(game));
            IEnumerable Script(GameMain game)
            {
                yield return Start(ModeTime);
                yield return EndByOverlay();
            }
            // The hiding line must come after a shown line; (.|\n)* spans whatever lies between.
            Assert.Matches("Ad: shown[^\\n]*\\n(.|\\n)*Ad: hidden", output);
        }

        [Fact]
        public void Job13_MusicPlayingAtTheEndOfTheLogoIsPausedByTheFirstButton()
        {
            string output = Play(game => Script(game), "1\n");
            IEnumerable Script(GameMain game)
            {
                // Music starts before the logo ends; the input "1" answers the box the game opens
                // about the playing music, after which it is paused.
                MediaPlayer.Play(Song.FromUri("Music", new Uri(System.IO.Path.Combine(AppContext.BaseDirectory, "Music.ogg"))));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                yield return State(GameState.MainMenu);
                yield return Until(() => !Guide.IsVisible);
                Assert.Equal(MediaState.Paused, MediaPlayer.State);
                // Stopped so the music does not carry into later tests in the same process.
                MediaPlayer.Stop();
            }
            Assert.Contains("当前正在播放音乐", output);
        }
    }
}
