using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace islandSurvivor
{
    /// <summary>
    /// The keyboard and mouse as read by one poll. Keys count while held down; a click counts
    /// only on the poll its button went down.
    /// </summary>
    public class InputState
    {
        public KeyboardState keyboard;
        public MouseState mouse;
        public MouseState lastMouse;

        // the mouse in window pixels
        public Vector2 m_mousePos;

        public void Update()
        {
            keyboard = Keyboard.GetState();
            lastMouse = mouse;
            mouse = Mouse.GetState();
            m_mousePos = new Vector2(mouse.X, mouse.Y);
        }

        public bool IsUpArrow()
        {
            return keyboard.IsKeyDown(Keys.Up);
        }

        public bool IsWKey()
        {
            return keyboard.IsKeyDown(Keys.W);
        }

        public bool IsDKey()
        {
            return keyboard.IsKeyDown(Keys.D);
        }

        public bool IsLeftClick()
        {
            return mouse.LeftButton == ButtonState.Pressed && lastMouse.LeftButton == ButtonState.Released;
        }

        public bool IsRightClick()
        {
            return mouse.RightButton == ButtonState.Pressed && lastMouse.RightButton == ButtonState.Released;
        }
    }
}
