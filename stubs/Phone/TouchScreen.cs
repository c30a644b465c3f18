// Stand-in for the phone's touch screen: MonoGame DesktopGL feeds no touch, so each frame this
// component turns the left mouse button into one finger on MonoGame's TouchPanel (Pressed when it
// goes down, Moved when it moves while held, Released when it comes up), through TouchPanel's
// internal AddEvent.
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace PhoneStubs
{
    public class TouchScreen : GameComponent
    {
        private static readonly MethodInfo addEvent = typeof(TouchPanel).GetMethod("AddEvent",
            BindingFlags.Static | BindingFlags.NonPublic, null,
            new[] { typeof(int), typeof(TouchLocationState), typeof(Vector2) }, null);

        private bool isDown;
        private Vector2 position;

        public TouchScreen(Game game) : base(game)
        {
        }

        /// <summary>
        /// Feeds one finger's state to TouchPanel, as the phone's screen would.
        /// </summary>
        public static void Touch(TouchLocationState state, Vector2 position)
        {
            addEvent.Invoke(null, new object[] { 0, state, position });
        }

        public override void Update(GameTime gameTime)
        {
            MouseState mouse = Mouse.GetState();
            bool down = mouse.LeftButton == ButtonState.Pressed;
            Vector2 lastPosition = position;
            position = new Vector2(mouse.X, mouse.Y);
            if (down != isDown || (down && position != lastPosition))
            {
                Touch(down ? (isDown ? TouchLocationState.Moved : TouchLocationState.Pressed) : TouchLocationState.Released, position);
            }
            isDown = down;
        }
    }
}
