using RPGHelper.Game;
using RPGHelper.Game.DTO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RPGHelperClient
{
    /// <summary>
    /// Wraps one Game and keeps the card view models it has handed out, so a change reported by the
    /// game can refresh every open card.
    /// </summary>
    public class GameClient : INotifyPropertyChanged, IGameListner
    {
        private Game game;
        private Dictionary<Guid, PlayerCardClient> clients = new Dictionary<Guid, PlayerCardClient>();
        public GameClient()
        {
            this.game = new Game();
            // Registers this instance as the game's listener. The game holds this reference for as
            // long as it lives.
            this.game.RegisterListner(this);
            this.actions = new ObservableCollection<ActionListItem>();
            this.actions.Add(new ActionListItem { Description = "test" });
        }
        private List<string> avaliableActors;
        private ObservableCollection<string> adventureLog;
        private ObservableCollection<ActionListItem> actions;
        /// <summary>
        /// Bindable. Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The log of things that have happened
        /// </summary>
        public ObservableCollection<string> AdventureLog
        {
            get { return adventureLog; }
            set { this.adventureLog = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The actions the players have taken
        /// </summary>
        public ObservableCollection<ActionListItem> Actions
        {
            get { return actions; }
            set { this.actions = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Get the inputs for the action the users wants to take
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public List<Input> GetActionInputs(Guid id)
        {
            return this.game.GetActionInputs(id);
        }

        /// <summary>
        /// Get a player card to edit
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public PlayerCardClient GetPlayerCard(string name)
        {
            // One wrapper per actor: a name already asked for gets the card handed out before, so
            // each GameUpdate refreshes each actor's card once.
            Guid id = this.game.GetPlayerCard(name);
            PlayerCardClient result;
            if (!this.clients.TryGetValue(id, out result))
            {
                result = new PlayerCardClient(id, this.game.GetPlayerService());
                this.clients.Add(id, result);
            }
            return result;
        }

        /// <summary>
        /// Submit the inputs the player gave
        /// </summary>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="inputs"></param>
        public void SubmitAction(Guid id, string name, List<string> inputs)
        {
            this.game.SubmitInput(id, name, inputs);
        }

        /// <summary>
        /// Take the users action
        /// </summary>
        /// <param name="id"></param>
        public void TakeAction(Guid id)
        {
            this.game.TakeAction(id);
        }

        /// <summary>
        /// Update the view model for the game
        /// </summary>
        public void UpdateGame()
        {
            this.AvaliableActors = this.game.GetAvailaibleActors();
            // Copies the game's log first; reversing the copy leaves the game's own list in its
            // original order.
            ObservableCollection<string> temp = new ObservableCollection<string>(this.game.AdventureLog());
            // Shows newest first. For example, a log of a, b, c is displayed as c, b, a.
            this.AdventureLog = new ObservableCollection<string>(temp.Reverse());
            // Each refresh replaces whole collections instead of editing items, so bindings react
            // to the property change, not to item events.
            this.Actions = new ObservableCollection<ActionListItem>(this.game.GetActions());
        }

        /// <summary>
        /// Add an actor to the world
        /// </summary>
        /// <param name="name"></param>
        public void AddActor(String name)
        {
            this.game.NewActor(name);
            this.UpdateGame();
        }

        /// <summary>
        /// Avaliable actor names
        /// </summary>
        public List<string> AvaliableActors
        {
            get { return this.avaliableActors; }
            set
            {
                this.avaliableActors = value;
                OnPropertyChanged();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Method to update the view model when game is updated
        /// </summary>
        public void GameUpdate()
        {
            this.UpdateGame();
            foreach (PlayerCardClient p in this.clients.Values)
            {
                // Actor data is refreshed before stats, matching the order used by the card
                // constructor.
                p.UpdateActor();
                p.UpdateActorStats();
            }
        }

        /// <summary>
        /// Save the game to the folder given
        /// </summary>
        /// <param name="folder"></param>
        public void SaveGame(String folder)
        {
            this.game.SaveGame(folder);
        }

        /// <summary>
        /// Load the game from the folder given
        /// </summary>
        /// <param name="folder"></param>
        public void LoadGame(String folder)
        {
            this.game.LoadGame(folder);
        }
    }
}
