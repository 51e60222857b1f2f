using System;
using Microsoft.Xna.Framework;

namespace islandSurvivor
{
    /// <summary>
    /// One layer of the game, run by the ScreenManager: it loads its content, updates, takes the
    /// input while it is on top, and draws.
    /// </summary>
    public abstract class Screen
    {
        public ScreenManager ScreenManager;

        // the screens do not fade, so they are always fully opaque
        public byte TransitionAlpha = 255;

        public virtual void LoadContent()
        {
        }

        public virtual void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
        }

        public virtual void HandleInput(InputState input)
        {
        }

        public virtual void Draw(GameTime gameTime)
        {
        }
    }
}
