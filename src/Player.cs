using System;
using Microsoft.Xna.Framework;

namespace islandSurvivor
{
    /// <summary>
    /// The survivor: where he stands and faces, how thirsty and hungry he is (100 full, 0 dead),
    /// his walk animation and the 4 inventory slots.
    /// </summary>
    public class Player
    {
        // the centre of the player in world pixels, starting in the middle of the island
        public Vector2 pos = new Vector2(3200, 3200);
        public float angle;
        public bool enabled;

        public int thirst = 100;
        public int hunger = 100;

        public bool in_motion;
        public int ani_state = 1;
        public int ani_delay;

        public Item[] inventory = new Item[4];

        // puts the item into the first empty slot, false when all are full
        public bool addToInventory(Item item)
        {
            for (int i = 0; i < inventory.Length; i++)
            {
                if (inventory[i] == null)
                {
                    inventory[i] = item;
                    return true;
                }
            }
            return false;
        }
    }
}
