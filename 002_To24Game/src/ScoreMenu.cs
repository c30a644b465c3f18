/*
 * Runs the high-score screen: three mode buttons choose which saved table to show, and a back
 * button leaves. Update turns a tap on a mode button into the selected GameMode and tints buttons
 * black while they are pressed. Draw paints the shared background and panel from ControlState and
 * draws the selected mode button with its own Side value, the others with 80 by 22. It then loads
 * the table for the selected mode and prints names and scores in two columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalviVik;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;

namespace To24Game
{
    class ScoreMenu
    {
        /// <summary>
        /// Selects the table that is shown. It starts at ModeTime each time a ScoreMenu is created,
        /// and its name is the key passed to ScoreData.LoadHighscore.
        /// </summary>
        GameMode gameMode;
        Dictionary<string, DalroroMatrix> matrixs;
        public ScoreMenu()
        {
            gameMode = GameMode.ModeTime;
            matrixs = new Dictionary<string, DalroroMatrix>();
            matrixs.Add("LossTime",
                new DalroroMatrix(new Rectangle(382, 1436, 164, 43), 0.0000002f, new Vector2(250, 120), new Point(164, 43), Color.White, 0f, new Vector2(164 / 2, 22)));
            matrixs.Add("ModeTime",
                                new DalroroMatrix(new Rectangle(546, 1436, 162, 43), 0.0000002f, new Vector2(400, 120), new Point(164, 43), Color.White, 0f, new Vector2(162 / 2, 22)));
            matrixs.Add("LookTime",
                                new DalroroMatrix(new Rectangle(707, 1435, 164, 44), 0.0000002f, new Vector2(550, 120), new Point(164, 43), Color.White, 0f, new Vector2(164 / 2, 44 / 2)));
            matrixs.Add("Back",
                                new DalroroMatrix(new Rectangle(862, 480, 34, 34), 0.0000002f, new Vector2(720, 400), new Point(70, 70), Color.White, 0f, new Vector2(34 / 2, 17.5f)));
        }
        public void Update(GameTime gameTime, GetTouch getTouch)
        {
            Point point;
            bool isTap = getTouch.IsTap(out point);
            // A tap on a mode button only changes gameMode; the matching table is read on the next
            // Draw.
            if (isTap && matrixs["LossTime"].Bounds.Contains(point))
            {
                gameMode = GameMode.LossTime;
            }
            else
            {
                matrixs["LossTime"].color = getTouch.IsDown && matrixs["LossTime"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }
            if (isTap && matrixs["ModeTime"].Bounds.Contains(point))
            {
                gameMode = GameMode.ModeTime;
            }
            else
            {
                matrixs["ModeTime"].color = getTouch.IsDown && matrixs["ModeTime"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }
            if (isTap && matrixs["LookTime"].Bounds.Contains(point))
            {
                gameMode = GameMode.LookTime;
            }
            else
            {
                matrixs["LookTime"].color = getTouch.IsDown && matrixs["LookTime"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }
            // The checks are separate ifs, so every button is still evaluated in the frame where
            // one of them was tapped.
            if (isTap && matrixs["Back"].Bounds.Contains(point))
            {
                Procedures.Back();
            }
            else
            {
                matrixs["Back"].color = getTouch.IsDown && matrixs["Back"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }

        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont spriteFont)
        {
            ControlState.BackGroundMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            ControlState.MessageMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            // Passing the selected button's own Side value and a fixed 80 by 22 for the others
            // makes the current mode stand out.
            matrixs["LossTime"].Draw(ControlState.TextureMatrix, gameMode == GameMode.LossTime ? matrixs["LossTime"].Side : new Point(80, 22), gameTime, spriteBatch, matrixs["LossTime"].position);
            matrixs["ModeTime"].Draw(ControlState.TextureMatrix, gameMode == GameMode.ModeTime ? matrixs["ModeTime"].Side : new Point(80,22), gameTime, spriteBatch, matrixs["ModeTime"].position);
            matrixs["LookTime"].Draw(ControlState.TextureMatrix, gameMode == GameMode.LookTime ? matrixs["LookTime"].Side : new Point(80, 22), gameTime, spriteBatch, matrixs["LookTime"].position);
            matrixs["Back"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            // A fresh Score is loaded from storage on every Draw, keyed by the mode's name, for
            // example "LookTime", so the screen always shows what is saved for the current mode.
            Score score = new Score(6);
            ScoreData.LoadHighscore(ref score, gameMode.ToString());
            string showName = string.Empty;
            string showScore = string.Empty;
            for (int i = 0; i < score.Count; i++)
            {
                // Row numbers are padded to two digits, so 1 becomes "01:". A row with no stored
                // name still gets its number and an empty score line, so both columns keep the
                // same line count and stay aligned.
                showName += (i + 1).ToString().PadLeft(2, '0') + ":";
                if (score.PlayerName[i] != null && score.PlayerName[i].Length > 0)
                {
                    showName += score.PlayerName[i];
                    showScore += score.PlayerScore[i].ToString();
                }
                showName += "\n";
                showScore += "\n";
            }
            // Names start at x = 640/2 - 600/2 + 470/2 = 255 and y = 480/2 - 360/2 + 160 = 220,
            // the same y as the scores, at 0.85 scale and layer depth 0.7.
            spriteBatch.DrawString(spriteFont, showName, new Vector2(640 / 2 - 600 / 2 + 470 / 2, 480 / 2 - 360 / 2 + 160), new Color(160, 160, 160, 160), 0f, Vector2.Zero, 0.85f, SpriteEffects.None, 0.7f);
            // The origin is the width of the score text, so the column is right-aligned at x = 640,
            // inside the message panel (x 129 to 671). Long scores grow to the left.
            spriteBatch.DrawString(spriteFont, showScore, new Vector2(640, 480 / 2 - 360 / 2 + 160), new Color(160, 160, 160, 160), 0f, new Vector2(spriteFont.MeasureString(showScore).X, 0f), 0.85f, SpriteEffects.None, 0.7f);
        }
    }
}
