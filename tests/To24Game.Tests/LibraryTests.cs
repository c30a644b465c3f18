/*
 * Exercises the library's screen history, settings and score files, audio names, touch reader,
 * sprite-sheet frames, tile map, line drawing and buttons as xUnit facts. Facts without a screen
 * call the static APIs directly and compare what they return. Facts that draw or read touches
 * build a Screen and hand OnScreen an iterator script that Run enumerates against it; drawing goes
 * through Render, which turns a render target into a Color grid indexed [x, y]. Sheet supplies a
 * known 8x8 texture whose four 4x4 quadrants have different colours, so one sampled pixel shows
 * which tile or frame was drawn.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Threading.Tasks;
using DalviVik;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using PhoneStubs;
using Xunit;
using static To24Game.Tests.Driver;

namespace To24Game.Tests
{
    /// <summary>
    /// The library's public calls (jobs 14-22) and the rules they rest on.
    /// </summary>
    public class LibraryTests
    {
        /// <summary>
        /// A window with a graphics device, for the calls that draw or read touches.
        /// </summary>
        class Screen : Game
        {
            public Screen()
            {
                // Creating a GraphicsDeviceManager with the game registers it as the game's device
                // service, which is what gives the game a GraphicsDevice; the instance does not
                // need to be kept in a field.
                new GraphicsDeviceManager(this);
            }
        }

        /// <summary>
        /// The script is an iterator, so none of its body, including any GraphicsDevice use, runs
        /// here; it runs only as Run enumerates it.
        /// </summary>
        static void OnScreen(Func<Screen, IEnumerable> script)
        {
            Screen screen = new Screen();
            Run(screen, script(screen));
        }

        /// <summary>
        /// A 8x8 sheet of four 4x4 tiles: red, green / blue, yellow.
        /// </summary>
        static readonly Color[] TileColors = { Color.Red, Color.Lime, Color.Blue, Color.Yellow };

        /// <summary>
        /// Builds the texture that the drawing facts sample, so that each quadrant can be told
        /// apart by colour.
        /// </summary>
        static Texture2D Sheet(GraphicsDevice device)
        {
            Color[] pixels = new Color[64];
            // Pixel i sits at row i/8 and column i%8. i%8/4 picks the left (0) or right (1) half,
            // and i/32*2 adds 2 for the bottom half, so the quadrants get TileColors 0 to 3. For
            // example, i=45 is row 5, column 5: 5/4 = 1, 45/32*2 = 2, index 3, yellow.
            for (int i = 0; i < 64; i++)
                pixels[i] = TileColors[i % 8 / 4 + i / 32 * 2];
            Texture2D sheet = new Texture2D(device, 8, 8);
            // SetData fills the texture row by row, matching the index order used above.
            sheet.SetData(pixels);
            return sheet;
        }

        /// <summary>
        /// Draws into a render target (100x100 unless given) and reads its pixels back.
        /// </summary>
        internal static Color[,] Render(GraphicsDevice device, Action<SpriteBatch> draw, int width = 100, int height = 100)
        {
            RenderTarget2D target = new RenderTarget2D(device, width, height);
            device.SetRenderTarget(target);
            // Clearing to Transparent means that any pixel nothing drew reads back as
            // Color.Transparent, which the facts assert for empty areas.
            device.Clear(Color.Transparent);
            SpriteBatch batch = new SpriteBatch(device);
            // PointClamp sampling keeps scaled-up 4x4 tiles as hard-edged blocks of the exact
            // sheet colour, so the facts can compare single pixels for equality.
            batch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, SamplerState.PointClamp);
            draw(batch);
            batch.End();
            // Switches the device back to the back buffer, so that the target's pixels can be read
            // with GetData.
            device.SetRenderTarget(null);
            Color[] data = new Color[width * height];
            target.GetData(data);
            Color[,] pixels = new Color[width, height];
            // GetData returns rows top to bottom, so i%width is x and i/width is y, and pixels[x,
            // y] matches screen coordinates. With width 100, i=2050 lands at [50, 20].
            for (int i = 0; i < data.Length; i++)
                pixels[i % width, i / width] = data[i];
            return pixels;
        }

        [Fact]
        public void Job14_ProceduresKeepsTheScreenHistory()
        {
            // Clrscr(Menu) starts a fresh history that holds only Menu.
            Procedures.Clrscr(GameState.Menu);
            // Assigning a state pushes it and makes it current; Back() then returns to the entry
            // below it.
            Procedures.ProceduresState = GameState.Level;
            Assert.Equal(GameState.Level, Procedures.ProceduresState);
            Procedures.Back();
            Assert.Equal(GameState.Menu, Procedures.ProceduresState);
            // Goto makes Start current without adding an entry. The Back assignment that follows
            // leaves NULL, not Menu.
            Procedures.Goto(GameState.Start);
            Assert.Equal(GameState.Start, Procedures.ProceduresState);
            // Assigning GameState.Back steps back instead of storing Back. From a single entry
            // this leaves nothing current, which reads as NULL.
            Procedures.ProceduresState = GameState.Back;
            Assert.Equal(GameState.NULL, Procedures.ProceduresState);
            Procedures.ProceduresState = GameState.Help;
            // Reset empties the history whatever it holds.
            Procedures.Reset();
            Assert.Equal(GameState.NULL, Procedures.ProceduresState);
        }

        [Fact]
        public void ProceduresEdges()
        {
            // Setting Back below zero leaves the history unusable until Clrscr; Back() stops at zero.
            Procedures.Clrscr(GameState.Menu);
            // From one entry, two Back assignments take the count below zero.
            Procedures.ProceduresState = GameState.Back;
            Procedures.ProceduresState = GameState.Back;
            // The push is not seen, so the state still reads NULL.
            Procedures.ProceduresState = GameState.Level;
            Assert.Equal(GameState.NULL, Procedures.ProceduresState);
            // Clrscr with no argument empties the history, and Back() on an empty history does not
            // go below zero, so the next push becomes current.
            Procedures.Clrscr();
            Procedures.Back();
            Procedures.ProceduresState = GameState.Level;
            Assert.Equal(GameState.Level, Procedures.ProceduresState);
            // Goto on an empty history does nothing; the history holds at most MaxCount states.
            Procedures.Clrscr();
            Procedures.Goto(GameState.Menu);
            Assert.Equal(GameState.NULL, Procedures.ProceduresState);
            // Fills the history to exactly MaxCount entries.
            for (int i = 0; i < Procedures.MaxCount; i++)
                Procedures.ProceduresState = GameState.Level;
            // A push past MaxCount is not stored, so Level remains current.
            Procedures.ProceduresState = GameState.Help;
            Assert.Equal(GameState.Level, Procedures.ProceduresState);
        }

        [Fact]
        public void Job15_IniDataSavesAndLoadsNamedSettings()
        {
            Clean();
            IniData.SetValue("Sound", 1);
            IniData.SetValue("Level", 2.5);
            // Saves under the name Test. Clrscr then empties the in-memory settings, so the values
            // read next can only have come back from the file.
            IniData.InitSave("Test");
            IniData.Clrscr();
            // A name that is not held reads as 0.
            Assert.Equal(0, IniData.GetValue("Sound"));
            Assert.True(IniData.InitLoad("Test"));
            Assert.Equal(1, IniData.GetValue("Sound"));
            double level = 0;
            // The ref overload returns whether the name exists and writes its value into level;
            // the fractional 2.5 survives the save and load.
            Assert.True(IniData.GetValue("Level", ref level));
            Assert.Equal(2.5, level);
        }

        [Fact]
        public void IniDataKeepsTheFirstValueAndRejectsABadFile()
        {
            Clean();
            // AddValue refuses a name that is already held and keeps the first value.
            Assert.True(IniData.AddValue("Sound", 1));
            Assert.False(IniData.AddValue("Sound", 0));
            Assert.Equal(1, IniData.GetValue("Sound"));
            // Loading a name that has no file returns false.
            Assert.False(IniData.InitLoad("Test"));
            // The file holds name and value lines in pairs; "high" is not a number.
            WriteFile("Test", "Sound\n0\nLevel\nhigh\n");
            // The failed load keeps the in-memory Sound at 1 instead of taking the file's 0.
            Assert.False(IniData.InitLoad("Test"));
            Assert.Equal(1, IniData.GetValue("Sound"));
            double missing = 7;
            // Level was never stored from the bad file, so the lookup returns false.
            Assert.False(IniData.GetValue("Level", ref missing));
        }

        static void WriteFile(string name, string text)
        {
            // Writes raw text to the application's isolated store, and FileMode.Create replaces
            // any earlier file. This lets facts hand the library exact contents, including
            // malformed ones.
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            using (StreamWriter writer = new StreamWriter(storage.OpenFile(name, FileMode.Create)))
                writer.Write(text);
        }

        static Score Table(string file)
        {
            // Loads the named table into a six-row Score. Rows the file does not fill read back as
            // empty names and zero scores in the asserts below.
            Score score = new Score(6);
            ScoreData.LoadHighscore(ref score, file);
            return score;
        }

        [Fact]
        public void Job16_ScoreDataKeepsRankedTables()
        {
            Clean();
            // With no table yet, a score of 10 ranks at row 0.
            Assert.Equal(0, ScoreData.IsHighScore(10, 6, "Test"));
            // The arguments are the name, the score, the row to insert at, the table size and the
            // file.
            Assert.True(ScoreData.AddSorce("Ann", 10, 0, 6, "Test"));
            // 5 is below Ann's 10, so it ranks at row 1.
            Assert.Equal(1, ScoreData.IsHighScore(5, 6, "Test"));
            Assert.True(ScoreData.AddSorce("Bo", 5, 1, 6, "Test"));
            // Inserting Cy at row 0 pushes Ann and Bo down one row each, giving Cy, Ann, Bo.
            Assert.True(ScoreData.AddSorce("Cy", 20, 0, 6, "Test"));
            Assert.Equal(new[] { "Cy", "Ann", "Bo", "", "", "" }, Table("Test").PlayerName);
            Score unsorted = new Score(3);
            unsorted.PlayerName = new[] { "a", "b", "c" };
            unsorted.PlayerScore = new double[] { 1, 3, 2 };
            // The saved rows hold scores 1, 3, 2. Sorting the first three in descending order
            // gives 3, 2, 1, that is b, c, a.
            ScoreData.SaveHighscore(unsorted, "Test");
            Assert.True(ScoreData.DescendingSort(3, "Test"));
            Assert.Equal(new[] { "b", "c", "a", "", "", "" }, Table("Test").PlayerName);
        }

        [Fact]
        public void ScoreDataRanksTiesShortAndBadFiles()
        {
            Clean();
            WriteFile("Test", "A\n100\nB\n40\nC\n40\n");
            // 50 beats B's 40, so it ranks at row 1.
            Assert.Equal(1, ScoreData.IsHighScore(50, 6, "Test"));
            // A tie does not rank; past the rows in the file nothing is found.
            Assert.Equal(-1, ScoreData.IsHighScore(40, 6, "Test"));
            // Equal scores keep their order when sorted.
            Assert.True(ScoreData.DescendingSort(3, "Test"));
            // The range [0..3] takes the first three names of the six-row table.
            Assert.Equal(new[] { "A", "B", "C" }, Table("Test").PlayerName[0..3]);
            // When the file runs out above the slot asked for, the score lands in the first free row.
            WriteFile("Test", "A\n100\n");
            // Row 4 is asked for, but the file ends after row 0, so D goes in row 1.
            ScoreData.AddSorce("D", 10, 4, 6, "Test");
            Assert.Equal(new[] { "A", "D", "", "", "", "" }, Table("Test").PlayerName);
            // B's score line, "lots", is not a number.
            WriteFile("Test", "A\n100\nB\nlots\n");
            // IsHighScore reports -3 for this file rather than a row.
            Assert.Equal(-3, ScoreData.IsHighScore(50, 6, "Test"));
            Assert.False(ScoreData.AddSorce("E", 50, 1, 6, "Test"));
            // The table built up to the bad line still replaces the file.
            Assert.Equal(new[] { "A", "E", "B", "", "", "" }, Table("Test").PlayerName);
            // B's score could not be read, so it is written back as 0.
            Assert.Equal(new double[] { 100, 50, 0, 0, 0, 0 }, Table("Test").PlayerScore);
            // With no file yet the score is the first row.
            Clean();
            // Row 2 is asked for, but with no file F lands in row 0.
            Assert.True(ScoreData.AddSorce("F", 30, 2, 6, "Test"));
            Assert.Equal(new[] { "F", "", "", "", "", "" }, Table("Test").PlayerName);
            Clean();
            // DescendingSort returns false when there is no file to sort.
            Assert.False(ScoreData.DescendingSort(6, "Test"));
            Score empty = new Score(6);
            Clean();
            // Loading a missing file leaves every name empty.
            ScoreData.LoadHighscore(ref empty, "Test");
            Assert.Equal(new string[] { "", "", "", "", "", "" }, empty.PlayerName);
        }

        [Fact]
        public void Job17_GameAudioNamesSoundsAndMusic()
        {
            // 4410 bytes of 16-bit mono samples at 22050 Hz is 2205 samples, a 0.1-second effect.
            // It only needs to be valid so that instances can be created.
            SoundEffect effect = new SoundEffect(new byte[4410], 22050, AudioChannels.Mono);
            SoundEffectInstance one = effect.CreateInstance(), two = effect.CreateInstance();
            GameAudio.Clrscr();
            // Names pair with instances by position: "One" with one and "Two" with two.
            Assert.True(GameAudio.AddSoundEffect(new[] { "One", "Two" }, one, two));
            Assert.Same(two, GameAudio.GetSoundEffect("Two"));
            // SetSoundEffect replaces the instance stored under an existing name.
            GameAudio.SetSoundEffect("Two", one);
            Assert.Same(one, GameAudio.GetSoundEffect("Two"));
            // The first delete finds the name and returns true; the second finds nothing and
            // returns false.
            Assert.True(GameAudio.DeleteSoundEffect("Two"));
            Assert.False(GameAudio.DeleteSoundEffect("Two"));
            Assert.Null(GameAudio.GetSoundEffect("Two"));
            Assert.True(GameAudio.AddMusicEffect(new[] { "Theme" }, two));
            Assert.Same(two, GameAudio.GetMusicEffect("Theme"));
            // Music names are kept apart from sound names, so "Theme" is not found among the
            // sounds.
            Assert.Null(GameAudio.GetSoundEffect("Theme"));
            // Clrscr empties both the sound and the music tables.
            GameAudio.Clrscr();
            Assert.Null(GameAudio.GetMusicEffect("Theme"));
            Assert.Null(GameAudio.GetSoundEffect("One"));
            // Unequal lengths store nothing.
            Assert.False(GameAudio.AddSoundEffect(new[] { "One", "Two" }, one));
            Assert.False(GameAudio.AddMusicEffect(new[] { "Theme" }, one, two));
            Assert.Null(GameAudio.GetSoundEffect("One"));
            Assert.Null(GameAudio.GetMusicEffect("Theme"));
        }

        [Fact]
        public void Job18_GetTouchReadsTapsFingersAndGestures()
        {
            OnScreen(screen => Script());
            IEnumerable Script()
            {
                // taps reads plain touches. fingers is built with GestureType.Tap, so it also
                // reads gestures.
                GetTouch taps = new GetTouch();
                GetTouch fingers = new GetTouch(GestureType.Tap);
                Point at;
                // Presses at (10, 20). Each yield return null hands control back to Run for one
                // step before the checks that follow.
                TouchScreen.Touch(TouchLocationState.Pressed, new Vector2(10, 20));
                yield return null;
                // While the finger is down, IsTap is false but still reports where the finger is.
                Assert.False(taps.IsTap(out at));
                Assert.Equal(new Point(10, 20), at);
                Assert.Equal(new[] { new Vector2(10, 20) }, fingers.GetTouchInput());
                Assert.True(fingers.IsDown);
                TouchScreen.Touch(TouchLocationState.Released, new Vector2(10, 20));
                yield return null;
                // After the release, IsTap is true at the same point.
                Assert.True(taps.IsTap(out at));
                Assert.Equal(new Point(10, 20), at);
                // No finger is down after the release, so the finger list is empty.
                Assert.Empty(fingers.GetTouchInput());
                Point position, position2, delta, delta2;
                // The gesture overload reports the Tap once, with its position.
                Assert.Equal(GestureType.Tap, fingers.GetTouchInput(out position, out position2, out delta, out delta2));
                Assert.Equal(new Point(10, 20), position);
                // The Tap was consumed, so the next call finds no gesture and reports the position
                // as (-1, -1).
                Assert.Equal(GestureType.None, fingers.GetTouchInput(out position, out position2, out delta, out delta2));
                Assert.Equal(new Point(-1, -1), position);
                // IsTap is also true only once per release.
                Assert.False(taps.IsTap(out at));
                // TouchPanel.EnabledGestures is static, so it is switched off here rather than
                // carried into later facts.
                TouchPanel.EnabledGestures = GestureType.None;
            }
        }

        [Fact]
        public void Job19_MatrixsCutsASheetIntoFramesThatDraw()
        {
            OnScreen(screen => Script(screen));
            IEnumerable Script(Screen screen)
            {
                // The arguments are 4 frames in 2 columns and 2 rows, each 4x4 pixels, which cuts
                // Sheet into its four quadrants. Frame 3 is column 1, row 1, at (4, 4).
                Matrixs frames = new Matrixs(Sheet(screen.GraphicsDevice), 0.5f, 4, 2, 2, 4, 4);
                Assert.Equal(new Rectangle(4, 4, 4, 4), frames[3].sourceRectangle);
                // The string key "2" gives frame 2, the bottom-left blue quadrant.
                DalroroMatrix frame = frames["2"];
                frame.position = new Vector2(50, 50);
                frame.Side = new Point(20, 20);
                // Bounds are centred on position: a 20x20 side around (50, 50) starts at (40, 40).
                Assert.Equal(new Rectangle(40, 40, 20, 20), frame.Bounds);
                Color[,] pixels = Render(screen.GraphicsDevice, batch => frame.Draw(frames.texture, null, batch));
                Assert.Equal(Color.Blue, pixels[41, 41]);
                Assert.Equal(Color.Blue, pixels[58, 58]);
                // x 61 is past the right edge at 60, so it stays transparent.
                Assert.Equal(Color.Transparent, pixels[61, 50]);
                // Bounds set with a new size places the frame's edges where asked.
                frame.Bounds = new Rectangle(10, 70, 40, 20);
                Assert.Equal(new Rectangle(10, 70, 40, 20), frame.Bounds);
                yield break;
            }
        }

        [Fact]
        public void MatrixsFrameGrid()
        {
            // Frames run row by row and stop at the count; a begin point shifts the grid.
            Matrixs frames = new Matrixs(null, 0, 5, 2, 3, 32, 16);
            // The frame count is 5 in 2 columns and 3 rows of 32x16 frames. Frame 3 is column 1,
            // row 1, at (32, 16); frame 4 starts row 2 at (0, 32); frame 5 does not exist, because
            // the count stops before the last grid cell.
            Assert.Equal(new Rectangle(32, 16, 32, 16), frames[3].sourceRectangle);
            Assert.Equal(new Rectangle(0, 32, 32, 16), frames[4].sourceRectangle);
            Assert.Throws<KeyNotFoundException>(() => frames[5]);
            Matrixs shifted = new Matrixs(null, 0, 2, 2, 1, 10, 10, Vector2.Zero, new Point(10, 10), Vector2.Zero, new Point(100, 200));
            // The last point, (100, 200), moves the whole grid, so frame 1 (column 1) starts at
            // 100 + 10 = 110.
            Assert.Equal(new Rectangle(110, 200, 10, 10), shifted[1].sourceRectangle);
        }

        [Fact]
        public void Job20_DalroroMapDrawsThroughTheCameraMovesAndZooms()
        {
            OnScreen(screen => Script(screen));
            IEnumerable Script(Screen screen)
            {
                Matrixs tiles = new Matrixs(Sheet(screen.GraphicsDevice), 0.5f, 4, 2, 2, 4, 4);
                // The array's first index is the row: {0, 1} is the top row. The camera rectangle
                // is 60x60.
                DalroroMap map = new DalroroMap(new[,] { { 0, 1 }, { 2, 3 } }, tiles, new Rectangle(0, 0, 60, 60));
                // Scale 5 makes each 4-pixel tile cover 20 pixels, so samples 20 pixels apart land
                // in neighbouring tiles.
                map.Scale = new Vector2(5);
                map.Position -= new Vector2(20, 20);
                Color[,] pixels = Render(screen.GraphicsDevice, batch => map.Draw(null, batch));
                Assert.Equal(Color.Red, pixels[15, 15]);
                Assert.Equal(Color.Lime, pixels[35, 15]);
                // Yellow at (35, 35) is map[1, 1], below the lime tile.
                Assert.Equal(Color.Yellow, pixels[35, 35]);
                // Tiles outside the camera are not drawn.
                map.Position -= new Vector2(40, 0);
                pixels = Render(screen.GraphicsDevice, batch => map.Draw(null, batch));
                Assert.Equal(Color.Red, pixels[55, 15]);
                // Lime would land at x 75, past the 60-pixel camera, so it is not drawn.
                Assert.Equal(Color.Transparent, pixels[75, 15]);
                yield break;
            }
        }

        [Fact]
        public void MapZoomKeepsTheCameraCentre()
        {
            // With a second argument of zero, Offset returns the first point unchanged here, even
            // though the scale goes from 1 to 2.
            Assert.Equal(new Vector2(10, -5), DalroroMap.Offset(new Vector2(10, -5), Vector2.Zero, Vector2.One, new Vector2(2)));
            // A 2x2 map of tile 0 with 10x10 frames and no texture; only positions are checked,
            // and nothing is drawn.
            DalroroMap map = new DalroroMap(new int[2, 2], new Matrixs(null, 0, 1, 1, 1, 10, 10), new Rectangle(0, 0, 100, 100));
            map.Scale = Vector2.One;
            map.Position -= new Vector2(20, 30);
            // The map point under the camera centre (50, 50) stays there: the grid at (20, 30) goes to (-10, 10).
            map.ScaleMap(new Vector2(2));
            Assert.Equal(new Vector2(2), map.Scale);
            // After the zoom, Scale holds the new value and Position moves to (60, 40), which
            // keeps the map point at the camera centre in place.
            Assert.Equal(new Vector2(60, 40), map.Position);
        }

        [Fact]
        public void Job21_DrawingDrawsLinesDotsAndSteppedFrames()
        {
            OnScreen(screen => Script(screen));
            IEnumerable Script(Screen screen)
            {
                Drawing line = new Drawing(screen.GraphicsDevice, Color.Black, 4, 0.5f, 10);
                Color[,] pixels = Render(screen.GraphicsDevice, batch =>
                {
                    line.DrawLine(batch, new Vector2(10, 20), new Vector2(90, 20));
                    line.DrawDottedLine(batch, new Vector2(10, 60), new Vector2(90, 60));
                });
                Assert.Equal(Color.Black, pixels[50, 20]);
                // 5 pixels below the line is outside its thickness.
                Assert.Equal(Color.Transparent, pixels[50, 25]);
                Assert.Equal(Color.Black, pixels[20, 60]);
                // x 25 falls in the gap between dots spaced 10 apart.
                Assert.Equal(Color.Transparent, pixels[25, 60]);
                // A spacing of zero steps by 1, so the dots join into a line and the call returns.
                pixels = Render(screen.GraphicsDevice, batch => Assert.True(Task.Run(() =>
                    line.DrawDottedLine(batch, new Vector2(10, 60), new Vector2(90, 60), Color.Black, 4, 0.5f, 0)).Wait(10000)));
                Assert.Equal(Color.Black, pixels[25, 60]);
                // The line is textured from the sheet's 4x4 frame at (0, 0).
                Drawing frames = new Drawing(Sheet(screen.GraphicsDevice), Color.White, 10, 0.5f, new Rectangle(0, 0, 4, 4));
                // With UpdateTime 2, the frame changes every second tick.
                frames.UpdateTime = 2;
                List<Point> steps = new List<Point>();
                for (int tick = 1; tick <= 8; tick++)
                {
                    // The total game time is tick ticks, with 1 tick elapsed per call.
                    frames.UpdateLine(new GameTime(TimeSpan.FromTicks(tick), TimeSpan.FromTicks(1)));
                    steps.Add(frames.SourceRectangle.Location);
                }
                // The frame moves right across the 8-pixel-wide sheet, then down a row, then
                // wraps: tick 2 goes to (4, 0), tick 4 to (0, 4), tick 6 to (4, 4), and tick 8
                // back to (0, 0).
                Assert.Equal(new[] { new Point(0, 0), new Point(4, 0), new Point(4, 0), new Point(0, 4),
                    new Point(0, 4), new Point(4, 4), new Point(4, 4), new Point(0, 0) }, steps);
                pixels = Render(screen.GraphicsDevice, batch => frames.DrawLine(batch, new Vector2(10, 50), new Vector2(50, 50)));
                // After 8 ticks the source is back at the red quadrant. The White tint keeps the
                // texture colours, so the line draws red.
                Assert.Equal(Color.Red, pixels[30, 50]);
                yield break;
            }
        }

        [Fact]
        public void Job22_ControlSpriteBoundsControlAndDraw()
        {
            OnScreen(screen => Script(screen));
            IEnumerable Script(Screen screen)
            {
                // A button cut from the sheet at scale 2 is drawn about its own centre, and its Bounds
                // hold what is drawn, also once they are set.
                ControlSprite button = new ControlSprite(Sheet(screen.GraphicsDevice), new Rectangle(4, 0, 4, 4), new Vector2(2),
                    0.5f, GameState.Start, new Vector2(24, 24));
                // Control holds the GameState passed to the constructor.
                Assert.Equal(GameState.Start, button.Control);
                // The 4x4 source at scale 2 covers 8x8 pixels centred on (24, 24), so it starts at
                // (20, 20).
                Assert.Equal(new Rectangle(20, 20, 8, 8), button.Bounds);
                Color[,] pixels = Render(screen.GraphicsDevice, batch => button.Draw(null, batch));
                Assert.Equal(Color.Transparent, pixels[19, 19]);
                Assert.Equal(Color.Lime, pixels[20, 20]);
                Assert.Equal(Color.Lime, pixels[27, 27]);
                Assert.Equal(Color.Transparent, pixels[28, 28]);
                // Setting Bounds resizes the drawing to 12x6 at (40, 50), so the last pixel drawn
                // is (51, 55).
                button.Bounds = new Rectangle(40, 50, 12, 6);
                Assert.Equal(new Rectangle(40, 50, 12, 6), button.Bounds);
                pixels = Render(screen.GraphicsDevice, batch => button.Draw(null, batch, Color.Black));
                Assert.Equal(Color.Transparent, pixels[39, 49]);
                // A Black tint multiplies the lime texture down to black.
                Assert.Equal(Color.Black, pixels[40, 50]);
                Assert.Equal(Color.Black, pixels[51, 55]);
                Assert.Equal(Color.Transparent, pixels[52, 56]);
                // The colour passed to Draw tints that call only; the stored color stays White.
                Assert.Equal(Color.White, button.color);
                yield break;
            }
        }
    }
}
