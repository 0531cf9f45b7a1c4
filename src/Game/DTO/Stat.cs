using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// A characteristic or a skill on a card
    /// </summary>
    public class Stat
    {
        /// <summary>
        /// The stat's id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The stat's name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// True for a characteristic, false for a skill
        /// </summary>
        public Boolean Basic { get; set; }

        /// <summary>
        /// For a skill, the name of the characteristic it rests on
        /// </summary>
        public String Characteristic { get; set; }

        /// <summary>
        /// The starting value; for a skill, its characteristic's Total
        /// </summary>
        public Int32 Original { get; set; }

        /// <summary>
        /// The advances taken
        /// </summary>
        public Int32 Advance { get; set; }

        /// <summary>
        /// Original plus Advance
        /// </summary>
        public Int32 Total
        {
            get { return this.Original + this.Advance; }
        }
    }
}
