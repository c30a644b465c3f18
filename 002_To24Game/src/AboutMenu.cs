/*
 * Runs the About screen. The constructor lays out four named sprites, Update hit-tests the frame's
 * touch against three of them, and Draw paints all four over the shared background and message
 * panel held in ControlState. A tap on "Update" starts an asynchronous web request; its completion
 * handler either opens the store details page or shows a message box. A tap on "Back" calls
 * Procedures.Back, and a tap on the WELTAREL sprite opens the browser. While a finger is held over
 * one of these buttons it turns black, and Draw also uses that color to darken the WELTAREL label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using DalviVik;
using System.Net;
using Microsoft.Phone.Tasks;
using System.IO;

namespace To24Game
{
    class AboutMenu
    {
        /// <summary>
        /// The same constant is used as a key into matrixs and as the text drawn on that sprite.
        /// </summary>
        const string WELTAREL = "WELTAREL";
        /// <summary>
        /// Sprites keyed by name. Update and Draw look them up by these exact strings, so a renamed
        /// key throws KeyNotFoundException at the first lookup.
        /// </summary>
        Dictionary<string, DalroroMatrix> matrixs;
        public AboutMenu()
        {
            matrixs = new Dictionary<string, DalroroMatrix>();

            // The BackGround entry is drawn but never hit-tested in Update, so it reacts to no
            // touch.
            matrixs.Add("BackGround",
                new DalroroMatrix(new Rectangle(555, 1132, 355, 237), 0.0000002f, new Vector2(275, 260), new Point(430, 280), Color.White, 0f, new Vector2(172.5f, 118.5f)));
            matrixs.Add(WELTAREL,
                                new DalroroMatrix(new Rectangle(793, 1369, 60, 60), 0.7f, new Vector2(640, 120), new Point(200, 60), Color.White, 0f, new Vector2(60 / 2, 60 / 2)));
            matrixs.Add("Update",
                                new DalroroMatrix(new Rectangle(638, 427, 205, 47), 0.0000002f, new Vector2(640, 260), new Point(200, 50), Color.White, 0f, new Vector2(205 / 2f, 47 / 2f)));
            matrixs.Add("Back",
                                new DalroroMatrix(new Rectangle(862, 480, 34, 34), 0.0000002f, new Vector2(640, 400), new Point(100, 100), Color.White, 0f, new Vector2(34 / 2, 34 / 2)));
        }
        public void Update(GameTime gameTime, GetTouch getTouch)
        {
            Point point;
            // The point read here serves every button check below, both for the tap test and for
            // the press highlight.
            bool isTap = getTouch.IsTap(out point);
            // A tap inside Update's bounds starts the version check. On other frames the button is
            // black only while held down over it and white otherwise, which also clears the
            // highlight once the finger leaves.
            if (isTap && matrixs["Update"].Bounds.Contains(point))
            {
                ProcessWeb();
            }
            else
            {
                matrixs["Update"].color = getTouch.IsDown && matrixs["Update"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }
            if (isTap && matrixs["Back"].Bounds.Contains(point))
            {
                // The checks are separate ifs, so the Back and WELTAREL tests still run in a frame
                // where Update was tapped.
                Procedures.Back();
            }
            else
            {
                matrixs["Back"].color = getTouch.IsDown && matrixs["Back"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }

            // The key matches the WELTAREL constant. The literal and the constant must stay the
            // same, or the lookup throws.
            if (isTap && matrixs["WELTAREL"].Bounds.Contains(point))
            {
                WebBrowserTask webBrowserTask = new WebBrowserTask();

                Uri mUri;
                // TryCreate guards Show: if the address does not parse, the tap does nothing
                // instead of throwing.
                if (Uri.TryCreate("http://www.studio.example/", UriKind.Absolute, out mUri))
                {
                    webBrowserTask.Uri = mUri;
                    webBrowserTask.Show();
                }
            }
            else
            {
                matrixs["WELTAREL"].color = getTouch.IsDown && matrixs["WELTAREL"].Bounds.Contains(point)
                    ? Color.Black : Color.White;
            }
        }
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch, SpriteFont spriteFont)
        {
            ControlState.BackGroundMatrix.Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            ControlState.MessageMatrix.Draw(ControlState.TextureMatrix, new Point(480,421), gameTime, spriteBatch, new Vector2(280, 240));
            matrixs["BackGround"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            matrixs["Update"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            matrixs["Back"].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            matrixs[WELTAREL].Draw(ControlState.TextureMatrix, gameTime, spriteBatch);
            // The label is drawn at the sprite's position with its origin at half the measured
            // text size, so it is centered on the sprite and uses the sprite's layer depth. It
            // turns translucent black while the sprite is pressed and is grey otherwise.
            spriteBatch.DrawString(spriteFont, WELTAREL,
                matrixs[WELTAREL].position,
                matrixs[WELTAREL].color == Color.Black ?
                new Color(0, 0, 0, 160) : new Color(160, 160, 160, 160), 0, spriteFont.MeasureString(WELTAREL) / 2, 1, SpriteEffects.None, matrixs[WELTAREL].layerDepth
                );
        }
        void ProcessWeb()
        {
            // Each tap creates its own WebClient and handler, and the request runs asynchronously,
            // so Update returns at once and the outcome arrives later in wc_OpenReadCompleted.
            WebClient wc = new WebClient();
            wc.OpenReadCompleted += new OpenReadCompletedEventHandler(wc_OpenReadCompleted);
            wc.OpenReadAsync(new Uri("http://www.studio.example:8099/index.aspx?Versin=1.1&Guid=YOUR_APP_ID"));
        }
        void wc_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            // Cancelled or failed requests end here without any message to the user.
            if (!e.Cancelled && e.Error == null)  //判断操作是否已经被取消，或者引发异常
            {
                string webCode;
                using (StreamReader streamReader = new StreamReader(e.Result))
                    webCode = streamReader.ReadToEnd();
                // The comparison is exact, so only a body of precisely "1" opens the store page,
                // and a body with a trailing newline or spaces falls into the no-update branch.
                if (webCode.Equals("1"))
                {
                    MarketplaceDetailTask trialDetailsTask = new MarketplaceDetailTask();
                    trialDetailsTask.ContentIdentifier = "YOUR_APP_ID";
                    trialDetailsTask.ContentType = MarketplaceContentType.Applications;
                    trialDetailsTask.Show();
                }
                else
                {
                    List<string> buttons = new List<string> { "确定" };
                    // BeginShowMessageBox throws while the Guide is already showing, so in that
                    // case the message is skipped.
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox("提示", "暂无更新\nAlready is the latest version, do not need to update!",
                        buttons, 0, MessageBoxIcon.Alert, new AsyncCallback(RespCallback), null);
                    }
                }
            }
        }
        void RespCallback(IAsyncResult asynchronousResult)
        {
            // EndShowMessageBox completes the asynchronous call. The chosen button index, which is
            // null if the box was dismissed, is not used.
            int? iResult = Guide.EndShowMessageBox(asynchronousResult);
        }
    }

}
