using RPGHelper.Game.DTO;
using RPGHelper.Game.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RPGHelperClient
{
    /// <summary>
    /// View model for a player card, allows interfacing with the logic
    /// </summary>
    public class PlayerCardClient : INotifyPropertyChanged
    {
        /// <summary>
        /// Maps action id to its display text, rebuilt from the service on each UpdateActor.
        /// </summary>
        private Dictionary<Guid, String> actions;
        private List<Input> currentActionInputs;
        private IEnumerable<string> possibleActions;
        private IEnumerable<string> possibleSkills;
        /// <summary>
        /// Guid.Empty means no action is chosen, so no action inputs are fetched.
        /// </summary>
        private Guid currentAction = Guid.Empty;
        private Guid id;
        private ObservableCollection<Stat> stats;
        private ObservableCollection<Weapon> weps;
        private ObservableCollection<ArmourPieace> armour;
        private ObservableCollection<string> possibleWeapons;
        private ObservableCollection<String> possibleArmour;
        private ObservableCollection<String> possibleConditions;
        private ObservableCollection<Condition> conditions;
        private Boolean turnStarted;

        /// <summary>
        /// The Card Stats
        /// </summary>
        public ObservableCollection<Stat> Stats 
        {
            get { return this.stats; }
            set
            {
                this.stats = value;
                this.OnPropertyChanged();
                // Characteristics and Skills are computed from stats, so they must be announced
                // too, or bound views keep the old lists.
                this.OnPropertyChanged("Characteristics");
                this.OnPropertyChanged("Skills");
            }
        }

        /// <summary>
        /// The Cards Characteristics
        /// </summary>
        public ObservableCollection<Stat> Characteristics
        {
            // Builds a fresh list on every read: Basic stats only, sorted by name. Writes are
            // ignored, so the list always follows Stats.
            get { return new ObservableCollection<Stat>(this.stats.Where(s => s.Basic).OrderBy(s => s.Name)); }
            set { }
        }

        /// <summary>
        /// The Cards Skills
        /// </summary>
        public ObservableCollection<Stat> Skills
        {
            // The complement of Characteristics: every stat that is not Basic, sorted by name.
            get { return new ObservableCollection<Stat>(this.stats.Where(s => !s.Basic).OrderBy(s => s.Name)); }
            set { }
        }

        /// <summary>
        /// The Cards Wepaons
        /// </summary>
        public ObservableCollection<Weapon> Weapons
        {
            get { return weps; }
            set { weps = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The Cards Actions
        /// </summary>
        public Dictionary<Guid, string> Actions
        {
            get { return this.actions; }
            set { this.actions = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Get the Go Button String
        /// </summary>
        public String TurnRequestString
        {
            get
            {
                if (this.turnStarted){return "End Go";}
                else { return "Start Go"; }
            }
        }

        /// <summary>
        /// The Cards Conditions
        /// </summary>
        public ObservableCollection<Condition> Conditions
        {
            get { return conditions; }
            set { this.conditions = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The Cards Armour
        /// </summary>
        public ObservableCollection<ArmourPieace> Armour
        {
            get { return armour; }
            set { this.armour = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Possible Weapons the User Can Add
        /// </summary>
        public ObservableCollection<string> PossibleWeapons
        {
            get { return possibleWeapons; }
            set { possibleWeapons = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Possible Conditions the User Can Add
        /// </summary>
        public ObservableCollection<String> PossibleConditions
        {
            get { return possibleConditions; }
            set { possibleConditions = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Possible Armour the User Can Add
        /// </summary>
        public ObservableCollection<String> PossibleArmour
        {
            get { return possibleArmour; }
            set { possibleArmour = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The action the user has chosen, Guid.Empty for none
        /// </summary>
        public Guid CurrentAction
        {
            get { return currentAction; }
            set { this.currentAction = value; OnPropertyChanged(); this.UpdateActor(); }
        }

        /// <summary>
        /// Current users action inputs
        /// </summary>
        public List<Input> CurrentActionInputs
        {
            get { return currentActionInputs; }
            set { this.currentActionInputs = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Get the possible actions the user can take
        /// </summary>
        public IEnumerable<string> PossibleActions
        {
            get { return possibleActions; }
            set { this.possibleActions = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Get the possible skill the user can add
        /// </summary>
        public IEnumerable<string> PossibleSkills
        {
            get { return possibleSkills; }
            set { this.possibleSkills = value; OnPropertyChanged(); }
        }
        private PlayerService playerService;

        /// <summary>
        /// Bindable, Property Changed Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Constructor to create wrapper, takes the service and it's id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="playerService"></param>
        public PlayerCardClient(Guid id, PlayerService playerService)
        {
            // The id and service must be set before the refresh calls, because both calls read
            // them.
            this.id = id;
            this.playerService = playerService;
            this.UpdateActor();
            this.UpdateActorStats();
        }

        /// <summary>
        /// Method to update the cards view model
        /// </summary>
        public void UpdateActor()
        {
            // ToDictionary throws ArgumentException if the service returns the same action id
            // twice.
            this.Actions = this.playerService.GetActions(this.id).ToDictionary(x => x.Item1, x => x.Item2);
            if (!this.currentAction.Equals(Guid.Empty))
            {
                this.CurrentActionInputs = this.playerService.GetActionInputs(this.id, this.currentAction);
            }
            this.PossibleActions = this.playerService.GetPossibleActions(this.id);
            this.PossibleSkills = this.playerService.GetPossibleSkills(this.id);
            this.Weapons = new ObservableCollection<Weapon>(this.playerService.GetWeapons(this.id));
            this.PossibleWeapons = new ObservableCollection<string>(this.playerService.GetPossibleWeapons(this.id));
            this.Armour = new ObservableCollection<ArmourPieace>(this.playerService.GetArmour(this.id));
            this.PossibleArmour = new ObservableCollection<string>(this.playerService.GetPossibleArmour(this.id));
            this.Conditions = new ObservableCollection<Condition>(this.playerService.GetConditions(this.id));
            this.PossibleConditions = new ObservableCollection<string>(this.playerService.GetPossibleConditions(this.id));
            // TurnRequestString has no setter, so its change is raised by hand after the flag is
            // stored.
            this.turnStarted = this.playerService.TurnStarted(id);
            OnPropertyChanged("TurnRequestString");
        }

        /// <summary>
        /// Method to run when carsd is selected
        /// </summary>
        public void Selected()
        {
            // Refreshes stats first, the reverse of the constructor's order.
            this.UpdateActorStats();
            this.UpdateActor();
        }

        /// <summary>
        /// Method to update card stats
        /// </summary>
        public void UpdateActorStats()
        {
            this.Stats = new ObservableCollection<Stat>(this.playerService.GetStats(this.id));
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Upadte the stat
        /// </summary>
        /// <param name="statObject"></param>
        /// <param name="newValue"></param>
        public void SetStat(Object statObject, Int32 newValue)
        {
            // Takes an object so a bound list item can be passed straight in. Anything that is not
            // a Stat is ignored, but the stats are still reloaded.
            Stat stat = statObject as Stat;
            if (stat != null)
            {
                this.playerService.SetOriginalStat(this.id, newValue, stat.ID);
            }
            UpdateActorStats();
        }

        /// <summary>
        /// Set advance stat
        /// </summary>
        /// <param name="statObject"></param>
        /// <param name="newValue"></param>
        public void SetAdvanceStat(Object statObject, Int32 newValue)
        {
            Stat stat = statObject as Stat;
            if (stat != null)
            {
                this.playerService.SetAdvanceStat(this.id, newValue, stat.ID);
            }
            UpdateActorStats();
        }

        /// <summary>
        /// Increment advance counter
        /// </summary>
        /// <param name="statObject"></param>
        public void SetAdvanceStatUp(Object statObject)
        {
            Stat stat = statObject as Stat;
            if (stat != null)
            {
                // The new value comes from the passed object, which may be an older snapshot. An
                // Advance of 3 sends 4. The reload below replaces that snapshot.
                this.playerService.SetAdvanceStat(this.id, stat.Advance + 1, stat.ID);
            }
            UpdateActorStats();
        }

        /// <summary>
        /// Decrement advance counter
        /// </summary>
        /// <param name="statObject"></param>
        public void SetAdvanceStatDown(Object statObject)
        {
            Stat stat = statObject as Stat;
            if (stat != null)
            {
                // No lower limit is applied here; an Advance of 0 sends -1 to the service.
                this.playerService.SetAdvanceStat(this.id, stat.Advance - 1, stat.ID);
            }
            UpdateActorStats();
        }

        /// <summary>
        /// Set the advance Advance from a string
        /// </summary>
        /// <param name="statObject"></param>
        /// <param name="newValue"></param>
        public void SetAdvanceStatSpecial(Object statObject, String newValue)
        {
            Stat stat = statObject as Stat;
            if (stat != null)
            {
                // The raw string goes to the service unparsed; this class does not check or parse
                // it.
                this.playerService.SetAdvanceStatSpecial(this.id, newValue, stat.ID);
            }
            UpdateActorStats();
        }

        /// <summary>
        /// Add A Skill Given A String Value
        /// </summary>
        /// <param name="newValue"></param>
        public void AddSkill(String newValue)
        {
            // Expects text such as "a,b". The part before the first comma is the first argument,
            // the part up to any second comma is the second, and anything after that is dropped.
            // Text with no comma throws IndexOutOfRangeException before the service is called.
            this.playerService.AddSkill(this.id, newValue.Split(',')[0], newValue.Split(',')[1]);
            // A new skill is a stat, so only the stats are reloaded.
            this.UpdateActorStats();
        }

        /// <summary>
        /// Add An Action
        /// </summary>
        /// <param name="actionName"></param>
        /// <param name="actionDescription"></param>
        public void AddAction(String actionName, String actionDescription)
        {
            this.playerService.AddAction(this.id, actionName, actionDescription);
        }

        /// <summary>
        /// Add a weapon to the card
        /// </summary>
        /// <param name="wepName"></param>
        public void AddWeapon(String wepName)
        {
            this.playerService.AddWeapon(this.id, wepName);
            // Reloads the whole card, so both the weapon list and the list of weapons still
            // available to add are updated.
            this.UpdateActor();
        }

        /// <summary>
        /// Remove a weapon from the card
        /// </summary>
        /// <param name="wepName"></param>
        public void RemoveWeapon(String wepName)
        {
            this.playerService.RemoveWeapon(this.id, wepName);
            this.UpdateActor();
        }

        /// <summary>
        /// Add a condition to the card
        /// </summary>
        /// <param name="name"></param>
        public void AddCondition(String name)
        {
            this.playerService.AddCondition(this.id, name);
            this.UpdateActor();
        }

        /// <summary>
        /// Add A piece of armour to card
        /// </summary>
        /// <param name="name"></param>
        public void AddArmour(String name)
        {
            this.playerService.AddArmour(this.id, name);
            this.UpdateActor();
        }

        /// <summary>
        /// Remove a piece of armour from card
        /// </summary>
        /// <param name="name"></param>
        public void RemoveArmour(String name)
        {
            this.playerService.RemoveArmour(this.id, name);
            // The same full reload is used for armour and conditions, so both the held list and
            // the available list stay in step.
            this.UpdateActor();
        }

        /// <summary>
        /// Start turn for the actor
        /// </summary>
        public void StartGo()
        {
            this.playerService.StartTurn(id);
        }

        /// <summary>
        /// End turn for the actor
        /// </summary>
        public void EndGo()
        {
            this.playerService.EndTurn(id);
        }

    }
}
