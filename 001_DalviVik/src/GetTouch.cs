/*
 * Reads touch input from the XNA TouchPanel in two ways: queued gestures, read one per call, and
 * the raw touch locations of the current frame. The raw-location methods share the isDown flag, so
 * IsTap reports a tap only when one call saw contact and the next saw none. These methods should
 * therefore run once per frame, and calling the list version between IsTap calls changes the
 * result. The Point overloads wrap the Vector2 ones and truncate their values.
 */
namespace DalviVik
{
    using System.Collections.Generic;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Input.Touch;

    public class GetTouch
    {
        bool isDown;
        TouchCollection touchState;
        Vector2 locationPosition;

        public bool IsDown
        {
            get { return this.isDown; }
        }

        public GetTouch()
        {
            this.isDown = false;
        }

        /// <summary>
        /// Sets the panel-wide EnabledGestures, which holds for every gesture read; the
        /// parameterless constructor leaves it unchanged.
        /// </summary>
        public GetTouch(GestureType paramEnabledGestures)
        {
            TouchPanel.EnabledGestures = paramEnabledGestures;
            this.isDown = false;
        }

        public GestureType GetTouchInput(out Point paramPosition, out Point paramPosition2, out Point paramDelta, out Point paramDelta2)
        {
            Vector2 lPos, lPos2, lDelt, lDelt2;
            GestureType lGesture = GetTouchInput(out lPos, out lPos2, out lDelt, out lDelt2);
            // The cast truncates toward zero, so 12.7 becomes 12, and the -1 no-gesture marker
            // stays -1.
            paramPosition = new Point((int)lPos.X, (int)lPos.Y);
            paramPosition2 = new Point((int)lPos2.X, (int)lPos2.Y);
            paramDelta = new Point((int)lDelt.X, (int)lDelt.Y);
            paramDelta2 = new Point((int)lDelt2.X, (int)lDelt2.Y);
            return lGesture;
        }

        public GestureType GetTouchInput(out Vector2 paramPosition, out Vector2 paramPosition2, out Vector2 paramDelta, out Vector2 paramDelta2)
        {
            GestureType lGesture = GestureType.None;
            // (-1,-1) marks "no position" when no gesture is read; the deltas stay zero.
            Vector2 lZeros = new Vector2(-1);
            paramPosition2 = paramPosition = lZeros;
            paramDelta2 = paramDelta = Vector2.Zero;
            // At most one gesture is taken per call; any others stay queued for later calls.
            if (TouchPanel.IsGestureAvailable)
            {
                GestureSample lSample = TouchPanel.ReadGesture();
                if (GestureType.None != (lGesture = lSample.GestureType))
                {
                    paramPosition = lSample.Position;
                    paramPosition2 = lSample.Position2;
                    paramDelta = lSample.Delta;
                    paramDelta2 = lSample.Delta2;
                }
            }
            return lGesture;
        }

        public List<Vector2> GetTouchInput()
        {
            List<Vector2> lTouchList = new List<Vector2>(); //create empty Vector2 List
            this.touchState = TouchPanel.GetState();  //get Current TouchPanel State

            foreach (TouchLocation location in this.touchState) //iterate through touch locations
            {
                switch (location.State) //check for states we want
                {
                    case TouchLocationState.Moved:
                    case TouchLocationState.Pressed:
                        lTouchList.Add(location.Position); //add the location to the list
                        break;
                }
            }
            // Updating isDown here also changes what the next IsTap call reports.
            this.isDown = lTouchList.Count > 0;
            return lTouchList; //return the list
        }

        public bool IsTap(out Vector2 paramPoint)
        {
            bool lTapped = false;
            bool lHasTouch = false;
            this.touchState = TouchPanel.GetState();  //get Current TouchPanel State

            foreach (TouchLocation location in this.touchState) //iterate through touch locations
            {
                switch (location.State)
                {
                    case TouchLocationState.Moved:
                    case TouchLocationState.Pressed:
                        lHasTouch = true;
                        // With several touches, the last active one in the collection supplies the
                        // position.
                        this.locationPosition = location.Position;
                        break;
                }
            }
            // On release no location is active, so the position from the previous contact is
            // returned, which is where the tap ended.
            paramPoint = this.locationPosition;
            // Example: frame one has a Pressed touch, so isDown becomes true and this returns
            // false; frame two has none, so this returns true.
            lTapped = (this.isDown && !lHasTouch);
            this.isDown = lHasTouch;
            return lTapped;
        }

        public bool IsTap(out Point paramPoint)
        {
            bool lTapped = false;
            paramPoint = new Point(-1, -1);
            Vector2 lPos;
            // The inner call has already updated IsDown, so the position is filled in while a
            // finger is still down as well as on a tap; otherwise it stays (-1,-1).
            if ((lTapped = this.IsTap(out lPos)) || this.IsDown)
            {
                paramPoint = new Point((int)lPos.X, (int)lPos.Y);
            }

            return lTapped;
        }
    }
}
