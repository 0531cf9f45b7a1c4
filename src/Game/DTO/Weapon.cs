using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// A weapon on a card
    /// </summary>
    public class Weapon
    {
        /// <summary>
        /// The name
        /// </summary>
        public String Name { get; set; }
    }
}
