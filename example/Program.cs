/*
 * Puts one actor, Aldric, through a full round: editing his card, queuing a Dodge test, giving a
 * roll and taking the test. It then saves to a fresh temp folder and reloads into a second client.
 * Each step calls the client objects and reads its results back from them.
 */
using RPGHelper.Game.DTO;
using RPGHelperClient;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

// Runs each job of the game master's helper once, through the view models, and prints what comes back.
GameClient game = new GameClient();
game.AddActor("Aldric");
game.AddActor("Brunhild");
Console.WriteLine("Actors: " + String.Join(", ", game.AvaliableActors));

PlayerCardClient card = game.GetPlayerCard("Aldric");
card.SetStat(card.Characteristics.First(s => s.Name == "Ag"), 35);
// Each step up adds one to the advance, so Ag totals 35 + 1 = 36.
card.SetAdvanceStatUp(card.Characteristics.First(s => s.Name == "Ag"));
// Possible skills are "Name,Characteristic" text, so this prefix picks "Dodge,Ag".
String skill = card.PossibleSkills.First(s => s.StartsWith("Dodge,"));
card.AddSkill(skill);
Console.WriteLine("Added skill " + skill + "; skills left to add: " + card.PossibleSkills.Count());
card.AddWeapon(card.PossibleWeapons[0]);
card.AddArmour(card.PossibleArmour[0]);
card.AddCondition(card.PossibleConditions[0]);
Console.WriteLine("Weapons: " + String.Join(", ", card.Weapons.Select(w => w.Name)));
Console.WriteLine("Armour: " + String.Join(", ", card.Armour.Select(a => a.Name)));
Console.WriteLine("Conditions: " + String.Join(", ", card.Conditions.Select(c => c.Name)));

card.StartGo();
Console.WriteLine("Go button: " + card.TurnRequestString);
card.AddAction("Dodge", "duck the goblin's axe");
Guid action = card.Actions.Keys.First();
card.CurrentAction = action;
Console.WriteLine("Waiting: " + String.Join("; ", game.Actions.Select(a => a.Description)));
// Only the first list entry is kept, as the roll, and "Aldric" is recorded as the roller.
game.SubmitAction(action, "Aldric", new List<String> { "24" });
Console.WriteLine("Inputs: " + String.Join(", ", card.CurrentActionInputs.Select(i => i.Name + " = " + i.Value)));
// Dodge rests on Ag, so 24 is tested against 36: a success with 36/10 − 24/10 = 1 SL in
// whole-number division, and the action leaves the queue.
game.TakeAction(action);
card.EndGo();
Console.WriteLine("Go button: " + card.TurnRequestString);

Console.WriteLine("Stats:");
foreach (Stat stat in card.Stats)
{
    Console.WriteLine("  " + stat.Name + ": " + stat.Original + " + " + stat.Advance + " = " + stat.Total);
}
Console.WriteLine("Adventure log, newest first:");
foreach (String line in game.AdventureLog)
{
    Console.WriteLine("  " + line);
}

// The Guid keeps each run's folder apart, and the folder must exist before saving because the two
// files are created inside it.
String folder = Path.Combine(Path.GetTempPath(), "rpghelper-" + Guid.NewGuid());
Directory.CreateDirectory(folder);
game.SaveGame(folder);
GameClient loaded = new GameClient();
loaded.LoadGame(folder);
Console.WriteLine("Saved to " + folder + "; loaded actors: " + String.Join(", ", loaded.AvaliableActors));
