using System;
using Microsoft.Xna.Framework;

namespace islandSurvivor
{
    /// <summary>
    /// The game: a 1024 by 768 window with one island screen, run by the ScreenManager.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        public ScreenManager screenManager;
        public World world;
        public IslandScreen islandScreen;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 1024;
            graphics.PreferredBackBufferHeight = 768;
            // the player aims and clicks with the mouse
            IsMouseVisible = true;
            Content.RootDirectory = "Content";

            screenManager = new ScreenManager(this);
            Components.Add(screenManager);

            world = new World();
            islandScreen = new IslandScreen(world);
            screenManager.AddScreen(islandScreen);
            islandScreen.starterItem();
            // there is no edit menu to leave, so the player starts enabled
            world.player.enabled = true;
        }
    }
}
