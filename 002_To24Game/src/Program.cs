/*
 * Runs GameMain with a TouchScreen component added first, so the left mouse button acts as a
 * touch.
 */
using PhoneStubs;

namespace To24Game
{
    static class Program
    {
        /// <summary>
        /// 游戏入口: 加入触控屏替身后运行游戏
        /// </summary>
        static void Main()
        {
            using (GameMain game = new GameMain())
            {
                game.Components.Add(new TouchScreen(game));
                game.Run();
            }
        }
    }
}
