/*
 * Exercises the game's rules by driving a whole running game through the GameRun helper and then
 * asserting on the shared save data, the manager and the units. Each test builds its own GameRun
 * in a using block and gets to a starting screen with ToOutfit, ToBattle or NewGame. It then moves
 * forward with button taps, frame steps or Until polls. Between steps it often writes SaveData or
 * manager fields directly, to set up a case that would be slow to reach through the menus.
 */
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using ParticleEngine;
using Xunit;

namespace OuterWorlds.Tests
{
    /// <summary>The rules, branches and error paths the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void OutfitPricesCapsAndMissingCredits()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                SaveData data = run.SaveData;

                // Item 2 is bought at full health here, so health stays at 50 and the 1000 credits
                // are not charged.
                run.Manager.currentOutfitItem = 2;
                run.Tap(Buttons.A);
                Assert.Equal(50, data.player1health);
                Assert.Equal(1000, data.credits);

                run.Manager.currentOutfitItem = 3;
                // Three taps on item 3 with 1000 credits allow one purchase, which spends all 1000
                // and lifts max health to 100. The other two taps go through without credits and
                // change nothing.
                run.Tap(Buttons.A, Buttons.A, Buttons.A);
                Assert.Equal(100, data.player1maxHealth);
                Assert.Equal(0, data.credits);

                data.credits = 3000;
                // With 3000 credits only one more purchase happens, taking max health to 150 and
                // credits to 2000, so 150 acts as a ceiling.
                run.Tap(Buttons.A, Buttons.A, Buttons.A);
                Assert.Equal(150, data.player1maxHealth);
                Assert.Equal(2000, data.credits);

                data.player1health = 140;
                run.Manager.currentOutfitItem = 2;
                // Two heals from 140 stop at the 150 maximum and cost 100 in total, which leaves
                // 1900 credits.
                run.Tap(Buttons.A, Buttons.A);
                Assert.Equal(150, data.player1health);
                Assert.Equal(1900, data.credits);

                run.Manager.currentOutfitItem = 5;
                run.Tap(Buttons.A);
                Assert.Equal(60, data.player1ammo[1]);
                Assert.Equal(1885, data.credits);

