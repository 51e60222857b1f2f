/*
 * Checks the island game by driving one shared Game1, built and run for a single frame by
 * GameFixture, so every screen added later loads its content straight away. Most tests push a
 * fresh IslandScreen over that game with NewIsland and feed it hand-built InputState objects
 * through HandleInput, bypassing the ScreenManager's own polling. Results are read back from the
 * player, the world and the shared screen list. TopMessage looks at the top of that list, so a
 * test that ends the game leaves its DeathScreen on the stack until the next NewIsland covers it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;
using islandSurvivor;

// The game owns one window and one graphics device: every test runs on it, one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace islandSurvivor.Tests
{
    /// <summary>
    /// The game as Program starts it, run for one frame under the display .ci/run sets up.
    /// </summary>
    public class GameFixture
    {
        public Game1 game = new Game1();

        public GameFixture()
        {
            // RunOneFrame makes the ScreenManager load the sprite batch and fonts; once
            // SpriteBatch is set, AddScreen loads each new screen's content at once instead of
            // waiting.
            game.RunOneFrame();
        }
    }

    public class GameTests : IClassFixture<GameFixture>
    {
        Game1 game;
        /// <summary>
        /// This is the live list, not a copy, so TopMessage sees any DeathScreen the island pushes
        /// during a test.
        /// </summary>
        List<Screen> screens;

        public GameTests(GameFixture fixture)
        {
            game = fixture.game;
            screens = game.screenManager.screens;
        }

        // A new island added to the running game as Game1 adds its own. No Draw runs on it, so
        // its view stays at 0,0 and screen pixels are world pixels.
        IslandScreen NewIsland(out Player player, out World world)
        {
            world = new World();
            IslandScreen island = new IslandScreen(world);
            // The new island goes on top of the stack, above any DeathScreen left by an earlier
            // test, so TopMessage returns null until this island ends the game.
            game.screenManager.AddScreen(island);
            player = world.player;
            player.enabled = true;
            return island;
        }

        static void Press(IslandScreen island, params Keys[] keys)
        {
            // A fresh InputState has both mouse states at their defaults with every button
            // released, so neither click check is true. Only the given keys are down, and Press
            // with no keys is a poll with no input at all.
            InputState input = new InputState();
            input.keyboard = new KeyboardState(keys);
            island.HandleInput(input);
        }

        // one poll on which the button went down over the point
        static void Click(IslandScreen island, Vector2 at, bool right)
        {
            InputState input = new InputState();
            input.m_mousePos = at;
            ButtonState left = right ? ButtonState.Released : ButtonState.Pressed;
            ButtonState other = right ? ButtonState.Pressed : ButtonState.Released;
            // The arguments are x, y, scroll wheel, then left, middle, right and the two extra
            // buttons. Because lastMouse stays at its released default, the pressed button counts
            // as a new click.
            input.mouse = new MouseState((int)at.X, (int)at.Y, 0, left, ButtonState.Released, other, ButtonState.Released, ButtonState.Released);
            island.HandleInput(input);
        }

        static void ClickSlot(IslandScreen island, int slot, bool right)
        {
            // For slots 0 to 3 this clicks at x 642, 722, 802 and 882, always at y 672.
            Click(island, new Vector2(610 + slot * 80 + 32, 672), right);
        }

        static Vector2 Centre(Item item)
        {
            // An item's square is 64 pixels, so adding 32 gives its middle. With the view at 0,0
            // this is also the screen point.
            return item.pos + new Vector2(32, 32);
        }

        string TopMessage()
        {
            // The as cast yields null when the top screen is the island itself.
            DeathScreen top = screens[screens.Count - 1] as DeathScreen;
            return top == null ? null : top.message;
        }

        [Fact]
        public void StartShowsTheIslandWithTheStarterCanteen()
        {
            World world = game.world;
            Assert.Contains(game.islandScreen, screens);
            Assert.True(world.player.enabled);
            // The canteen comes from the starterItem call in Game1; NewIsland islands skip that
            // call and start with an empty inventory.
            Assert.Equal("canteen", world.player.inventory[0].name);

            // the far edges are always sea; a 99 tile wide or high island reaches row or column 0
            for (int i = 0; i < 100; i++)
            {
                Assert.Equal(World.OVER_SEAWATER, world.data[99, i]);
                Assert.Equal(World.OVER_SEAWATER, world.data[i, 99]);
            }
            // The player starts at 3200,3200, which must be on land.
            Assert.NotEqual(World.OVER_SEAWATER, world.currentSpot());
            Assert.InRange(world.items.FindAll(item => item.name == "fruit").Count, 8, 12);
            Assert.InRange(world.items.FindAll(item => item.name == "crate").Count, 5, 9);

            // each frame makes new hunger and thirst bars: last frame's must be freed
            FieldInfo bar = typeof(IslandScreen).GetField("hungerBar", BindingFlags.NonPublic | BindingFlags.Instance);
            Texture2D last = (Texture2D)bar.GetValue(game.islandScreen);
            // One more frame runs the island's Draw again, replacing the texture read just before
            // it.
            game.RunOneFrame();
            Assert.True(last.IsDisposed);
        }

        [Fact]
        public void WalkStepsTowardTheAngleAndNotPastTheEdge()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);
            player.angle = (float)Math.PI;

            Press(island, Keys.W);
            // At this angle one W poll moves the player 3.5 pixels along X and none along Y.
            Assert.Equal(3203.5f, player.pos.X, 3);
            Assert.Equal(3200f, player.pos.Y, 3);
            Assert.True(player.in_motion);

            // From 6198 a 3.5 pixel step would reach 6201.5; the test expects that step refused
            // and the player left standing.
            player.pos = new Vector2(6198, 3200);
            Press(island, Keys.Up);
            Assert.Equal(6198f, player.pos.X);
            Assert.False(player.in_motion);
        }

        [Fact]
        public void ThirstAndHungerDrainAndThirstEndsTheGame()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);

            // Each GameTime here has zero elapsed time, yet the bars are expected to fall after
            // 200 calls.
            for (int i = 0; i < 200; i++)
                island.Update(new GameTime(), false, false);
            Assert.True(player.thirst < 100);
            Assert.True(player.hunger < 100);

            player.thirst = 0;
            // An empty poll is enough for the island to see the zero thirst and push the end
            // screen.
            Press(island);
            Assert.Equal("You die of thirst.", TopMessage());

            // the end screen is on top now: the island would add another one if it got the input
            int count = screens.Count;
            // This Update reads the real keyboard and mouse but hands the input only to the top
            // screen, the DeathScreen, whose HandleInput is the empty one from Screen.
            game.screenManager.Update(new GameTime());
            Assert.Equal(count, screens.Count);
        }

        [Fact]
        public void DrinkOnlyFromAPond()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);
            // the tile under the player at 3200,3200
            world.data[50, 50] = World.OVER_WATER;

            player.thirst = 99;
            Press(island, Keys.D);
            // Drinking twice from 99 leaves thirst at exactly 100, so the gain stops at full.
            Press(island, Keys.D);
            Assert.Equal(100, player.thirst);

            player.thirst = 50;
            world.data[50, 50] = World.OVER_SEAWATER;
            Press(island, Keys.D);
            // Neither sea water nor an ordinary tile, here 2, gives a drink.
            world.data[50, 50] = 2;
            Press(island, Keys.D);
            Assert.Equal(50, player.thirst);
        }

        [Fact]
        public void GroundItemsWithinReachAreTakenOrEaten()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);
            // Clearing removes the random fruit and crates so each click can only hit the item
            // placed for it.
            world.items.Clear();

            Item crate = new Item(player.pos + new Vector2(20, 20), "crate", 0);
            world.items.Add(crate);
            Click(island, Centre(crate), false);
            Assert.DoesNotContain(crate, world.items);
            // The island's inventory starts empty, so slot 0 holds whatever the crate gave.
            Assert.Contains(player.inventory[0].name, new[] { "canteen", "fishing pole" });

            // With all four slots full the crate cannot be opened and stays on the ground.
            player.inventory = new Item[] { new Item("fish"), new Item("fish"), new Item("fish"), new Item("fish") };
            world.items.Add(crate);
            Click(island, Centre(crate), false);
            Assert.Contains(crate, world.items);
            // with no room a canteen or a fishing pole stays on the ground too
            Item canteen = new Item(player.pos + new Vector2(-60, 20), "canteen", 5);
            Item pole = new Item(player.pos + new Vector2(20, -60), "fishing pole", 0);
            world.items.Add(canteen);
            world.items.Add(pole);
            Click(island, Centre(canteen), false);
            Click(island, Centre(pole), false);
            Assert.Contains(canteen, world.items);
            Assert.Contains(pole, world.items);

            // The far fruit is 200 pixels off and out of reach. The near one is eaten on the spot,
            // raising hunger from 50 to 60 without using a slot.
            Item far = new Item(player.pos + new Vector2(200, 0), "fruit", 0);
            Item fruit = new Item(player.pos - new Vector2(40, 40), "fruit", 0);
            world.items.Add(far);
            world.items.Add(fruit);
            player.hunger = 50;
            Click(island, Centre(far), false);
            Assert.Contains(far, world.items);
            Click(island, Centre(fruit), false);
            Assert.DoesNotContain(fruit, world.items);
            Assert.Equal(60, player.hunger);
        }

        [Fact]
        public void InventoryCanteenFishAndFishingPole()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);
            player.inventory = new Item[] { new Item("canteen", 2), new Item("fish"), new Item("fishing pole"), null };
            player.thirst = 50;
            player.hunger = 10;

            // Each canteen charge gives 10 thirst: 50 becomes 60 with 1 charge left, then 70 with
            // the slot cleared.
            ClickSlot(island, 0, false);
            Assert.Equal(60, player.thirst);
            Assert.Equal(1, player.inventory[0].amount);
            ClickSlot(island, 0, false);
            Assert.Equal(70, player.thirst);
            Assert.Null(player.inventory[0]);
            // an empty canteen, like the starter one, gives no drink and is cleared
            player.inventory[3] = new Item("canteen", 0);
            ClickSlot(island, 3, false);
            Assert.Equal(70, player.thirst);
            Assert.Null(player.inventory[3]);

            // A fish raises hunger from 10 to 60 and leaves its slot empty.
            ClickSlot(island, 1, false);
            Assert.Equal(60, player.hunger);
            Assert.Null(player.inventory[1]);

            // Tile 1 is not pond water, so 30 casts there catch nothing.
            world.data[50, 50] = 1;
            for (int i = 0; i < 30; i++)
                ClickSlot(island, 2, false);
            Assert.Null(Array.Find(player.inventory, item => item != null && item.name == "fish"));

            // a fish comes 3 times in 10: 100 casts all miss once in 10^15 runs
            world.data[50, 50] = World.OVER_WATER;
            // Slot 0 is the first empty one after the canteen was used up, so addToInventory puts
            // the first fish there.
            for (int i = 0; i < 100 && player.inventory[0] == null; i++)
                ClickSlot(island, 2, false);
            Assert.Equal("fish", player.inventory[0].name);
        }

        [Fact]
        public void RightClickDropsTheItemWhereThePlayerStands()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);
            Item pole = new Item("fishing pole");
            player.inventory[3] = pole;
            player.pos = new Vector2(3000, 3100);

            // The right click drops the item at player.pos itself, with no offset.
            ClickSlot(island, 3, true);
            Assert.Null(player.inventory[3]);
            Assert.Contains(pole, world.items);
            Assert.Equal(player.pos, pole.pos);
        }

        [Fact]
        public void RescueComesAfter5000To9999Polls()
        {
            Player player;
            World world;
            IslandScreen island = NewIsland(out player, out world);

            int polls = 0;
            while (polls < 10000 && TopMessage() == null)
            {
                // Refilling both bars on every poll keeps thirst and hunger from ending the game
                // first. The 10000 cap ends the loop if no rescue comes, and InRange then fails.
                player.thirst = 100;
                player.hunger = 100;
                Press(island);
                polls++;
            }
            Assert.InRange(polls, 5000, 9999);
            Assert.Equal("You survived long enough to be rescued! You won!", TopMessage());
        }

        [Fact]
        public void CurrentSpotReadsTheTileUnderThePlayer()
        {
            World world = new World();
            world.data[20, 10] = World.OVER_WATER;
            world.data[10, 20] = World.OVER_SEAWATER;
            world.data[20, 9] = World.OVER_SEAWATER;

            // the spot is 24 pixels right of and below pos
            world.player.pos = new Vector2(10 * 64 - 24, 20 * 64 - 24);
            Assert.Equal(World.OVER_WATER, world.currentSpot());
            world.player.pos.X -= 1;
            Assert.Equal(World.OVER_SEAWATER, world.currentSpot());
        }

        [Fact]
        public void AddToInventoryFillsTheFirstEmptySlot()
        {
            Player player = new Player();
            Item fish = new Item("fish");
            player.inventory = new Item[] { new Item("canteen", 1), null, new Item("fish"), null };

            // Slots 1 and 3 are empty: the first fish fills 1, the next fills 3, and a third has
            // no room.
            Assert.True(player.addToInventory(fish));
            Assert.Same(fish, player.inventory[1]);
            Assert.True(player.addToInventory(new Item("fish")));
            Assert.False(player.addToInventory(new Item("fish")));
        }

        [Fact]
        public void ClickOnTheBorderOfAnItemMisses()
        {
            // never drawn, so its view is at 0,0
            IslandScreen island = new IslandScreen(new World());
            Item item = new Item(new Vector2(100, 100), "fruit", 0);

            // For a 64 pixel item at 100,100 only points from 101 to 163 on each axis hit, so 100
            // and 164 both miss.
            Assert.False(island.checkClick(item, new Vector2(100, 130)));
            Assert.True(island.checkClick(item, new Vector2(101, 130)));
            Assert.True(island.checkClick(item, new Vector2(163, 163)));
            Assert.False(island.checkClick(item, new Vector2(130, 164)));
        }
    }
}
