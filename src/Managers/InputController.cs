using BrimeRio.UI;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BrimeRio.Managers
{
    public enum MouseButtons
    {
        None,
        LeftButton,
        RightButton,
        MiddleButton
    }

    public delegate void MousePress(MouseButtons button);
    public delegate void MouseRelease(MouseButtons button);
    public delegate void ScrollWheel(float delta);
    public delegate void KeyPress(Keys key);
    public delegate void KeyRelease(Keys key);

    public class InputController
    {
        // Normal mouse press
        public event MousePress OnMousePress;

        // Normal mouse release
        public event MouseRelease OnMouseRelease;

        // Scroll
        public event ScrollWheel OnScrollWheel;

        // Normal key press
        public event KeyPress OnKeyPress;

        // Normal Key release
        public event KeyRelease OnKeyRelease;

        private int LastScroll;                     //Last scroll
        private MouseButtons MousePressed;          //Button pressed
        private KeyboardState PrevKeysS;            //Previous key state
        private bool _IgnoreMousePress;              //Will ignore mouse press if a mouse was clicked above the Forms

        public bool IgnoreMousePress
        {
            get { return _IgnoreMousePress; }
            set { _IgnoreMousePress = value; }
        }

        public InputController()
        {
            LastScroll = 0;
            MousePressed = MouseButtons.None;
        }

        public void Update()
        {
            // Get keyboard state
            KeyboardState KeysState = Keyboard.GetState();

            // Get mouse state
            MouseState MouseState = Mouse.GetState();

            // Save all the pressed keys to this array
            Keys[] ArrayPressed = KeysState.GetPressedKeys();

            // Save all the old keys to this array
            Keys[] OldArrayPressed = PrevKeysS.GetPressedKeys();

            foreach (Keys K in ArrayPressed)
            {
                if (PrevKeysS.IsKeyUp(K))
                    if (OnKeyPress != null) OnKeyPress(K);
            }

            foreach (Keys K in OldArrayPressed)
            {
                if (KeysState.IsKeyUp(K))
                    if (OnKeyRelease != null) OnKeyRelease(K);
            }

            // set the state as the old state at the end
            PrevKeysS = KeysState;

            // check if the mouse is being clicked inside the game window
            if (MouseState.X >= 0 && MouseState.Y >= 0 && MouseState.X <= Global_Core.ScrW() && MouseState.Y <= Global_Core.ScrH())
            {
                // Create bools so we know what button is clicked
                bool LeftPress = MouseState.LeftButton == ButtonState.Pressed;
                bool RightPress = MouseState.RightButton == ButtonState.Pressed;
                bool MiddlePress = MouseState.MiddleButton == ButtonState.Pressed;

                // Create bools so we know what button is released
                bool LeftRelease = MouseState.LeftButton == ButtonState.Released;
                bool RightRelease = MouseState.RightButton == ButtonState.Released;
                bool MiddleRelease = MouseState.MiddleButton == ButtonState.Released;

                // Check if the mouse is pressed and the MouseButton is none
                if (LeftPress  && MousePressed == MouseButtons.None)
                {
                    if (OnMousePress != null) OnMousePress(MouseButtons.LeftButton); // Throw the event to the user
                    MousePressed = MouseButtons.LeftButton; // Set the mouse button state to left press
                }

                // Check if the mouse is pressed and the MouseButton is none
                if (RightPress && MousePressed == MouseButtons.None)
                {
                    if (OnMousePress != null) OnMousePress(MouseButtons.RightButton); // Throw the event to the user
                    MousePressed = MouseButtons.RightButton; // Set the mouse button state to right press
                }

                // Check if the mouse is pressed and the MouseButton is none
                if (MiddlePress && MousePressed == MouseButtons.None)
                {
                    if (OnMousePress != null) OnMousePress(MouseButtons.MiddleButton); // Throw the event to the user
                    MousePressed = MouseButtons.MiddleButton; // Set the mouse button state to middle press
                }

                // Check if the mouse is released and the MouseButton is left button
                if (LeftRelease && MousePressed == MouseButtons.LeftButton)
                {
                    if (OnMouseRelease != null) OnMouseRelease(MouseButtons.LeftButton); // Throw the event to the user
                    MousePressed = MouseButtons.None;  // set the last mouse button to nothing
                    IgnoreMousePress = false;
                }

                // Check if the mouse is released and the MouseButton is right button
                if (RightRelease && MousePressed == MouseButtons.RightButton)
                {
                    if (OnMouseRelease != null) OnMouseRelease(MouseButtons.RightButton);   // Throw the event to the user
                    MousePressed = MouseButtons.None;   // set the last mouse button to nothing
                }

                // Check if the mouse is released and the MouseButton is middle button
                if (MiddleRelease && MousePressed == MouseButtons.MiddleButton )
                {
                    if (OnMouseRelease != null) OnMouseRelease(MouseButtons.MiddleButton);  // Throw the event to the user
                    MousePressed = MouseButtons.None;
                }
            }

            // Scroll if the user scroll up
            if (MouseState.ScrollWheelValue > LastScroll)
                if (OnScrollWheel != null) OnScrollWheel(1f);

            // Scroll if the user scroll down
            if (MouseState.ScrollWheelValue < LastScroll)
                if (OnScrollWheel != null) OnScrollWheel(-1f);

            // Save the last scroll wheel as normal
            LastScroll = MouseState.ScrollWheelValue;
        }

    }
}
