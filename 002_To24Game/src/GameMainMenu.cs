/*
 * Shows the main menu: a full-screen background plus four buttons whose sprites are drawn rotated
 * by 4.71 radians, close to a quarter turn short of a full circle. Each frame Update checks one
 * tap against each button and sets Procedures.ProceduresState to the chosen screen. While a touch
 * is held on a button, that button is tinted black instead. Every hit test first passes the
 * sprite's Bounds through _0To270, which swaps the box's width and height about its centre to
 * match the turned image.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using DalviVik;
using Microsoft.Xna.Framework.Graphics;

namespace To24Game
{
    /// <summary>
    /// 游戏主菜单界面
    /// </summary>
    class GameMainMenu
    {
        private Dictionary<string, DalroroMatrix> matrixs;//背景，开始游戏，得分，关于，退出游戏
        public GameMainMenu()//构造函数
        {
            matrixs = new Dictionary<string, DalroroMatrix>();
            // The background has depth 0 and the buttons 0.0000001, so under the FrontToBack sort
            // the buttons are drawn over it.
            matrixs.Add("BackGround", new DalroroMatrix(
                new Rectangle(0, 1480, 800, 480)
                , 0f, new Vector2(400, 240), new Point(800, 480),
               Color.White, 0.0f, new Vector2(400, 240)));
            matrixs.Add("Start", new DalroroMatrix(
                new Rectangle(852, 1484, 58, 154)
                    , 0.0000001f, new Vector2(200, 115), new Point(58, 154),
                   Color.White, 4.71f, new Vector2(29, 77)));
            matrixs.Add("Score", new DalroroMatrix(
                     new Rectangle(853, 1638, 57, 154)
                    , 0.0000001f, new Vector2(335, 185), new Point(57, 154),
                   Color.White, 4.71f, new Vector2(28.5f, 77)));
            matrixs.Add("About", new DalroroMatrix(
                     new Rectangle(801, 1494, 50, 135)
                    , 0.0000001f, new Vector2(200, 255), new Point(50, 135),
                   Color.White, 4.71f, new Vector2(25, 67.5f)));
            matrixs.Add("Exit", new DalroroMatrix(
                    new Rectangle(801, 1643, 54, 143)
                    , 0.0000001f, new Vector2(268.5f, 325), new Point(54, 143),
                   Color.White, 4.71f, new Vector2(27, 71.5f)));
        }

        public void Update(GameTime gameTime, GetTouch getTouch)
        {
            Point myTouchPoint;
            // One tap result and one point are read per frame and shared by all four button
            // checks.
            bool IsTaping = getTouch.IsTap(out myTouchPoint);
            //开始游戏
            if (IsTaping && _0To270(matrixs["Start"].Bounds).Contains(myTouchPoint))
            {
                Procedures.ProceduresState = GameState.HardenessMenu;
            }
            else
            {
                // When a button is not tapped, it turns black while a touch held on its turned box
                // and white otherwise, which gives press feedback before release.
                matrixs["Start"].color = getTouch.IsDown && _0To270(matrixs["Start"].Bounds).Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            //显示游戏得分
            if (IsTaping && _0To270(matrixs["Score"].Bounds).Contains(myTouchPoint))
            {
                Procedures.ProceduresState = GameState.ScoreMenu;
            }
            else
            {
                matrixs["Score"].color = getTouch.IsDown && _0To270(matrixs["Score"].Bounds).Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            //显示游戏关于
            if (IsTaping && _0To270(matrixs["About"].Bounds).Contains(myTouchPoint))
            {
                Procedures.ProceduresState = GameState.AboutMenu;
            }
            else
            {
                matrixs["About"].color = getTouch.IsDown && _0To270(matrixs["About"].Bounds).Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            //退出游戏
            if (IsTaping && _0To270(matrixs["Exit"].Bounds).Contains(myTouchPoint))
            {
                // ExitLoad has no case in ControlState.Update, so its default branch closes the
                // game on the next update.
                Procedures.ProceduresState = GameState.ExitLoad;
            }
            else
            {
                matrixs["Exit"].color = getTouch.IsDown && _0To270(matrixs["Exit"].Bounds).Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draw order within the loop does not matter, because the layer depths set in the
            // constructor decide the stacking.
            string[] myKeyNames = matrixs.Keys.ToArray();
            foreach (string item in myKeyNames)
            {
                matrixs[item].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            }
        }

        public static Rectangle _0To270(Rectangle paramBounds)
        {
            // Keeps the centre and swaps the sides, for example (100,50,58,154) with centre
            // (129,127) becomes (52,98,154,58), whose centre is still (129,127); Center uses
            // integer halves, so odd sizes can shift the result by a pixel.
            return new Rectangle(paramBounds.Center.X - paramBounds.Center.Y + paramBounds.Y
                , paramBounds.Center.Y - paramBounds.Center.X + paramBounds.X
                , paramBounds.Height, paramBounds.Width);
        }
    }
}
