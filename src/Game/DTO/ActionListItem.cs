using System;

namespace RPGHelper.Game.DTO
{
    /// <summary>
    /// An action waiting to be taken, as the game master's list shows it
    /// </summary>
    public class ActionListItem
    {
        /// <summary>
        /// The action's id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// Who acts, the stat tested and why
        /// </summary>
        public String Description { get; set; }
    }
}
