// Stand-in for the phone's dialog service (XNA's Microsoft.Xna.Framework.GamerServices.Guide), which
// MonoGame does not have: a box is written to the console and its answer is read from standard input
// on a worker thread, so the game goes on meanwhile. An empty answer or the end of input cancels.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        Alert
    }

    public static class Guide
    {
        static volatile bool isVisible;

        /// <summary>
        /// True while a box waits for its answer and while its callback runs.
        /// </summary>
        public static bool IsVisible
        {
            get { return isVisible; }
        }

        public static IAsyncResult BeginShowMessageBox(string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            List<string> labels = new List<string>(buttons);
            string prompt = title + "\n" + text;
            for (int i = 0; i < labels.Count; i++)
            {
                prompt += "\n  " + (i + 1) + ". " + labels[i];
            }
            return Show(prompt + "\nType a button number (empty: cancel):", callback, state, delegate(string answer)
            {
                int number;
                return int.TryParse(answer, out number) && number >= 1 && number <= labels.Count ? (object)(number - 1) : null;
            });
        }

        /// <summary>
        /// The index of the chosen button, or null when the box was cancelled.
        /// </summary>
        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return (int?)((Task<object>)result).Result;
        }

        public static IAsyncResult BeginShowKeyboardInput(PlayerIndex player, string title, string description,
            string defaultText, AsyncCallback callback, object state)
        {
            return Show(title + "\n" + description + "\nType the text (empty: cancel):", callback, state, answer => answer);
        }

        /// <summary>
        /// The text typed, or null when the input was cancelled.
        /// </summary>
        public static string EndShowKeyboardInput(IAsyncResult result)
        {
            return (string)((Task<object>)result).Result;
        }

        static IAsyncResult Show(string prompt, AsyncCallback callback, object state, Func<string, object> toResult)
        {
            isVisible = true;
            Console.WriteLine(prompt);
            Task<object> task = Task.Factory.StartNew(delegate(object taskState)
            {
                string answer = Console.ReadLine();
                return string.IsNullOrEmpty(answer) ? null : toResult(answer);
            }, state, TaskCreationOptions.LongRunning);
            task.ContinueWith(delegate(Task<object> done)
            {
                // The box counts as open until its answer has been handed to the callback.
                try
                {
                    callback(done);
                }
                finally
                {
                    isVisible = false;
                }
            });
            return task;
        }
    }
}
