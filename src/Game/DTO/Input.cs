using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// One input an action needs, and the value given so far
    /// </summary>
    public class Input
    {
        /// <summary>
        /// The name of the input
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// The value given so far, null before one is given
        /// </summary>
        public String Value { get; set; }
    }
}
