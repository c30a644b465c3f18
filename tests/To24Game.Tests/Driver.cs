using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Reflection;
using DalviVik;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using PhoneStubs;

// The game, TouchPanel, the console and the library's tables are shared by the whole process.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace To24Game.Tests
{
    /// <summary>
    /// Runs a Game's real loop and plays a script in it, as a user would: `yield return null` waits one
    /// frame, a nested IEnumerable is played in place, and the game quits when the script ends.
    /// </summary>
    static class Driver
    {
        public static readonly string[] Files = { "TFtest", "To24Game", "LossTime", "ModeTime", "LookTime", "Test" };

        /// <summary>
        /// Starts the game as Main does, from empty settings and score files; returns what it wrote.
        /// </summary>
        public static string Play(Func<GameMain, IEnumerable> script, string input = "")
        {
            Clean();
            StringWriter output = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(output));
            Console.SetIn(new StringReader(input));
            GameMain game = new GameMain();
            game.Components.Add(new TouchScreen(game));
            Run(game, script(game));
            return output.ToString();
        }

        /// <summary>
        /// Every game run stays reachable, neither disposed nor finalized: MonoGame's Dispose shuts OpenAL
        /// down for the whole process, a finalized Game clears Game.Instance under the running one, and
        /// ControlState's finalizer would save "TFtest" while a later test uses IniData.
        /// </summary>
        static readonly List<Game> games = new List<Game>();

        public static void Run(Game game, IEnumerable script)
        {
            games.Add(game);
            game.Components.Add(new Script(game, script));
            game.Run();
        }

        public static void Clean()
        {
            using (IsolatedStorageFile storage = IsolatedStorageFile.GetUserStoreForApplication())
            {
                foreach (string file in Files)
                    if (storage.FileExists(file))
                        storage.DeleteFile(file);
            }
            IniData.Clrscr();
            HoldKeys();
        }

        public static IEnumerable Frames(int count)
        {
            for (int i = 0; i < count; i++)
                yield return null;
        }

        public static IEnumerable Until(Func<bool> condition, int maxFrames = 200)
        {
            for (int i = 0; !condition(); i++)
            {
                if (i > maxFrames)
                    throw new TimeoutException("condition not met");
                yield return null;
            }
        }

        public static IEnumerable Tap(float x, float y)
        {
            TouchScreen.Touch(TouchLocationState.Pressed, new Vector2(x, y));
            yield return null;
            TouchScreen.Touch(TouchLocationState.Released, new Vector2(x, y));
            yield return null;
        }

        public static IEnumerable Tap(Vector2 position)
        {
            return Tap(position.X, position.Y);
        }

        /// <summary>
        /// Holds the Escape key (the phone's Back key) for three frames.
        /// </summary>
        public static IEnumerable PressBack()
        {
            HoldKeys(Keys.Escape);
            yield return Frames(3);
            HoldKeys();
            yield return null;
        }

        public static IEnumerable State(GameState state)
        {
            return Until(() => Procedures.ProceduresState == state);
        }

        public static T Get<T>(object owner, string name)
        {
            Type type = owner.GetType();
            FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            return (T)(field != null ? field.GetValue(owner)
                : type.GetProperty(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner));
        }

        public static void Set(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(owner, value);
        }

        /// <summary>
        /// Sets the keys held down, as the window's key events do.
        /// </summary>
        public static void HoldKeys(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.Static | BindingFlags.NonPublic)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }

        class Script : GameComponent
        {
            readonly Stack<IEnumerator> steps = new Stack<IEnumerator>();

            public Script(Game game, IEnumerable script) : base(game)
            {
                steps.Push(script.GetEnumerator());
            }

            public override void Update(GameTime gameTime)
            {
                while (steps.Count > 0)
                {
                    if (!steps.Peek().MoveNext())
                    {
                        steps.Pop();
                        continue;
                    }
                    IEnumerable nested = steps.Peek().Current as IEnumerable;
                    if (nested == null)
                        return;
                    steps.Push(nested.GetEnumerator());
                }
                Game.Exit();
            }
        }
    }
}
