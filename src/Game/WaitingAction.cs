using System;

namespace RPGHelper.Game
{
    /// <summary>
    /// The store for an action waiting to be taken: a test of one stat
    /// </summary>
    public class WaitingAction
    {
        /// <summary>
        /// The action's id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The name of the stat tested
        /// </summary>
        public String StatName { get; set; }

        /// <summary>
        /// Why the action is taken
        /// </summary>
        public String Description { get; set; }

        /// <summary>
        /// Who rolled, null before a roll is given
        /// </summary>
        public String RolledBy { get; set; }

        /// <summary>
        /// The roll given, null before one is given
        /// </summary>
        public String Roll { get; set; }
    }
}