                data.credits = 199;
                run.Manager.currentOutfitItem = 6;
                run.Tap(Buttons.A);
                // At 199 credits item 6 is refused, so the medikit count and the credits both stay
                // as they were.
                Assert.Equal(0, data.player1smallMedikits);
                Assert.Equal(199, data.credits);
            }
        }

        [Fact]
        public void EachMissionAllowsItsWeapons()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.Manager.currentOutfitItem = 4;
                // Each mission level is paired by index with the highest weapon it allows. For
                // example, level 4 allows weapons up to 3 and level 10 allows up to 5.
                int[] levels = { 1, 2, 4, 7, 10 };
                int[] best = { 1, 2, 3, 4, 5 };
                for (int i = 0; i < levels.Length; i++)
                {
                    run.SaveData.level = levels[i];
                    // Starting from weapon 1, each tap on item 4 moves to the next weapon, up to
                    // the highest one allowed. At level 1 this inner loop does not run at all.
                    for (int weapon = 2; weapon <= best[i]; weapon++)
                    {
                        run.Tap(Buttons.A);
                        Assert.Equal(weapon, run.Player(1).weapon);
                    }
                    // One tap past the highest allowed weapon wraps the choice back to weapon 1.
                    run.Tap(Buttons.A);
                    Assert.Equal(1, run.Player(1).weapon);
                }
            }
        }

        [Fact]
        public void UpgradesStopAtLevelThreeAndWithoutCredits()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                // B and then DPadUp land the upgrade cursor on item 14. The following tap is made
                // with no upgrade credits, so the level stays at 0.
                run.Tap(Buttons.B, Buttons.DPadUp);
                Assert.Equal(14, run.Player(1).upgradesMenuItem);
                run.Tap(Buttons.A);
                Assert.Equal(0, run.SaveData.weapon5Damagelevel);

                run.SaveData.upgradeCredits = 3;
                // With 3 credits, two taps spend 2 credits and take the level to 2. The third tap
                // leaves the last credit unspent.
                run.Tap(Buttons.A, Buttons.A, Buttons.A);
                Assert.Equal(2, run.SaveData.weapon5Damagelevel);
                Assert.Equal(1, run.SaveData.upgradeCredits);
            }
        }

        [Fact]
        public void EnemiesAndDifficultyFollowTheMission()
        {
            using (GameRun run = new GameRun())
            {
                run.NewGame();
                int[] levels = { 1, 4, 12 };
                // At level 4 several weapons are allowed, so the attack range is not checked for
                // that level, as the skip below shows.
                int[][] weapons = { new[] { 1 }, new[] { 1, 2, 3 }, new[] { 5 } };
                int[] ranges = { 15, 20, 45 };
                for (int i = 0; i < levels.Length; i++)
                {
                    run.SaveData.level = levels[i];
                    // The lists are cleared before repopulating, so enemies from the previous
                    // level do not carry into the next check.
                    run.Game.clearLists();
                    run.Game.populateLevel();
                    // The difficulty follows the index for levels 1 and 4, giving 0 and 1. Level
                    // 12 stays at 2.
                    Assert.Equal(i == 2 ? 2 : i, run.SaveData.gameDifficulty);
                    Assert.NotEmpty(run.Enemies);
                    Assert.All(run.Enemies, e => Assert.Contains(e.weapon, weapons[i]));
                    if (i != 1)
                        Assert.All(run.Enemies, e => Assert.Equal(ranges[i], e.attackRange));
                }
            }
        }

        [Fact]
        public void TurningCostsLessThanWalkingAndSpentUnitsEndTheTurn()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(100, 0, 100));
                Vector3 start = run.Player(1).position;
                Vector3 forward = run.Get<Matrix>("player1World").Forward;
                // Sixty frames with a zero movement vector and 1 as the second value turn the unit
                // without moving it. This costs only a few time units, leaving 47 to 49.
                run.Pad.Move(Vector2.Zero, 1);
                run.Frames(60);
                run.Pad.Move(Vector2.Zero, 0);
                // After the input is released, two more frames let the game settle the reading
                // before the assertions.
                run.Frames(2);
                Assert.InRange(run.Player(1).timeUnits, 47, 49);
                Assert.Equal(start, run.Player(1).position);
                Assert.NotEqual(forward, run.Get<Matrix>("player1World").Forward);

                // Once all four units are out of time units, the game moves to turn 2 within two
                // frames.
                for (int n = 1; n <= 4; n++)
                    run.Player(n).timeUnits = 0;
                run.Frames(2);
                Assert.Equal(2, run.Manager.gameTurn);
            }
        }

        [Fact]
        public void OnlyLivingUnitsAreSelectedAndMedikitsRevive()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.SaveData.player1smallMedikits = 1;
                run.ToBattle(new Vector3(100, 0, 100));
                // Unit 2's health is zeroed through the save data, and thirty frames later the
                // unit is no longer alive.
                run.SaveData.player2health = 0;
                run.Frames(30);
                Assert.False(run.Player(2).isAlive);
                run.Tap(Buttons.B);
                // Pressing B does not select the dead unit 2, so unit 1 stays selected.
                Assert.Equal(1, run.Manager.selectedPlayer);

                // Moving unit 2 two units beside unit 1 is enough to trigger a revive. It uses the
                // one small medikit, restores 20 health and leaves unit 1 with 5 time units.
                run.Set("player2World", Matrix.CreateTranslation(run.Player(1).position + new Vector3(2, 0, 0)));
                run.Frames(2);
                Assert.True(run.Player(2).isAlive);
                Assert.Equal(20, run.SaveData.player2health);
                Assert.Equal(0, run.SaveData.player1smallMedikits);
                Assert.Equal(5, run.Player(1).timeUnits);
            }
        }

        [Fact]
        public void TreesStopShotsAndShocksDrainTimeNotHealth()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(0, 0, 12), new Vector3(8, 0, 0));
                Vector3 unit = run.Player(1).position;
                // The tree is placed six units ahead of the unit along Z, between the shot and the
                // first enemy.
                run.Game.createFoliage(unit + new Vector3(0, 0, 6), 1);
                run.Game.createPlayerBullet(2, 0, 1);
                run.Frames(40);
                // After 40 frames no player bullet remains, and the first enemy still has 50
                // health, so the tree took the shot.
                Assert.Empty(run.Get<List<PlayerBullet>>("myPlayerBulletList"));
                Assert.Equal(50, run.Enemies[0].health);

                EnemyUnit target = run.Enemies[1];
                run.Game.createPlayerBullet(3, MathHelper.PiOver2, 1);
                // The shock shot is polled for up to 200 frames. It leaves health at 50 and pushes
                // the second enemy's time units down to -20.
                Assert.True(run.Until(() => target.shockDamage > 0, 200));
                Assert.Equal(50, target.health);
                Assert.Equal(-20, target.timeUnits);
            }
        }

        [Fact]
        public void EnemiesHearNoiseAndSpotUnits()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(30, 0, 0), new Vector3(60, 0, 0));
                Vector3 unit = run.Player(1).position;
                // The sound plays at the unit's position. Only the enemy 30 units away reacts: it
                // switches to AI 2 and takes the unit's position as its target. The enemy 60 units
                // away stays at AI 1.
                run.Game.createPositionalSound(run.Get<Microsoft.Xna.Framework.Audio.SoundEffect>("FXping"), unit, unit);
                Assert.Equal(2, run.Enemies[0].AI);
                Assert.Equal(unit, run.Enemies[0].targetLocation);
                Assert.Equal(1, run.Enemies[1].AI);

                EnemyUnit watcher = run.Enemies[1];
                // The watcher is placed ten units off along Z, with rotation Pi, and its target
                // location is set to the unit. After Start it is expected to pick a target player
                // and switch to AI 3 or 4.
                watcher.position = unit + new Vector3(0, 0, 10);
                watcher.targetLocation = unit;
                watcher.rotation = MathHelper.Pi;
                run.Tap(Buttons.Start);
                Assert.True(run.Until(() => watcher.targetPlayer != 0, 200));
                Assert.Contains(watcher.AI, new[] { 3, 4 });
            }
        }

        [Fact]
        public void LosingTheSquadFailsTheMissionAndRetryOrMenuFollow()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(100, 0, 100));
                // All four health values are zeroed at once. The poll below then waits up to 300
                // frames for the Debriefing state, with win condition 2.
                run.SaveData.player1health = run.SaveData.player2health = run.SaveData.player3health = run.SaveData.player4health = 0;
                Assert.True(run.Until(() => run.Manager.GameState == "Debriefing", 300, true));
                Assert.Equal(2, run.Manager.winCondition);
                run.Tap(Buttons.A);
                Assert.Equal("Unlocked", run.Manager.GameState);

                // Credits are set to 100 before the retry, to show that the menu reset below
                // restores them.
                run.SaveData.credits = 100;
                run.Tap(Buttons.A);
                run.Frames(2);
                Assert.Equal("LoseGame", run.Manager.GameState);
                // Moving the intro text to -719 lets LoseGame return to Menu within five frames.
                // Health and credits are reset there to 50 and 1000, the same values the first
                // test starts from.
                run.Manager.introTextPosition.Y = -719;
                run.Frames(5);
                Assert.Equal("Menu", run.Manager.GameState);
                Assert.Equal(50, run.SaveData.player1health);
                Assert.Equal(1000, run.SaveData.credits);
            }
        }

        [Fact]
        public void FailedMissionCanReturnToTheMenu()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(100, 0, 100));
                run.Frames(25);
                // Back opens the pause, and A closes it again and keeps the game in Gameplay.
                run.Tap(Buttons.Back, Buttons.A);
                Assert.False(run.Manager.gamePaused);
                Assert.Equal("Gameplay", run.Manager.GameState);
                run.Frames(25);
                // Back followed by two B presses leaves the battle for the menu, and the enemy
                // list is emptied.
                run.Tap(Buttons.Back, Buttons.B, Buttons.B);
                Assert.Equal("Menu", run.Manager.GameState);
                Assert.Empty(run.Enemies);
            }
        }

        [Fact]
        public void UnreadableSaveReturnsToTheMainMenu()
        {
            using (GameRun run = new GameRun())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(GameRun.SaveFile));
                // Text that is not a saved game is written to the save file path, so the load
                // attempt below has to fail.
                File.WriteAllText(GameRun.SaveFile, "not a saved game");
                // IsTrialMode is static, so the finally block sets it back to true for any test
                // that runs later in the same process.
                Guide.IsTrialMode = false;
                try
                {
                    run.Tap(Buttons.Start, Buttons.DPadDown, Buttons.A, Buttons.A);
                    // When loading ends, the game is back in the menu with menu 1 and item 2
                    // selected.
                    Assert.True(run.Until(() => !run.Manager.loadingGame));
                    Assert.Equal("Menu", run.Manager.GameState);
                    Assert.Equal(1, run.Manager.menu);
                    Assert.Equal(2, run.Manager.menuItem);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
            }
        }
    }
}
