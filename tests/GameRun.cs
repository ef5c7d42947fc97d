using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using ParticleEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OuterWorlds.Tests
{
    /// <summary>
    /// The game as Program.cs starts it, with the controller stand-in plugged in, driven one update a frame.
    /// The storage device's folder is a fresh one of this test run, the level generator seeded.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public readonly Game1 Game = new Game1();
        public readonly VirtualGamePad Pad;
        /// <summary>
        /// One folder per test process, so a save never comes from another run.
        /// </summary>
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "outerworlds-tests-" + Environment.ProcessId);
        public static readonly string SaveFile = Path.Combine(SaveFolder, "AlienVAlien", "savegame.sav");

        public GameRun()
        {
            // Set before the game opens its container: LocalApplicationData, which the storage
            // device uses, comes from XDG_DATA_HOME on Linux.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            Pad = new VirtualGamePad(Game);
            Game.Components.Add(Pad);
            // With a variable step, each RunOneFrame runs exactly one update.
            Game.IsFixedTimeStep = false;
            // Replaced before the first frame so each test gets the same battlefield.
            Set("randomizer", new Random(1));
            Frames(25);
        }

        public Manager Manager { get { return Get<Manager>("manager"); } }
        public SaveData SaveData { get { return Get<SaveData>("saveData"); } }
        public Player Player(int n) { return Get<Player>("player" + n); }

        public T Get<T>(string field)
        {
            // A renamed field makes GetField return null, and this line then throws
            // NullReferenceException.
            return (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game);
        }

        public void Set(string field, object value)
        {
            typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game, value);
        }

        /// <summary>Runs updates; only the last is drawn (the software renderer here is slow).</summary>
        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                if (i < count - 1)
                    Game.SuppressDraw();
                Game.RunOneFrame();
            }
        }

        public void Tap(params Buttons[] buttons)
        {
            foreach (Buttons button in buttons)
            {
                Pad.Press(button);
                Frames(2);
                Pad.Release(button);
                Frames(2);
            }
        }

        /// <summary>Runs updates until the condition holds, at most the given number; drawn only when asked.
        /// Each takes at least 2 ms, so that a save or load on the storage device's thread can finish.</summary>
        public bool Until(Func<bool> condition, int frames = 600, bool draw = false)
        {
            for (int i = 0; i < frames && !condition(); i++)
            {
                if (!draw)
                    Game.SuppressDraw();
                Game.RunOneFrame();
                Thread.Sleep(2);
            }
            // Checked once more, so a condition met by the last frame still counts.
            return condition();
        }

        /// <summary>Main menu, New Game twice, skips the story and starts from the controls screen: Mission 1 briefing, saved.</summary>
        public void NewGame()
        {
            // Start opens the main menu, A and A reach the story (Job03), and the third A skips
            // it.
            Tap(Buttons.Start, Buttons.A, Buttons.A, Buttons.A);
            Frames(25);
            Tap(Buttons.A);
            // Both are needed: the file may remain from an earlier test in this process.
            Assert.True(Until(() => !Manager.savingGame && File.Exists(SaveFile)));
        }

        /// <summary>A new game, then from the briefing through the weapon screen to the outfit screen.</summary>
        public void ToOutfit()
        {
            NewGame();
            Tap(Buttons.A, Buttons.A);
            Assert.Equal("Outfit", Manager.GameState);
        }

        /// <summary>Starts the mission from the outfit screen, with no foliage and only the given enemies (assault rifles),
        /// placed relative to unit 1.</summary>
        public void ToBattle(params Vector3[] enemies)
        {
            Tap(Buttons.Y);
            Assert.Equal("Gameplay", Manager.GameState);
            Get<List<Foliage>>("myFoliageList").Clear();
            Get<List<EnemyUnit>>("myEnemyUnitList").Clear();
            foreach (Vector3 position in enemies)
            {
                // The given position is replaced right after, so enemies sit relative to unit 1
                // wherever it spawned.
                Game.createEnemy(position, 2);
                Enemies[Enemies.Count - 1].position = Player(1).position + position;
            }
        }

        public List<EnemyUnit> Enemies { get { return Get<List<EnemyUnit>>("myEnemyUnitList"); } }

        public void Dispose()
        {
            Game.Dispose();
        }
    }
}
