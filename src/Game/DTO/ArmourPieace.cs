using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// A piece of armour on a card
    /// </summary>
    public class ArmourPieace
    {
        /// <summary>
        /// The name
        /// </summary>
        public String Name { get; set; }
    }
}
