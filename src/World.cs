using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace islandSurvivor
{
    /// <summary>
    /// Holds the 100 by 100 tile grid, indexed [row, column], plus the player and the items lying
    /// on the ground. Tile codes are 0 fresh water, 1 to 3 land, 4 sea.
    /// </summary>
    public class World
    {
        public const int OVER_WATER = 0;
        public const int OVER_SEAWATER = 4;


        public int[,] data;
        Random randNum = new Random();
        public Player player;
        public List<Item> items; 

        public World()
        {


            // intialize the everything to surrounding water
            data = new int[100, 100];
            for (int y = 0; y < 100; y++)
            {
                for (int x = 0; x < 100; x++)
                {
                    // Everything starts as sea. Land is laid over it, and anything left
                    // uncovered stays undrinkable.
                    data[y, x] = OVER_SEAWATER;
                }
            }

            int sand_width, sand_height;
            int sand_left;
            // determine the amount of sand
            sand_width = randNum.Next(50) + 50;
            sand_height = randNum.Next(50) + 50;
            // determine where the sand starts, so that it sits in the center
            sand_left = (100 - sand_width) / 2;
            int sand_top = (100 - sand_height) / 2;

            // Make the sand area
            for (int y = 0; y < sand_height; y++)
            {
                for (int x = 0; x < sand_width; x++)
                {
                    // Each land tile gets 1, 2 or 3, one of the three land images.
                    data[y + sand_top, x + sand_left] = randNum.Next(3) + 1;
                }
            }

            // determine how many water tiles exist inside the sand
            int many_waters = randNum.Next(2) + 2;
            // place those amounts of water randomly in the tiles, start at the top left of the sand land
            // and stay 10 tiles away from the far edges of the sand
            int r1, r2;
            for (int i = 0; i < many_waters; i++)
            {
                r1 = randNum.Next(sand_width - 10);
                r2 = randNum.Next(sand_height - 10);
                data[r2 + sand_top, r1 + sand_left] = OVER_WATER;
            }

            items = new List<Item>();
            // add some fruit somewhere on the map
            int howMany = randNum.Next(5) + 8;
            for (int i = 0; i < howMany; i++)
            {
                // Items are placed at 2000 to 3999 pixels, tiles 31 to 62. Even the smallest land,
                // columns 25 to 74, holds them, though one can sit on a pond tile.
                Item crashedItem = new Item(new Vector2(2000 + randNum.Next(2000), 2000 + randNum.Next(2000)), "fruit", 0);
                items.Add(crashedItem);

            }
            // add some crates with random items in them
            int howManyCrates = randNum.Next(5) + 5;
            for (int i = 0; i < howManyCrates; i++)
            {
                Item crashedItem = new Item(new Vector2(2000 + randNum.Next(2000), 2000 + randNum.Next(2000)), "crate", 0);
                items.Add(crashedItem);

            }

            // make the initial player
            player = new Player();


            
        }

        // determine if the player is in waters, sea, or land for drinking reasons
        // returns the tile under the player: OVER_WATER for fresh water,
        // OVER_SEAWATER for the sea, anything else is land with no water to drink
        public int currentSpot()
        {
            // The result indexes data directly, so the position must stay inside 0 to 6399.
            // HandleInput keeps the player within 100 to 6200.
            double x = player.pos.X+24;
            double y = player.pos.Y+24;
            int tile_x = (int)x / 64;
            int tile_y = (int)y / 64;

            return data[tile_y, tile_x];
        }

        // This is for when the user decides to loot a crate in his survival journey
        // It will give a canteen or a fishing pole
        public Item randomItem()
        {
            // Next(2) gives only 0 or 1, so a crate holds a canteen with 5 charges or a fishing
            // pole with even odds.
            int rand = randNum.Next(2);

            switch (rand)
            {
                case 0:
                    return new Item("canteen", 5);

                case 1:
                    return new Item("fishing pole");
                
            }
            
            return null;
        }
    }
}
