using RPGHelper.Game.DTO;
using RPGHelper.Game.Services;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RPGHelper.Game
{
    /// <summary>
    /// The game: its actors, the adventure log, and the listeners told of every change
    /// </summary>
    public class Game
    {
        private static readonly String[] characteristics = { "WS", "BS", "S", "T", "I", "Ag", "Dex", "Int", "WP", "Fel" };
        private List<Actor> actors = new List<Actor>();
        private List<String> log = new List<String>();
        private List<IGameListner> listners = new List<IGameListner>();
        private PlayerService playerService;

        /// <summary>
        /// Creates an empty game with one player service over its actors
        /// </summary>
        public Game()
        {
            this.playerService = new PlayerService(this);
        }

        internal List<Actor> Actors
        {
            get { return this.actors; }
        }

        /// <summary>
        /// Register a listener to be told of every change
        /// </summary>
        public void RegisterListner(IGameListner listner)
        {
            this.listners.Add(listner);
        }

        /// <summary>
        /// Add an actor with the ten characteristics at 0
        /// </summary>
        public void NewActor(String name)
        {
            List<Stat> stats = characteristics.Select(c => new Stat { ID = Guid.NewGuid(), Name = c, Basic = true }).ToList();
            this.actors.Add(new Actor { ID = Guid.NewGuid(), Name = name, Stats = stats });
            this.Log(name + " joins the adventure");
        }

        /// <summary>
        /// The names of the actors
        /// </summary>
        public List<String> GetAvailaibleActors()
        {
            return this.actors.Select(a => a.Name).ToList();
        }

        /// <summary>
        /// The id of the actor with the name given
        /// </summary>
        public Guid GetPlayerCard(String name)
        {
            return this.actors.First(a => a.Name == name).ID;
        }

        /// <summary>
        /// The service over this game's actors
        /// </summary>
        public PlayerService GetPlayerService()
        {
            return this.playerService;
        }

        /// <summary>
        /// The adventure log, oldest first
        /// </summary>
        public List<String> AdventureLog()
        {
            return this.log;
        }

        /// <summary>
        /// Every actor's waiting actions
        /// </summary>
        public List<ActionListItem> GetActions()
        {
            return this.actors.SelectMany(a => a.Actions.Select(w => new ActionListItem { ID = w.ID, Description = a.Name + ": " + w.StatName + " - " + w.Description })).ToList();
        }

        /// <summary>
        /// The inputs of a waiting action, empty once it is no longer waiting
        /// </summary>
        public List<Input> GetActionInputs(Guid id)
        {
            return PlayerService.Inputs(this.actors.SelectMany(a => a.Actions), id);
        }

        /// <summary>
        /// Record the roll, the first input, and who rolled it
        /// </summary>
        public void SubmitInput(Guid id, String name, List<String> inputs)
        {
            WaitingAction action = this.actors.SelectMany(a => a.Actions).First(w => w.ID == id);
            action.RolledBy = name;
            action.Roll = inputs[0];
            this.Update();
        }

        /// <summary>
        /// Test the acting actor's stat against the roll, log the result and remove the action
        /// </summary>
        public void TakeAction(Guid id)
        {
            Actor actor = this.actors.First(a => a.Actions.Any(w => w.ID == id));
            WaitingAction action = actor.Actions.First(w => w.ID == id);
            Int32 roll;
            if (!Int32.TryParse(action.Roll, out roll))
            {
                this.Log(actor.Name + " needs a whole-number roll to test " + action.StatName);
                return;
            }
            Int32 target = this.playerService.GetStats(actor.ID).First(s => s.Name == action.StatName).Total;
            actor.Actions.Remove(action);
            this.Log(String.Format("{0} tests {1} ({2}): {3} rolled {4} against {5}, {6} with {7} SL",
                actor.Name, action.StatName, action.Description, action.RolledBy, roll, target,
                roll <= target ? "success" : "failure", target / 10 - roll / 10));
        }

        /// <summary>
        /// Save the actors and the log into the folder given
        /// </summary>
        public void SaveGame(String folder)
        {
            Write(Path.Combine(folder, "actors.xml"), this.actors);
            Write(Path.Combine(folder, "log.xml"), this.log);
        }

        /// <summary>
        /// Load the actors and the log from the folder given in place of the current game
        /// </summary>
        public void LoadGame(String folder)
        {
            this.actors = Read<List<Actor>>(Path.Combine(folder, "actors.xml"));
            this.log = Read<List<String>>(Path.Combine(folder, "log.xml"));
            this.Update();
        }

        internal void Log(String line)
        {
            this.log.Add(line);
            this.Update();
        }

        internal void Update()
        {
            foreach (IGameListner listner in this.listners)
            {
                listner.GameUpdate();
            }
        }

        private static void Write<T>(String path, T value)
        {
            using (FileStream stream = File.Create(path))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, value);
            }
        }

        private static T Read<T>(String path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
