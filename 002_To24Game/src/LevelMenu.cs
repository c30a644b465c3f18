/*
 * Shows the difficulty screen over the shared background and dialog panel, with three mode
 * buttons, a back button and a sound toggle. Update reads one tap per frame. A mode button stores
 * the choice in gameMode and moves to MainGameLoad, where ControlState passes gameMode to the game
 * setup. The back button returns through Procedures.Back, and the sound control flips the "Sound"
 * setting in IniData. Draw reads the same setting to decide whether the SoundIsON mark appears, so
 * the toggle's look follows the stored value without keeping any state of its own.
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
    /// 游戏难度选择界面
    /// </summary>
    class LevelMenu
    {
        private Dictionary<string, DalroroMatrix> matrixs;
        /// <summary>
        /// 当前选择游戏模式
        /// </summary>
        public GameMode gameMode;
        public LevelMenu()
        {
            matrixs = new Dictionary<string, DalroroMatrix>();
            // The buttons use depth 0.0000002, one step above the panel's 0.0000001, so they are
            // drawn over it.
            matrixs.Add("LossTime", new DalroroMatrix(
                new Rectangle(382, 1436, 164, 44)
                , 0.0000002f, new Vector2(400, 150), new Point(164, 44),
               Color.White, 0f, new Vector2(82, 22)));
            matrixs.Add("ModeTime", new DalroroMatrix(
                new Rectangle(546, 1436, 162, 44)
                , 0.0000002f, new Vector2(400, 230), new Point(162, 44),
               Color.White, 0.0f, new Vector2(81, 22)));
            matrixs.Add("LookTime", new DalroroMatrix(
                new Rectangle(707, 1435, 164, 44)
                , 0.0000002f, new Vector2(400, 310), new Point(164, 44),
               Color.White, 0.0f, new Vector2(82, 22)));
            matrixs.Add("Back", new DalroroMatrix(
                new Rectangle(862, 480, 34, 34)
                , 0.0000002f, new Vector2(600, 390), new Point(55, 55),
               Color.White, 0.0f, new Vector2(17, 17.5f)));
            // The sound widgets sit far above the rest at 0.7, and SoundIsON at 0.7000001 is drawn
            // over SoundBG, which shares its centre at (320,390).
            matrixs.Add("SoundMessage", new DalroroMatrix(
                new Rectangle(674, 1381, 96, 43)
                , 0.7f, new Vector2(235, 390), new Point(96, 43),
               Color.White, 0.0f, new Vector2(48, 21.5f)));
            matrixs.Add("SoundBG", new DalroroMatrix(
                new Rectangle(793, 1369, 60, 60)
                , 0.7f, new Vector2(320, 390), new Point(60, 60),
               Color.White, 0.0f, new Vector2(30, 30)));
            matrixs.Add("SoundIsON", new DalroroMatrix(
                new Rectangle(860, 1377, 43, 43)
                , 0.7000001f, new Vector2(320, 390), new Point(43, 43),
               Color.White, 0.0f, new Vector2(21.5f, 21.5f)));
        }

        public void Update(GameTime gameTime, GetTouch getTouch)
        {
            Point myTouchPoint;
            bool IsTaping = getTouch.IsTap(out myTouchPoint);
            // These buttons are not rotated, so their Bounds are tested directly, without the
            // _0To270 turn the main menu needs.
            if (IsTaping && matrixs["LossTime"].Bounds.Contains(myTouchPoint))
            {
                gameMode = GameMode.LossTime;
                Procedures.ProceduresState = GameState.MainGameLoad;
            }
            else
            {
                matrixs["LossTime"].color = getTouch.IsDown && matrixs["LossTime"].Bounds.Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            if (IsTaping && matrixs["ModeTime"].Bounds.Contains(myTouchPoint))
            {
                gameMode = GameMode.ModeTime;
                Procedures.ProceduresState = GameState.MainGameLoad;
            }
            else
            {
                matrixs["ModeTime"].color = getTouch.IsDown && matrixs["ModeTime"].Bounds.Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            if (IsTaping && matrixs["LookTime"].Bounds.Contains(myTouchPoint))
            {
                gameMode = GameMode.LookTime;
                Procedures.ProceduresState = GameState.MainGameLoad;
            }
            else
            {
                matrixs["LookTime"].color = getTouch.IsDown && matrixs["LookTime"].Bounds.Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            if (IsTaping && matrixs["Back"].Bounds.Contains(myTouchPoint))
            {
                Procedures.Back();
            }
            else
            {
                matrixs["Back"].color = getTouch.IsDown && matrixs["Back"].Bounds.Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
            if (IsTaping && matrixs["SoundBG"].Bounds.Contains(myTouchPoint))
            {
                // Maps 0 to 1 and any other value to 0, so 1 becomes 0 and a stored 2 also becomes
                // 0.
                IniData.SetValue("Sound", IniData.GetValue("Sound") == 0 ? 1 : 0);
            }
            else
            {
                // The chained assignment tints both the mark and its backing together, so the
                // toggle looks pressed as one piece.
                matrixs["SoundIsON"].color = matrixs["SoundBG"].color = getTouch.IsDown && matrixs["SoundBG"].Bounds.Contains(myTouchPoint)
                    ? Color.Black : Color.White;
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // The background and panel are drawn from ControlState's shared sprites before this
            // screen's own items.
            string[] myKeyNames = matrixs.Keys.ToArray();
            ControlState.BackGroundMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            ControlState.MessageMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            foreach (string item in myKeyNames)
            {
                // The mark is skipped whenever "Sound" is nonzero, so it is shown only while the
                // stored value is 0.
                if (item.Equals("SoundIsON") && IniData.GetValue("Sound") != 0)
                {
                    continue;
                }
                matrixs[item].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            }
        }
    }
}
