/*
 * Names the states a game's screens and menus can be in, from logo display and loading steps to
 * main game, pause confirmation and game over.
 */
namespace DalviVik
{
    public enum GameState
    {
        /// <summary>
        /// As the first member, NULL has value 0 and is the default of any unset GameState.
        /// </summary>
        NULL,
        Exit,
        Back,
        Menu,
        NewGame,
        Level,
        Start,
        Stop,
        Setup,
        Charts,
        About,
        GameOver,
        Help,
        LogoDisplay,
        MainMenu,
        HardenessMenu,
        ScoreMenu,
        AboutMenu,
        AboutLoad,
        ExitLoad,
        MainGameLoad,
        MainGame,
        MainGame_ConfirmPause,
        Mainbody_GameOver
    }
}
