using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace islandSurvivor
{
    /// <summary>
    /// Runs the screens: every screen is updated and drawn, oldest first, and only the topmost
    /// one gets the input. Hands the screens the sprite batch, the fonts and the input.
    /// </summary>
    public class ScreenManager : DrawableGameComponent
    {
        public List<Screen> screens = new List<Screen>();
        public InputState input = new InputState();

        public SpriteBatch SpriteBatch;
        public SpriteFont Font;
        public SpriteFont smallFont;

        public ScreenManager(Game game)
            : base(game)
        {
        }

        protected override void LoadContent()
        {
            // the fonts come first, a screen's LoadContent reads them
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            Font = Game.Content.Load<SpriteFont>("font");
            smallFont = Game.Content.Load<SpriteFont>("smallFont");

            foreach (Screen screen in screens)
                screen.LoadContent();
        }

        public void AddScreen(Screen screen)
        {
            screen.ScreenManager = this;
            // a screen added before the graphics device exists is loaded in LoadContent
            if (SpriteBatch != null)
                screen.LoadContent();
            screens.Add(screen);
        }

        public override void Update(GameTime gameTime)
        {
            input.Update();

            // a copy, since a screen may add another while it runs
            Screen[] current = screens.ToArray();
            for (int i = 0; i < current.Length; i++)
            {
                bool covered = i < current.Length - 1;
                current[i].Update(gameTime, covered, covered);
            }
            current[current.Length - 1].HandleInput(input);
        }

        public override void Draw(GameTime gameTime)
        {
            foreach (Screen screen in screens)
                screen.Draw(gameTime);
        }
    }
}
