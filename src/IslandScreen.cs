using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace islandSurvivor
{
    /// <summary>
    /// Runs the island itself: hunger and thirst drain in Update, HandleInput does movement, win
    /// and death checks and item use, and Draw scrolls the tile map and draws items, player and
    /// status panel.
    /// </summary>
    public class IslandScreen : Screen
    {
        World world;
        
        public IslandScreen(World _world)
        {
            world = _world;
        }
        

        #region Definitions
        RenderTarget2D renderTarget;
        SpriteFont font;	        // contains the games font

        Color color;

        Texture2D[] tiles = new Texture2D[5];

        Texture2D[] player_imgs = new Texture2D[4];

        Texture2D hungerBar;
        Texture2D thirstBar;
        Texture2D inventoryBackground;
        Texture2D sticks;
        Texture2D crate;
        Texture2D fruit;
        Texture2D canteen;
        Texture2D fishing_pole;
        Texture2D fish;



        string debug_txt = "";

        // msg for player
        string infoMessage = "";
        bool displayMessage = false;
        int infoMsgDelay = 0;

        // ox and oy are offset values for the low end from o to 100
        // using those start values modulus and the window size, the x, and y values for all the tiles to display are found
        // rox and roy will be the bigger offset for panning the user thru the space
        int ox = 0, oy = 0;
        int rox = 0, roy = 0;


        // used to deduct amount from hunger and thirst
        // thirst will be deducted every second 
        // hunger will be deducted every 2 seconds or so
        int thirstDeduction = 10;
        int hungerDeduction = 40;


        long rescued;

        /// <summary>
        /// Builds a solid white texture that callers tint when drawing. A zero width or height
        /// becomes 1 because a texture cannot be zero sized, so an empty hunger or thirst bar still
        /// shows one pixel.
        /// </summary>
        Texture2D CreateRectangle(int width, int height)
        {
            if (width == 0) width = 1;
            if (height == 0) height = 1;

            Texture2D rectangleTexture = new Texture2D(ScreenManager.Game.GraphicsDevice, width, height,
                            false, SurfaceFormat.Color);// create the rectangle texture, 
            // actual creation of the texture is below:      
            Color[] data = new Color[width * height];
            // if you look at the code up top, Color[] data is actually a one-dimesional array
            // and width and height are defined by the params fed into the GetRectangleTexture
            for (int pixel = 0; pixel < data.Length; pixel++)
            {
                //the function applies the color according to the specified pixel
                data[pixel] = new Color(255, 255, 255, 255);
                // defines what kind of rectangle we want, this would be just white
            }
            rectangleTexture.SetData(data);//set the color
            return rectangleTexture;//return the texture       
        }

        SoundEffect eatSound;
        SoundEffect drinkSound;

        // cool down before the next drink or eat sound can play
        int drinkEatDelay;

        #endregion

        #region Initialization

        public override void LoadContent()
        {

            ContentManager Content = ScreenManager.Game.Content;

            // The tile index is the code stored in World.data: 0 fresh water, 1 to 3 land, 4 sea.
            // Slots 0 and 4 load the same image, so fresh water and sea look alike on screen.
            tiles[0] = Content.Load<Texture2D>("water");
            tiles[1] = Content.Load<Texture2D>("sand");
            tiles[2] = Content.Load<Texture2D>("dirt");
            tiles[3] = Content.Load<Texture2D>("grass");
            tiles[4] = Content.Load<Texture2D>("water");

            sticks = Content.Load<Texture2D>("sticks");
            crate = Content.Load<Texture2D>("crate");
            fruit = Content.Load<Texture2D>("fruit");
            canteen = Content.Load<Texture2D>("canteen");
            fishing_pole = Content.Load<Texture2D>("fishing_pole");
            fish = Content.Load<Texture2D>("fish");

            inventoryBackground = Content.Load<Texture2D>("inventory");
            
            // The walk cycle plays slots 0 to 3 in order. Slot 3 reuses player2, so the frames run
            // 1, 2, 3, 2, and slot 1 is the standing pose.
            player_imgs[0] = Content.Load<Texture2D>("player1");
            player_imgs[1] = Content.Load<Texture2D>("player2");
            player_imgs[2] = Content.Load<Texture2D>("player3");
            player_imgs[3] = Content.Load<Texture2D>("player2");

            GraphicsDevice gd = ScreenManager.GraphicsDevice;
            PresentationParameters pp = gd.PresentationParameters;

            // Tiles are first drawn off screen into this back-buffer-sized target, and Draw then
            // copies one window of it to the screen.
            renderTarget = new RenderTarget2D(gd, pp.BackBufferWidth, pp.BackBufferHeight, false, gd.DisplayMode.Format, DepthFormat.None);

            font = ScreenManager.Font;

            // create a white rgb for the text to be drawn with
            color = new Color((byte)255, (byte)255, (byte)255, TransitionAlpha);


            eatSound = Content.Load<SoundEffect>("eat");
            drinkSound = Content.Load<SoundEffect>("drink");

            
            Song song = Content.Load<Song>("theme");
            MediaPlayer.Play(song);
            
            Random rand = new Random();
            // Gives 5000 to 9999 HandleInput calls until rescue. The counter only counts down, and
            // the win screen is added when it reaches exactly 0.
            rescued = 5000 + rand.Next(5000);// how long till game over?

            // this variable determines the amount of time between sounds when you drink or eat
            // because the buttons have to be repeatedly pressed to perform the action, the sound would occcur many times.
            // this dealy variable acts as a cool dowm timeer before the next drink or eat sound can play
            drinkEatDelay = 0;


        }

        #endregion
        

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            Player player = world.player;

            // if the player is enabled i.e. after the eidt menu is exited, do the thirst and hunger
            // run down until the person is dead
            if (player.enabled)
            {
                // the amount that hunger and thirst go down
                if (thirstDeduction == 0)
                {
                    thirstDeduction = 40;
                    player.thirst--;
                }
                else
                    thirstDeduction--;

                // The floor at 0 matters because HandleInput ends the game only on a value of
                // exactly 0.
                if (player.thirst < 0)
                    player.thirst = 0;

                // hunger deduction
                if (hungerDeduction == 0)
                {
                    hungerDeduction = 100;
                    player.hunger--;
                }
                else
                    hungerDeduction--;

                if (player.hunger < 0)
                    player.hunger = 0;
            }

            // decrement the delay before the next eat/drink sound can play
            if (drinkEatDelay > 0)
                drinkEatDelay--;
            
        }

        /// <summary>
        /// True when the centre of two lies strictly inside one's square of side one.size, both in
        /// world coordinates.
        /// </summary>
        public bool checkCrash(Item one, Item two)
        {
            int[] o = new int[4];
            o[0] = (int)one.pos.X;
            o[1] = (int)one.pos.Y;
            o[2] = o[0] + one.size;
            o[3] = o[1] + one.size;

            int x = (int)two.pos.X + (two.size / 2);
            int y = (int)two.pos.Y + (two.size / 2);
            if ((x > o[0] && y > o[1]) && (x < o[2] && y < o[3]))
                return true;

            return false;
        }

        /// <summary>
        /// Takes the item's position into screen space by subtracting the camera offset, because
        /// the mouse position is in screen pixels. A click on the square's border is not a hit.
        /// </summary>
        public bool checkClick(Item one, Vector2 two)
        {
            int[] o = new int[4];
            o[0] = (int)one.pos.X - rox;
            o[1] = (int)one.pos.Y - roy;
            o[2] = o[0] + one.size;
            o[3] = o[1] + one.size;

            int x = (int)two.X;
            int y = (int)two.Y;
            if ((x > o[0] && y > o[1]) && (x < o[2] && y < o[3]))
                return true;

            return false;
        }

        /// <summary>
        /// The inequalities are strict, so the outer ring of pixels of bounds does not count as a
        /// hit.
        /// </summary>
        public bool checkClickBounds(Rectangle bounds, Vector2 click)
        {
            int x = (int)click.X;
            int y = (int)click.Y;
            if ((x > bounds.X && y > bounds.Y) && (x < bounds.X + bounds.Width && y < bounds.Y + bounds.Height))
                return true;

            return false;
        }


        public override void HandleInput(InputState input)
        {
            base.HandleInput(input);

            Player player = world.player;

            float speed = 3.5f;

            // These equal -cos(angle) and -sin(angle), so the player steps opposite the angle
            // direction. Draw adds PI to the mouse angle to make up for that. At angle PI the step
            // is (+3.5, 0), one move right per call.
            float xdif = (float)(Math.Sin(player.angle - Math.PI / 2)) * speed;
            float ydif = (float)(Math.Cos(player.angle + Math.PI / 2)) * speed;

            // if user presses up arrow, calculate the new x and y values based on the angle and speed
            if (input.IsUpArrow() || input.IsWKey())
            {
                Vector2 newPos = new Vector2(player.pos.X + xdif, player.pos.Y + ydif);

                // don't let the player go out of bounds, keep him away from the edges of the world
                if ((newPos.X > 100 && newPos.Y > 100) && (newPos.X < 6200 && newPos.Y < 6200))
                {
                    player.pos = newPos;
                    player.in_motion = true;
                }
                else
                {
                    statusMessage("Humans prefer land to barren sea.");
                    player.in_motion = false;
                }
            }
            else
                player.in_motion = false;


            // The death checks come before the rescue countdown, so starving on the same call as
            // rescue still adds the death screen first.
            if (player.thirst == 0)
            {
                ScreenManager.AddScreen(new DeathScreen("You die of thirst."));
            }
            
            if (player.hunger == 0)
            {
                ScreenManager.AddScreen(new DeathScreen("You die of hunger."));
            }

            rescued--;
            if (rescued == 0)
            {
                ScreenManager.AddScreen(new DeathScreen("You survived long enough to be rescued! You won!"));
            }


            // if the player pushes d, it means he wants to drink in the water
            if (input.IsDKey())
            {
                // Holding D calls this once per input poll, and each call adds 1 thirst up to 100.
                // The 200-call cooldown keeps the drink sound from repeating every call.
                int surrounds = world.currentSpot();
                if (surrounds == World.OVER_WATER)
                {
                    statusMessage("You drink some water");
                    player.thirst++;
                    if (player.thirst > 100)
                        player.thirst = 100;
                    // dely is 0 when it will play, so don't overwelm the user with too many sounds
                    if (drinkEatDelay == 0)
                    {
                        drinkSound.Play();
                        // after the sound is played, don't play until the count down gets to 0
                        drinkEatDelay = 200;
                    }
                }
                else if (surrounds == World.OVER_SEAWATER)
                    statusMessage("You read somewhere that seawater doesn't help with thirst");
                else
                    statusMessage("You are not standing over water");
            }

            // keep between bounds
            if (rox < 0) rox = 0;
            // These limits keep world.data in range in Draw. 5312 / 64 = 83, and 83 plus 16 more
            // columns ends at column 99. 5760 / 64 = 90, and 90 plus 9 more rows ends at row 99.
            if (roy < 0) roy = 0;
            if (rox > 5312) rox = 5312;
            if (roy > 5760) roy = 5760;

            if (input.IsLeftClick())
            {
                // find the thing we clicked on
                foreach (Item item in world.items)
                {
                    // Every branch that removes from world.items breaks right after. Enumerating a
                    // List after changing it makes foreach throw.
                    if (checkClick(item, input.m_mousePos))
                    {
                        // determine if we are too far away to pick it up
                        if (Vector2.Distance(player.pos, item.pos) < 100)
                        {
                            // The crate is removed only if the random item fit, so a full
                            // inventory leaves it in place to open later.
                            if (item.name == "crate")
                            {
                                // add a random object to the players inventory
                                Item the_item = world.randomItem();
                                // try to add it to the inventory
                                if (player.addToInventory(the_item))
                                {
                                    statusMessage("you got a " + the_item.name);
                                    world.items.Remove(item);
                                }
                                else
                                    statusMessage("You can't carry anymore.");
                                break;
                            }
                            else if (item.name == "fruit")
                            {
                                // only do eat and sound if delay is ok, eating 2 fruit isn't a big deal
                                if (drinkEatDelay == 0)
                                {
                                    statusMessage("you eat the fruit");
                                    player.hunger += 10;
                                    if (player.hunger > 100)
                                        player.hunger = 100;
                                    world.items.Remove(item);
                                    if (drinkEatDelay == 0)
                                    {
                                        eatSound.Play();
                                        drinkEatDelay = 200;
                                    }
                                }
                                break;
                            }
                            else if (item.name == "canteen")
                            {
                                if (player.addToInventory(item))
                                {
                                    statusMessage("you pick up the canteen");
                                    world.items.Remove(item);
                                }
                                else
                                    statusMessage("You can't carry anymore.");
                                break;
                            }
                            else if (item.name == "fishing pole")
                            {
                                if (player.addToInventory(item))
                                {
                                    statusMessage("you pick up the fishing pole");
                                    world.items.Remove(item);
                                }
                                else
                                    statusMessage("You can't carry anymore.");
                                break;
                            }
                        }
                        else
                        {
                            // This branch does not break, so every item under the cursor that is
                            // out of reach sets the message again.
                            statusMessage("You are too far away");
                        }
                    }
                }


                // find if we clicked on one of the inventory items
                for (int i = 0; i < 4; i++)
                {
                    // These are the same 64 by 64 squares the inventory is drawn in, 80 pixels
                    // apart from x 610. This assumes the inventory has at least 4 slots.
                    if (checkClickBounds(new Rectangle(610 + (i * 80), 640, 64, 64), input.m_mousePos))
                    {
                        Random rand=new Random();
                        if (player.inventory[i] != null)
                        {
                            switch (player.inventory[i].name)
                            {
                                case "canteen":
                                    // Each drink uses one charge, and the slot is emptied when the
                                    // charges reach 0. A crate canteen holds 5, which gives five
                                    // drinks of 10 thirst.
                                    if (player.inventory[i].amount != 0)
                                    {
                                        player.thirst += 10;
                                        if (player.thirst > 100)
                                            player.thirst = 100;
                                        statusMessage("You take a drink from your canteen.");
                                        if (drinkEatDelay == 0)
                                        {
                                            drinkEatDelay = 200;
                                            drinkSound.Play();
                                        }
                                        player.inventory[i].amount--;
                                    }
                                    if (player.inventory[i].amount == 0)
                                        player.inventory[i] = null;
                                    break;

                                case "fish":
                                    // A fish gives 50 hunger, capped at 100, and is used up at
                                    // once.
                                    player.hunger += 50;
                                    if (player.hunger > 100)
                                        player.hunger = 100;
                                    statusMessage("You eat your fish.");
                                    player.inventory[i] = null;
                                    if (drinkEatDelay == 0)
                                    {
                                        drinkEatDelay = 200;
                                        eatSound.Play();
                                    }
                                    break;

                                case "fishing pole":
                                    int surrounds = world.currentSpot();
                                    if (surrounds == World.OVER_WATER || surrounds == World.OVER_SEAWATER)
                                    {
                                        
                                        // Next(10) returns 0 to 9, so 3 of the 10 values catch a
                                        // fish, a 30% chance.
                                        if (rand.Next(10) < 3)
                                        {
                                            
                                            // try to add to the inventory
                                            if (player.addToInventory(new Item("fish")))
                                                statusMessage("You cast your fishing line, and caught a fish!");
                                            else
                                                statusMessage("You caught a fish, but you had to throw it back because you can't carry it.");
                                        }
                                        else
                                            statusMessage("You cast your fishing line, and wait, but no fish.");
                                    }
                                    else
                                        statusMessage("I think you need water to fish.");
                                    break;
                            }
                        }

                        // Only the first slot under the cursor is used.
                        break;
                    }
                }
                
            }
            // drop what ever item we have over
            if (input.IsRightClick())
            {
                for (int i = 0; i < 4; i++)
                {
                    if (checkClickBounds(new Rectangle(610 + (i * 80), 640, 64, 64), input.m_mousePos) && player.inventory[i] != null)
                    {
                        statusMessage("dropped " + player.inventory[i].name);

                        // The dropped item is placed at the player's position and goes back into
                        // world.items, so it can be clicked and picked up again.
                        player.inventory[i].pos = player.pos;
                        world.items.Add(player.inventory[i]);
                        player.inventory[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// A new message replaces any shown one and restarts its display time of 250 Draw calls.
        /// </summary>
        public void statusMessage(string msg)
        {
            infoMessage = msg;
            displayMessage = true;
            infoMsgDelay = 250;
        }

        public void starterItem()
        {
            
            Player player = world.player;
            // Overwrites slot 0 with a canteen holding an amount of 0.
            player.inventory[0] = new Item(Vector2.Zero, "canteen", 0);
        }

        // draws all the main screen components
        public override void Draw(GameTime gameTime)
        {
            GraphicsDevice gd = ScreenManager.GraphicsDevice;

            gd.SetRenderTarget(renderTarget);

            #region Draw Tiles

            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;
            gd.Clear(ClearOptions.Target | ClearOptions.Stencil, Color.Black, 1, 0);
            spriteBatch.Begin();

            Player player = world.player;
            // the offset variables are the variables to give the illusion that it is a huge map
            // ox, and oy are the coordinates of the tile to be outputted when a loop through the tiles below are done
            // x and y are the offset vars for the back buffer where the tiles are placed
            int pxoff = (int)(player.pos.X - rox) + 30;
            int pyoff = (int)(player.pos.Y - roy) + 30;

            // Moves the camera just enough to keep the player between 128 and 896 pixels across
            // and 128 and 448 down. Outside that band the view scrolls, and inside it the player
            // moves on a still map.
            if (pxoff > 896) rox += pxoff - 896;
            if (pxoff < 128) rox += pxoff - 128;

            if (pyoff > 448) roy += pyoff - 448;
            if (pyoff < 128) roy += pyoff - 128;
            
            
            // ox and oy are the first tile shown and x and y how far into it the view starts.
            // Example: rox 200 gives ox 3 and x 8, so the first column is drawn at -8.
            int x = rox % 64;
            int y = roy % 64;
            ox = rox / 64;
            oy = roy / 64;

            // this output the tiles on the screen, x, and y are how much to offset the image by on the screen
            for (int i = 0; i < 10; i++)
            {
                // 17 columns by 10 rows fill 1088 by 640 pixels. That covers the copied window,
                // which reaches 64 + 960 = 1024 across and 64 + 512 = 576 down.
                for (int u = 0; u < 17; u++)
                {
                    spriteBatch.Draw(tiles[world.data[i + oy, u + ox]], new Rectangle(u * 64 - x, i * 64 - y, 64, 64), Color.White);
                }
            }

            spriteBatch.End();
            gd.SetRenderTarget(null);


            gd.Clear(ClearOptions.Target | ClearOptions.Stencil, Color.Black, 1, 0);
            spriteBatch.Begin();
            // Copies a 960 by 512 window of the target, starting at 64,64, into the screen area
            // from 30,30.
            spriteBatch.Draw(renderTarget, new Rectangle(30, 30, 960, 512), new Rectangle(64, 64, 960, 512), Color.White);
            // draw the crashed items
            foreach (Item crashedItem in world.items)
            {
                Texture2D to_draw = null;
                // Only items inside the 960 by 512 view window get drawn. Names not listed below
                // leave to_draw null and are skipped.
                if (crashedItem.pos.X > rox && crashedItem.pos.X < rox + (240 * 4) &&
                    crashedItem.pos.Y > roy && crashedItem.pos.Y < roy + (128 * 4))
                {
                    switch (crashedItem.name)
                    {
                        case "crate":
                            to_draw = crate;
                            break;

                        case "canteen":
                            to_draw = canteen;
                            break;

                        case "fruit":
                            to_draw = fruit;
                            break;

                        case "fishing pole":
                            to_draw = fishing_pole;
                            break;

                        case "fish":
                            to_draw = fish;
                            break;

                    }

                }
                if (to_draw != null)
                    spriteBatch.Draw(to_draw, new Vector2(crashedItem.pos.X - rox, crashedItem.pos.Y - roy), null, Color.White, crashedItem.angle, Vector2.Zero, Vector2.One, SpriteEffects.None, 0);
                
            }

            // turn the player towards the mouse and animate him while he moves
            
            if (player.enabled)
            {
                Vector2 mousePlace = ScreenManager.input.m_mousePos;
                double xdif, ydif, angle;
                xdif = mousePlace.X - 30 - (player.pos.X - rox) + 36;
                ydif = mousePlace.Y - 30 - (player.pos.Y - roy) + 36;
                // Atan covers only -PI/2 to PI/2. Adding PI and taking it back when xdif is
                // negative spreads the result over the full circle. Mouse straight right gives
                // atan 0, angle PI, and a step of (+3.5, 0) in HandleInput.
                if (xdif != 0)
                    angle = Math.Atan(ydif / xdif);
                else
                {
                    if (ydif > 0)
                        angle = Math.PI / 2;
                    else
                        angle = -Math.PI / 2;
                }

                angle += Math.PI;
                if (xdif < 0)
                    angle -= Math.PI;

                player.angle = (float)angle;

                if (player.in_motion)
                {
                    // ani_delay has to pass 7, so the frame moves on every 8 Draw calls while
                    // walking. ani_state wraps after 3 to stay inside player_imgs.
                    player.ani_delay++;
                    if (player.ani_delay > 7)
                    {
                        player.ani_state++;
                        player.ani_delay = 0;
                    }
                    if (player.ani_state > 3) player.ani_state = 0;
                }
                else
                    player.ani_state = 1;

            }
            spriteBatch.Draw(player_imgs[player.ani_state], new Vector2(player.pos.X - rox, player.pos.Y - roy), null, Color.White, player.angle, new Vector2(24, 24), Vector2.One, SpriteEffects.None, 0);
            // end of play render

            // the more you eat, the bigger the bar gets, it is the ratio times by the length of the 
            // bar when it is at the max, which is a width of 300 for the rectangle
            // last frame's bars are drawn already, so free them before making this frame's
            if (hungerBar != null) hungerBar.Dispose();
            if (thirstBar != null) thirstBar.Dispose();
            hungerBar = CreateRectangle(player.hunger * 3, 10);
            thirstBar = CreateRectangle(player.thirst * 3, 10);

            spriteBatch.DrawString(font, "Hunger", new Vector2(30, 600), Color.White);
            spriteBatch.Draw(hungerBar, new Vector2(150, 620), Color.Red);

            spriteBatch.DrawString(font, "Thirst", new Vector2(55, 670), Color.White);
            spriteBatch.Draw(thirstBar, new Vector2(150, 690), Color.Aquamarine);

            // inventory
            spriteBatch.Draw(inventoryBackground, new Vector2(530, 570), Color.White);
            spriteBatch.DrawString(font, "Inventory", new Vector2(680, 580), Color.White);
            // draw the items in the inventory
            for (int i = 0; i < 4; i++)
            {
                if (player.inventory[i] != null)
                {
                    Texture2D item_img = null;
                    switch (player.inventory[i].name)
                    {
                        case "canteen":
                            item_img = canteen;
                            break;

                        case "fishing pole":
                            item_img = fishing_pole;
                            break;

                        case "fish":
                            item_img = fish;
                            break;
                    }

                   if(item_img!=null)
                       spriteBatch.Draw(item_img, new Vector2(610 + (i * 80), 640), Color.White);
                }
            }

            // display a status message once in a while
            if (displayMessage)
            {
                spriteBatch.DrawString(ScreenManager.smallFont, infoMessage, new Vector2(30, 550), Color.White);

                // have the message display for a bit, then stop
                infoMsgDelay--;
                // Counts Draw calls rather than time, so 250 lasts about 251 frames.
                if (infoMsgDelay < 0)
                    displayMessage = false;
            }

            // debug text
            spriteBatch.DrawString(font, debug_txt, new Vector2(600, 680), Color.White);
            
            spriteBatch.End();

            #endregion


        }
    }
}
