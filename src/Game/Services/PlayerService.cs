using RPGHelper.Game.DTO;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RPGHelper.Game.Services
{
    /// <summary>
    /// Reads and changes the cards of a game's actors, each actor named by its id
    /// </summary>
    public class PlayerService
    {
        private static readonly String[] skills = { "Athletics,Ag", "Charm,Fel", "Cool,WP", "Dodge,Ag", "Endurance,T", "Intuition,I", "Lore,Int", "Melee,WS", "Perception,I", "Ranged,BS", "Sleight of Hand,Dex", "Stealth,Ag" };
        private static readonly String[] weapons = { "Axe", "Bow", "Crossbow", "Dagger", "Spear", "Sword" };
        private static readonly String[] armour = { "Breastplate", "Helmet", "Leather Jack", "Leggings", "Mail Shirt", "Shield" };
        private static readonly String[] conditions = { "Bleeding", "Blinded", "Fatigued", "Poisoned", "Prone", "Stunned" };
        private Game game;

        internal PlayerService(Game game)
        {
            this.game = game;
        }

        /// <summary>
        /// The actor's waiting actions, each id with "Stat - Description"
        /// </summary>
        public List<Tuple<Guid, String>> GetActions(Guid id)
        {
            return this.Find(id).Actions.Select(a => Tuple.Create(a.ID, a.StatName + " - " + a.Description)).ToList();
        }

        /// <summary>
        /// The inputs of one of the actor's actions, empty once it is no longer waiting
        /// </summary>
        public List<Input> GetActionInputs(Guid id, Guid actionId)
        {
            return Inputs(this.Find(id).Actions, actionId);
        }

        /// <summary>
        /// The actions the actor can take: a test of one of its stats
        /// </summary>
        public List<String> GetPossibleActions(Guid id)
        {
            return this.Find(id).Stats.Select(s => s.Name).ToList();
        }

        /// <summary>
        /// The skills the actor does not hold, as "Name,Characteristic"
        /// </summary>
        public List<String> GetPossibleSkills(Guid id)
        {
            List<Stat> stats = this.Find(id).Stats;
            return skills.Where(s => !stats.Any(st => st.Name == s.Split(',')[0])).ToList();
        }

        /// <summary>
        /// The actor's weapons
        /// </summary>
        public List<Weapon> GetWeapons(Guid id)
        {
            return this.Find(id).Weapons.ToList();
        }

        /// <summary>
        /// The weapons the actor does not hold
        /// </summary>
        public List<String> GetPossibleWeapons(Guid id)
        {
            return weapons.Except(this.Find(id).Weapons.Select(w => w.Name)).ToList();
        }

        /// <summary>
        /// The actor's armour
        /// </summary>
        public List<ArmourPieace> GetArmour(Guid id)
        {
            return this.Find(id).Armour.ToList();
        }

        /// <summary>
        /// The armour the actor does not wear
        /// </summary>
        public List<String> GetPossibleArmour(Guid id)
        {
            return armour.Except(this.Find(id).Armour.Select(a => a.Name)).ToList();
        }

        /// <summary>
        /// The actor's conditions
        /// </summary>
        public List<Condition> GetConditions(Guid id)
        {
            return this.Find(id).Conditions.ToList();
        }

        /// <summary>
        /// The conditions the actor does not suffer
        /// </summary>
        public List<String> GetPossibleConditions(Guid id)
        {
            return conditions.Except(this.Find(id).Conditions.Select(c => c.Name)).ToList();
        }

        /// <summary>
        /// True while the actor is having a go
        /// </summary>
        public Boolean TurnStarted(Guid id)
        {
            return this.Find(id).TurnStarted;
        }

        /// <summary>
        /// Copies of the actor's stats, a skill's Original being its characteristic's Total
        /// </summary>
        public List<Stat> GetStats(Guid id)
        {
            List<Stat> stats = this.Find(id).Stats;
            return stats.Select(s => new Stat
            {
                ID = s.ID,
                Name = s.Name,
                Basic = s.Basic,
                Characteristic = s.Characteristic,
                Original = s.Basic ? s.Original : stats.First(c => c.Basic && c.Name == s.Characteristic).Total,
                Advance = s.Advance
            }).ToList();
        }

        /// <summary>
        /// Set a stat's Original
        /// </summary>
        public void SetOriginalStat(Guid id, Int32 value, Guid statId)
        {
            this.Find(id).Stats.First(s => s.ID == statId).Original = value;
            this.game.Update();
        }

        /// <summary>
        /// Set a stat's Advance
        /// </summary>
        public void SetAdvanceStat(Guid id, Int32 value, Guid statId)
        {
            this.Find(id).Stats.First(s => s.ID == statId).Advance = value;
            this.game.Update();
        }

        /// <summary>
        /// Set a stat's Advance from text that is a whole number; other text is ignored
        /// </summary>
        public void SetAdvanceStatSpecial(Guid id, String value, Guid statId)
        {
            Int32 advance;
            if (Int32.TryParse(value, out advance))
            {
                this.SetAdvanceStat(id, advance, statId);
            }
        }

        /// <summary>
        /// Add a skill resting on the characteristic named
        /// </summary>
        public void AddSkill(Guid id, String name, String characteristic)
        {
            this.Find(id).Stats.Add(new Stat { ID = Guid.NewGuid(), Name = name, Characteristic = characteristic });
            this.game.Update();
        }

        /// <summary>
        /// Queue a test of one of the actor's stats
        /// </summary>
        public void AddAction(Guid id, String statName, String description)
        {
            Actor actor = this.Find(id);
            actor.Actions.Add(new WaitingAction { ID = Guid.NewGuid(), StatName = statName, Description = description });
            this.game.Log(actor.Name + " queues a test of " + statName + ": " + description);
        }

        /// <summary>
        /// Add a weapon
        /// </summary>
        public void AddWeapon(Guid id, String name)
        {
            this.Find(id).Weapons.Add(new Weapon { Name = name });
            this.game.Update();
        }

        /// <summary>
        /// Remove a weapon
        /// </summary>
        public void RemoveWeapon(Guid id, String name)
        {
            this.Find(id).Weapons.RemoveAll(w => w.Name == name);
            this.game.Update();
        }

        /// <summary>
        /// Add a piece of armour
        /// </summary>
        public void AddArmour(Guid id, String name)
        {
            this.Find(id).Armour.Add(new ArmourPieace { Name = name });
            this.game.Update();
        }

        /// <summary>
        /// Remove a piece of armour
        /// </summary>
        public void RemoveArmour(Guid id, String name)
        {
            this.Find(id).Armour.RemoveAll(a => a.Name == name);
            this.game.Update();
        }

        /// <summary>
        /// Add a condition
        /// </summary>
        public void AddCondition(Guid id, String name)
        {
            this.Find(id).Conditions.Add(new Condition { Name = name });
            this.game.Update();
        }

        /// <summary>
        /// Start the actor's go
        /// </summary>
        public void StartTurn(Guid id)
        {
            Actor actor = this.Find(id);
            actor.TurnStarted = true;
            this.game.Log(actor.Name + " starts a go");
        }

        /// <summary>
        /// End the actor's go
        /// </summary>
        public void EndTurn(Guid id)
        {
            Actor actor = this.Find(id);
            actor.TurnStarted = false;
            this.game.Log(actor.Name + " ends a go");
        }

        internal static List<Input> Inputs(IEnumerable<WaitingAction> actions, Guid actionId)
        {
            return actions.Where(a => a.ID == actionId).Select(a => new Input { Name = "Roll", Value = a.Roll }).ToList();
        }

        private Actor Find(Guid id)
        {
            return this.game.Actors.First(a => a.ID == id);
        }
    }
}
