using System;
using Microsoft.Xna.Framework;

namespace islandSurvivor
{
    /// <summary>
    /// A thing on the ground or in the inventory: fruit, crate, canteen (amount is its charges),
    /// fishing pole or fish.
    /// </summary>
    public class Item
    {
        public Vector2 pos;
        public string name;
        public int amount;
        // the side of its clickable square, the size of its image
        public int size = 64;
        public float angle;

        public Item(Vector2 _pos, string _name, int _amount)
        {
            pos = _pos;
            name = _name;
            amount = _amount;
        }

        public Item(string _name, int _amount)
            : this(Vector2.Zero, _name, _amount)
        {
        }

        public Item(string _name)
            : this(_name, 0)
        {
        }
    }
}
