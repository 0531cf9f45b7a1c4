using RPGHelper.Game.DTO;
using System;
using System.Collections.Generic;

namespace RPGHelper.Game
{
    /// <summary>
    /// The store for one actor: everything on its card and its waiting actions
    /// </summary>
    public class Actor
    {
        /// <summary>
        /// The actor's id
        /// </summary>
        public Guid ID { get; set; }

        /// <summary>
        /// The actor's name
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// True while the actor is having a go
        /// </summary>
        public Boolean TurnStarted { get; set; }

        /// <summary>
        /// Characteristics and skills
        /// </summary>
        public List<Stat> Stats { get; set; } = new List<Stat>();

        /// <summary>
        /// Weapons held
        /// </summary>
        public List<Weapon> Weapons { get; set; } = new List<Weapon>();

        /// <summary>
        /// Armour worn
        /// </summary>
        public List<ArmourPieace> Armour { get; set; } = new List<ArmourPieace>();

        /// <summary>
        /// Conditions suffered
        /// </summary>
        public List<Condition> Conditions { get; set; } = new List<Condition>();

        /// <summary>
        /// Actions waiting to be taken
        /// </summary>
        public List<WaitingAction> Actions { get; set; } = new List<WaitingAction>();
    }
}
