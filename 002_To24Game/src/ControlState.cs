/*
 * Runs the game's screen state machine: every frame Update and Draw switch on
 * Procedures.ProceduresState and pass the work to the matching screen object, while static fields
 * hold the texture and sprites the screens share. The constructor loads only the logo image. After
 * TrademarkDisplayTime has passed, LogoDisplayUpdate moves to the main menu and LoadGame replaces
 * the content with the game data and creates every screen object, so those objects are still null
 * during the logo phase. The Back button or Escape key is handled before the state dispatch, and a
 * finished game may ask for a name to store with a high score.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using Microsoft.Xna.Framework.Media;
using WPXnaAdvertising;
using DalviVik;
using Microsoft.Phone.Tasks;
namespace To24Game
{
    /// <summary>
    /// 游戏参数控制器
    /// </summary>
    class ControlState
    {
        #region 初始化游戏作用数据
        /// <summary>
        /// Read by every screen and by ControlKey at draw time; LoadGame replaces the logo image
        /// with the main image sheet, so later draws pick up the new texture.
        /// </summary>
        public static Texture2D TextureMatrix;//位图矩阵

        /// <summary>
        /// Full-screen backdrop, also drawn by LevelMenu under its panel and buttons.
        /// </summary>
        public static DalroroMatrix BackGroundMatrix;//背景矩阵

        /// <summary>
        /// Panel sprite drawn by LevelMenu just above the background.
        /// </summary>
        public static DalroroMatrix MessageMatrix;//对话框

        /// <summary>
        /// Milliseconds added up during the logo phase; reset to 0 once it ends.
        /// </summary>
        public static int timerTrademark;//计时器
        public const int TrademarkDisplayTime = 2000;//标识显示时长

        /// <summary>
        /// Runs before the first use of ControlState, so the "TFtest" settings are loaded before
        /// any screen exists; the returned flag is not used.
        /// </summary>
        static ControlState()
        {
            Boolean tempHas = IniData.InitLoad("TFtest");
        }

        ~ControlState()
        {
            // Saves under the same name the static constructor loaded.
            IniData.InitSave("TFtest");
        }

        /// <summary>
        /// Created in LoadGame and handed to each screen's Update so all screens read touches
        /// through one object.
        /// </summary>
        private GetTouch getTouch;
        //上一帧Esc键(代替手机Back键)是否按下
        private bool isEscapeDown;
        //游戏主体处理类
        private GameMainBody gameMainBody;

        //游戏主菜单
        private GameMainMenu gameMainMenu;

        //游戏关于菜单
        private AboutMenu aboutMenu;

        //游戏难度选择界面
        private LevelMenu levelMenu;

        //游戏得分统计界面
        private ScoreMenu scoreMenu;

        //游戏专用随机数产生器
        private Random rnd;

        /// <summary>
        /// 标准字体
        /// </summary>
        private SpriteFont spriteFont;
        /// <summary>
        /// 插屏广告对象
        /// </summary>
        private WPXnaAdvertising.WindowsPhoneXnaAd windowsPhoneXnaAd;
        /// <summary>
        /// Loads only the logo so something shows at once, and centres it on the 800x480 screen by
        /// putting the origin at the texture's centre and the position at (400,240), whatever the
        /// image size.
        /// </summary>
        public ControlState(Game NowGame)
        {
            timerTrademark = 0;
            Procedures.Clrscr(GameState.LogoDisplay);
            NowGame.Content.RootDirectory = "Content\\Logo";
            TextureMatrix = NowGame.Content.Load<Texture2D>("Logo800_480");
            BackGroundMatrix = new DalroroMatrix(TextureMatrix.Bounds, 0f, new Vector2(400, 240),
                new Point(TextureMatrix.Width, TextureMatrix.Height), Color.White,
                0.0f, new Vector2((float)(TextureMatrix.Width / 2), (float)(TextureMatrix.Height / 2)));
        }
        #endregion

        /// <summary>
        /// 每次游戏更新
        /// </summary>
        /// <param name="gameTime">游戏时序</param>
        /// <param name="paramThisGame">当前游戏</param>
        public void Update(GameTime gameTime, Game paramThisGame)
        {
            #region Windows Phone 特殊处理
            // The phone's Back key exits from top-level screens. During play it asks to pause, and
            // anywhere else it returns to the previous state. On the desktop the Escape key stands
            // for it, once per press.
            bool tempEscape = Keyboard.GetState().IsKeyDown(Keys.Escape);
            if (GamePad.GetState(PlayerIndex.One).Buttons.Back == ButtonState.Pressed || (tempEscape && !isEscapeDown))
            {
                // Exiting from play is not immediate: MainGame moves to MainGame_ConfirmPause,
                // which the dispatch below still sends to gameMainBody.Update.
                switch (Procedures.ProceduresState)
                {
                    case GameState.LogoDisplay:
                    case GameState.ExitLoad:
                    case GameState.AboutLoad:
                    case GameState.MainMenu:
                    case GameState.Mainbody_GameOver:
                        paramThisGame.Exit();
                        break;
                    case GameState.MainGame:
                        Procedures.ProceduresState = GameState.MainGame_ConfirmPause;
                        break;
                    default:
                        Procedures.Back();
                        break;
                }
            }
            // Stored after the check on every frame, so the next frame can tell a new Escape press
            // from a key still held down.
            isEscapeDown = tempEscape;
            #endregion
            switch (Procedures.ProceduresState)
            {
                case GameState.AboutMenu:
                    aboutMenu.Update(gameTime, getTouch);
                    break;
                case GameState.ScoreMenu:
                    scoreMenu.Update(gameTime, getTouch);
                    break;
                case GameState.MainMenu:
                    gameMainMenu.Update(gameTime, getTouch);
                    break;
                case GameState.MainGameLoad:
                    // Builds the round with the mode the player picked in LevelMenu, all in one
                    // frame, then moves straight on to MainGame.
                    gameMainBody.InitGame(rnd,levelMenu.gameMode);
                    Procedures.Goto(GameState.MainGame);
                    break;
                case GameState.HardenessMenu:
                    levelMenu.Update(gameTime, getTouch);
                    break;
                case GameState.MainGame:
                case GameState.MainGame_ConfirmPause:
                    gameMainBody.Update(gameTime,getTouch,rnd);
                    windowsPhoneXnaAd.CreateAd(gameTime, 5000);
                    break;
                case GameState.LogoDisplay:
                    LogoDisplayUpdate(gameTime.ElapsedGameTime.Milliseconds,paramThisGame);
                    break;
                case GameState.Mainbody_GameOver:
                    windowsPhoneXnaAd.DisVisible();
                    // A non-negative result is used as the slot index; the same table size 6 and
                    // mode string are passed to AddSorce below so both calls refer to the same
                    // table.
                    int tempIndex = ScoreData.IsHighScore(gameMainBody.Score, 6, gameMainBody.gameMode.ToString());
                    // Only one Guide dialog may be open at a time, so the name entry is skipped
                    // while another is showing.
                    if (tempIndex >= 0 && (!Guide.IsVisible))
                    {
                        Guide.BeginShowKeyboardInput(PlayerIndex.One, "新记录诞生啦!", "请留下您的大名!", "",
                          delegate(IAsyncResult r)
                          {
                              // A null result means the entry was cancelled, and then no score is
                              // stored.
                              String tempOver = Guide.EndShowKeyboardInput(r);
                              if (tempOver != null)
                              {
                                  //过滤非法字符
                                  tempOver = tempOver.Length > 10 ? tempOver.Substring(0, 10) : tempOver;
                                  string myName = string.Empty;
                                  for (int i = 0; i < tempOver.Length; i++)
                                  {
                                      // Only ASCII letters, digits and '_' survive; every other
                                      // character becomes '?', so "李Bob!" is stored as "?Bob?".
                                      if ((tempOver[i] >= 'A' && tempOver[i] <= 'Z')||
                                          (tempOver[i] >= 'a' && tempOver[i] <= 'z')||
                                          (tempOver[i] >= '0' && tempOver[i] <= '9')||
                                          tempOver[i] == '_')
                                      {
                                          myName += tempOver[i];
                                      }
                                      else
                                      {
                                          myName += '?';
                                      }
                                  }
                                  // An empty entry gives an empty myName and is stored as "No
                                  // name".
                                  ScoreData.AddSorce(myName.Length > 0 ? myName : "No name", gameMainBody.Score, tempIndex, 6, gameMainBody.gameMode.ToString());
                              }
                          },
                          null);
                    }
                    // Runs in the same frame the dialog is opened, so the callback above finishes
                    // later, after this state has already been left.
                    Procedures.Back();
                    break;
                default:
                    // Covers every state not listed, including ExitLoad set by the main menu's
                    // exit button and AboutLoad, so reaching any of them closes the game.
                    paramThisGame.Exit();
                    break;
            }
        }

        /// <summary>
        /// 每次游戏绘制图象
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // States without a case draw nothing beyond the cleared screen; MainGameLoad and
            // Mainbody_GameOver reuse the level menu picture for the frame they last.
            switch (Procedures.ProceduresState)
            {
                case GameState.MainMenu:
                    gameMainMenu.Draw(gameTime, spriteBatch);
                    break;
                case GameState.MainGameLoad:
                case GameState.HardenessMenu:
                case GameState.Mainbody_GameOver:
                    levelMenu.Draw(gameTime,spriteBatch);
                    break;
                case GameState.MainGame:
                case GameState.MainGame_ConfirmPause:
                    gameMainBody.Draw(gameTime, spriteBatch, spriteFont, rnd);
                    break;
                case GameState.ScoreMenu:
                    scoreMenu.Draw(gameTime, spriteBatch, spriteFont);
                    break;
                case GameState.AboutMenu:
                    aboutMenu.Draw(gameTime,spriteBatch, spriteFont);
                    break;
                case GameState.LogoDisplay:
                    LogoDisplayDraw(gameTime, spriteBatch);
                    break;
            }
        }

        #region LogoDisplay 游戏第一阶段程序
        private void LogoDisplayUpdate(int paramLastUpdateIntervalToMilliseconds,Game paramThisGame)
        {
            #region 显示商标指定时间之后
            // With 33 ms per frame at the fixed 30 updates per second, 60 frames reach 1980 and
            // the 61st reaches 2013, which ends the logo phase.
            if ((timerTrademark += paramLastUpdateIntervalToMilliseconds) >= TrademarkDisplayTime)
            {
                // If background music is already playing, offers to pause it; the answer arrives
                // later in RespCallback, where the first button pauses it.
                if (MediaPlayer.State == MediaState.Playing)
                {
                    List<string> myLoadList = new List<string>();
                    myLoadList.Add("是");
                    myLoadList.Add("否");
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox("当前正在播放音乐",
                            "是否暂停当前播放的音乐以便更好的体验游戏",
                            myLoadList, 0, MessageBoxIcon.Alert, RespCallback, null);
                    }
                }
                // The move to the main menu does not wait for the message box; it happens in the
                // same frame whether or not the box was shown.
                Procedures.ProceduresState = GameState.MainMenu;
                timerTrademark = 0;
                // Must run before the next Update, because the MainMenu state immediately calls
                // gameMainMenu.Update.
                LoadGame(paramThisGame);
            }
            #endregion
        }

        /// <summary>
        /// 每次游戏绘制图标轮显示
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        private void LogoDisplayDraw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            BackGroundMatrix.Draw(TextureMatrix, gameTime, spriteBatch);
        }

        /// <summary>
        /// 载入游戏矩阵，数据，时间等对象
        /// </summary>
        private void LoadGame(Game paramThisGame)
        {
            // Frees the logo texture; TextureMatrix and BackGroundMatrix are reassigned below
            // before the next Draw uses them.
            paramThisGame.Content.Unload();
            paramThisGame.Content.RootDirectory = "Content\\Data";//设置共享
            gameMainBody = new GameMainBody(paramThisGame.Content);//游戏主体处理类
            gameMainMenu = new GameMainMenu();//游戏主菜单
            aboutMenu = new AboutMenu();//游戏关于菜单
            levelMenu = new LevelMenu();//游戏难度选择菜单
            scoreMenu = new ScoreMenu();//游戏得分菜单
            rnd = new Random();//游戏专用随机数产生器
            getTouch = new GetTouch();//游戏触控器
            //游戏字体导入
            spriteFont = paramThisGame.Content.Load<SpriteFont>("方正姚体");
            
            //游戏系统配置文件初始化
            IniData.InitLoad("To24Game");
            //游戏共享图片导入
            TextureMatrix = paramThisGame.Content.Load<Texture2D>("Images");
            //游戏共享图片矩阵定义
            BackGroundMatrix = new DalroroMatrix(
                new Rectangle(0, 475, 800, 480)
                , 0f, new Vector2(400, 240), new Point(800, 480),
               Color.White, 0f, new Vector2(400, 240));
            // The panel's origin is half its 542x421 size and its position is the screen centre,
            // so it sits centred on the 800x480 screen.
            MessageMatrix = new DalroroMatrix(
                 new Rectangle(5,955,542,421)
                , 0.0000001f, new Vector2(400, 240), new Point(542, 421),
               Color.White, 0f, new Vector2(542 / 2f, 421 / 2f));
            //音效导入
            string[] mySoundNames = { "Right", "Error" };
            // Names and sound instances are paired by position in the two arrays, so "Right" goes
            // with the Right effect and "Error" with the Error effect.
            GameAudio.AddSoundEffect(mySoundNames, new SoundEffectInstance[]{
                paramThisGame.Content.Load<SoundEffect>("Right").CreateInstance(),
                paramThisGame.Content.Load<SoundEffect>("Error").CreateInstance()
            });
            //实例化插屏广告对象
            windowsPhoneXnaAd = new WindowsPhoneXnaAd(paramThisGame,"YOUR_AD_APPLICATION_ID", "YOUR_AD_UNIT_ID", new Rectangle(160, 0, 480, 80));
            // Called right after construction, so the ad object is set up before the MainGame
            // states use it.
            windowsPhoneXnaAd.AdsInitialize();
        }
        #endregion
        /// <summary>
        /// 用于处理消息回收后的行为
        /// </summary>
        /// <param name="asynchronousResult">异步回调接口</param>
        void RespCallback(IAsyncResult asynchronousResult)
        {
            // No value means the box was closed without a choice; 0 is the first button in the
            // list built in LogoDisplayUpdate.
            int? tempResult = Guide.EndShowMessageBox(asynchronousResult);
            if (tempResult.HasValue)
            {
                switch (tempResult.Value)
                {
                    case 0://暂停音乐播放
                        MediaPlayer.Pause();
                        break;
                    case 1:
                        break;
                }
            }
        }
    }
}
