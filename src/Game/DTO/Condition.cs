using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// A condition on a card
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// The name
        /// </summary>
        public String Name { get; set; }
    }
}
