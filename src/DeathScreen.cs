using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace islandSurvivor
{
    /// <summary>
    /// The end of the game, by death or by rescue: its message stands over the island, which
    /// gets no more input.
    /// </summary>
    public class DeathScreen : Screen
    {
        public string message;

        public DeathScreen(string _message)
        {
            message = _message;
        }

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // centred over the map
            Vector2 size = font.MeasureString(message);
            Vector2 place = new Vector2(510 - size.X / 2, 286 - size.Y / 2);

            spriteBatch.Begin();
            spriteBatch.DrawString(font, message, place, Color.Yellow);
            spriteBatch.End();
        }
    }
}
