/*
 * Exercises the game client and its player cards through xUnit, checking what the card and game
 * views show after each kind of change. Helpers add an actor and open its card, look up a
 * characteristic on the card's current snapshot, and queue a test with WS fixed at 30 and an
 * optional roll. The cases cover stats and skills, equipment, turns, the action queue and its
 * inputs, success levels, log order, saving and loading, and the refresh each change pushes to
 * open cards.
 */
using RPGHelper.Game.DTO;
using RPGHelperClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace RPGHelper.Tests
{
    public class GameClientTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so every case starts with an empty
        /// game.
        /// </summary>
        private GameClient game = new GameClient();

        private PlayerCardClient NewCard(String name)
        {
            this.game.AddActor(name);
            return this.game.GetPlayerCard(name);
        }

        /// <summary>
        /// Reads the card afresh on each call, so the tests look a stat up again after a change
        /// rather than keep an old Stat.
        /// </summary>
        private Stat Characteristic(PlayerCardClient card, String name)
        {
            return card.Characteristics.First(s => s.Name == name);
        }

        private Guid QueueRoll(PlayerCardClient card, String stat, String roll)
        {
            // WS is set to 30 here, so any Melee skill queued through this helper is tested
            // against 30.
            card.SetStat(this.Characteristic(card, "WS"), 30);
            card.AddAction(stat, "swing");
            Guid id = card.Actions.Keys.Single();
            // A null roll leaves the action waiting with no roll, so its Roll input stays null.
            if (roll != null)
            {
                this.game.SubmitAction(id, "Ann", new List<String> { roll });
            }
            return id;
        }

        [Fact]
        public void AddActor_ListsActors()
        {
            this.game.AddActor("Ann");
            this.game.AddActor("Bob");
            Assert.Equal(new[] { "Ann", "Bob" }, this.game.AvaliableActors);
        }

        [Fact]
        public void GetPlayerCard_OpensCardWithTenCharacteristicsAtZero()
        {
            PlayerCardClient card = this.NewCard("Ann");
            card.Selected();
            // The card is expected to list the ten characteristics in this order, not in the order
            // the game creates them.
            Assert.Equal(new[] { "Ag", "BS", "Dex", "Fel", "I", "Int", "S", "T", "WP", "WS" }, card.Characteristics.Select(s => s.Name));
            Assert.All(card.Characteristics, s => Assert.Equal(0, s.Total));
            Assert.Empty(card.Skills);
        }

        [Fact]
        public void SetStat_SetsOriginalAndAdvances()
        {
            PlayerCardClient card = this.NewCard("Ann");
            card.SetStat(this.Characteristic(card, "WS"), 30);
            card.SetAdvanceStat(this.Characteristic(card, "WS"), 2);
            card.SetAdvanceStatUp(this.Characteristic(card, "WS"));
            card.SetAdvanceStatUp(this.Characteristic(card, "WS"));
            card.SetAdvanceStatDown(this.Characteristic(card, "WS"));
            // Original 30 with the advance set to 2, then up, up and down, leaves an advance of 3:
            // 30 + 3 = 33.
            Assert.Equal(33, this.Characteristic(card, "WS").Total);
            card.SetAdvanceStatSpecial(this.Characteristic(card, "WS"), "5");
            // "five" is not a whole number and is ignored, so the advance of 5 stands: 30 + 5 =
            // 35.
            card.SetAdvanceStatSpecial(this.Characteristic(card, "WS"), "five");
            Assert.Equal(35, this.Characteristic(card, "WS").Total);
        }

        [Fact]
        public void Stats_AreSnapshotsOfTheCard()
        {
            PlayerCardClient card = this.NewCard("Ann");
            // Stats are copies, so editing one changes nothing in the game, and after the refresh
            // the advance reads 0 again.
            this.Characteristic(card, "WS").Advance = 9;
            card.UpdateActorStats();
            Assert.Equal(0, this.Characteristic(card, "WS").Advance);
        }

        [Fact]
        public void AddSkill_RestsOnItsCharacteristicsTotal()
        {
            PlayerCardClient card = this.NewCard("Ann");
            String skill = card.PossibleSkills.First(s => s.StartsWith("Dodge,"));
            Assert.Equal("Dodge,Ag", skill);
            card.AddSkill(skill);
            card.SetStat(this.Characteristic(card, "Ag"), 30);
            card.SetAdvanceStat(this.Characteristic(card, "Ag"), 4);
            Stat dodge = card.Skills.Single();
            // Dodge's Original is read as Ag's Total, so setting Ag after adding the skill still
            // counts: 30 + 4 = 34. With no advance of its own, Dodge totals 34.
            Assert.Equal(new Object[] { "Dodge", "Ag", 34, 34 }, new Object[] { dodge.Name, dodge.Characteristic, dodge.Original, dodge.Total });
            Assert.DoesNotContain(skill, card.PossibleSkills);
            // Any held stat, skills included, can be chosen as an action.
            Assert.Contains("Dodge", card.PossibleActions);
        }

        [Fact]
        public void Weapons_AddAndRemove()
        {
            PlayerCardClient card = this.NewCard("Ann");
            String weapon = card.PossibleWeapons[0];
            card.AddWeapon(weapon);
            Assert.Equal(weapon, card.Weapons.Single().Name);
            // The possible lists leave out held names, so removing the weapon puts it back.
            Assert.DoesNotContain(weapon, card.PossibleWeapons);
            card.RemoveWeapon(weapon);
            Assert.Empty(card.Weapons);
            Assert.Contains(weapon, card.PossibleWeapons);
        }

        [Fact]
        public void Armour_AddAndRemove()
        {
            PlayerCardClient card = this.NewCard("Ann");
            String piece = card.PossibleArmour[1];
            card.AddArmour(piece);
            Assert.Equal(piece, card.Armour.Single().Name);
            Assert.DoesNotContain(piece, card.PossibleArmour);
            card.RemoveArmour(piece);
            Assert.Empty(card.Armour);
            Assert.Contains(piece, card.PossibleArmour);
        }

        [Fact]
        public void Conditions_Add()
        {
            PlayerCardClient card = this.NewCard("Ann");
            String condition = card.PossibleConditions[0];
            card.AddCondition(condition);
            Assert.Equal(condition, card.Conditions.Single().Name);
            Assert.DoesNotContain(condition, card.PossibleConditions);
        }

        [Fact]
        public void Turns_StartAndEndGo()
        {
            PlayerCardClient card = this.NewCard("Ann");
            Assert.Equal("Start Go", card.TurnRequestString);
            card.StartGo();
            Assert.Equal("End Go", card.TurnRequestString);
            card.EndGo();
            Assert.Equal("Start Go", card.TurnRequestString);
            // The log comes back newest first, so the end of the go comes before its start.
            Assert.Equal(new[] { "Ann ends a go", "Ann starts a go" }, this.game.AdventureLog.Take(2));
        }

        [Fact]
        public void AddAction_ShowsOnCardAndInGame()
        {
            PlayerCardClient card = this.NewCard("Ann");
            Assert.Contains("WS", card.PossibleActions);
            card.AddAction("WS", "swing");
            KeyValuePair<Guid, String> action = card.Actions.Single();
            Assert.Equal("WS - swing", action.Value);
            // The card and the game's list show the same action under the same id.
            Assert.Equal(action.Key, this.game.Actions.Single().ID);
            Assert.Contains("swing", this.game.Actions.Single().Description);
            Assert.Contains("Ann queues", this.game.AdventureLog[0]);
        }

        [Fact]
        public void ActionInputs_FollowTheRoll()
        {
            PlayerCardClient card = this.NewCard("Ann");
            Guid id = this.QueueRoll(card, "WS", null);
            card.CurrentAction = id;
            // Before a roll is given, the action already has its Roll input, with a null value.
            Assert.Null(card.CurrentActionInputs.Single(i => i.Name == "Roll").Value);
            this.game.SubmitAction(id, "Ann", new List<String> { "42" });
            Assert.Equal("42", card.CurrentActionInputs.Single().Value);
            Assert.Equal("42", this.game.GetActionInputs(id).Single().Value);
            this.game.TakeAction(id);
            // Taking the action removes it, so neither input list matches anything and both come
            // back empty.
            Assert.Empty(card.CurrentActionInputs);
            Assert.Empty(this.game.GetActionInputs(id));
        }

        /// <summary>
        /// Melee rests on WS 30, and success levels are target/10 − roll/10 in whole-number
        /// division. A roll of 12 gives 3 − 1 = 2. A roll of 30 gives 3 − 3 = 0 and still succeeds,
        /// as the roll equals the target. A roll of 45 gives 3 − 4 = −1.
        /// </summary>
        [Theory]
        [InlineData("12", "success with 2 SL")]
        [InlineData("30", "success with 0 SL")]
        [InlineData("45", "failure with -1 SL")]
        public void TakeAction_TestsTheStatTotal(String roll, String result)
        {
            PlayerCardClient card = this.NewCard("Ann");
            card.AddSkill("Melee,WS");
            Guid id = this.QueueRoll(card, "Melee", roll);
            this.game.TakeAction(id);
            Assert.Empty(card.Actions);
            Assert.Empty(this.game.Actions);
            Assert.EndsWith(result, this.game.AdventureLog[0]);
        }

        [Fact]
        public void TakeAction_WithoutWholeNumberRoll_IsRefusedAndKept()
        {
            PlayerCardClient card = this.NewCard("Ann");
            Guid id = this.QueueRoll(card, "WS", "a dozen");
            // A roll that is not a whole number is refused in the log, and the action stays queued
            // for a new roll.
            this.game.TakeAction(id);
            Assert.Equal(id, card.Actions.Keys.Single());
            Assert.Equal(id, this.game.Actions.Single().ID);
            Assert.Contains("needs a whole-number roll", this.game.AdventureLog[0]);
        }

        [Fact]
        public void AdventureLog_IsNewestFirst()
        {
            this.game.AddActor("Ann");
            this.game.AddActor("Bob");
            // The game keeps its log oldest first, so this order means the client hands it back
            // reversed.
            Assert.Equal(new[] { "Bob joins the adventure", "Ann joins the adventure" }, this.game.AdventureLog);
        }

        [Fact]
        public void SaveAndLoad_RestoresActorsCardsActionsAndLog()
        {
            PlayerCardClient card = this.NewCard("Ann");
            this.game.AddActor("Bob");
            card.AddSkill("Melee,WS");
            card.AddWeapon("Sword");
            card.StartGo();
            Guid id = this.QueueRoll(card, "Melee", "17");
            String folder = Directory.CreateTempSubdirectory().FullName;
            this.game.SaveGame(folder);

            GameClient loaded = new GameClient();
            loaded.LoadGame(folder);
            PlayerCardClient loadedCard = loaded.GetPlayerCard("Ann");
            Assert.Equal(new[] { "Ann", "Bob" }, loaded.AvaliableActors);
            // QueueRoll set WS to 30, so a Melee total of 30 shows the skill still rests on its
            // characteristic after the XML round trip.
            Assert.Equal(30, loadedCard.Skills.Single().Total);
            Assert.Equal("Sword", loadedCard.Weapons.Single().Name);
            // The go was started before saving, so the restored turn flag makes the button read
            // End Go.
            Assert.Equal("End Go", loadedCard.TurnRequestString);
            // Action ids are saved too, so the waiting action and its roll of 17 are found under
            // the old id.
            Assert.Equal("17", loaded.GetActionInputs(id).Single().Value);
            Assert.Equal(this.game.AdventureLog, loaded.AdventureLog);
        }

        [Fact]
        public void EveryChange_RefreshesTheGameAndEachCard()
        {
            PlayerCardClient card = this.NewCard("Ann");
            PlayerCardClient other = this.game.GetPlayerCard("Ann");
            // Asking twice for one name returns the same card object.
            Assert.Same(card, other);
            String folder = Directory.CreateTempSubdirectory().FullName;
            // Saved while WS is 0 and nothing is queued, so the later load returns to exactly that
            // state.
            this.game.SaveGame(folder);
            List<String> changed = new List<String>();
            other.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            card.SetStat(this.Characteristic(card, "WS"), 30);
            // A change made through one reference is seen through the other, read back from the
            // game.
            Assert.Equal(30, this.Characteristic(other, "WS").Total);
            card.AddAction("WS", "swing");
            Assert.Single(other.Actions);
            Assert.Single(this.game.Actions);
            card.StartGo();
            Assert.Equal("End Go", other.TurnRequestString);
            // Starting a go raises a change for the button text.
            Assert.Contains("TurnRequestString", changed);

            this.game.LoadGame(folder);
            // Loading replaces the actors and calls every listener, and the card refreshes to the
            // saved state: WS 0, no actions and no go under way.
            Assert.Equal(0, this.Characteristic(other, "WS").Total);
            Assert.Empty(other.Actions);
            Assert.Empty(this.game.Actions);
            Assert.Equal("Start Go", card.TurnRequestString);
        }
    }
}
