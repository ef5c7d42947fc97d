/*
 * Plays the game end to end through GameRun, with one fresh Game1 per test, steering it by taps
 * and stick moves on the virtual pad and checking Manager's state names and menu indices, SaveData
 * fields and the save file on disk. Private game fields are read and written by name through
 * GameRun's reflection helpers, and any wait on the storage device's thread goes through Until
 * rather than a fixed frame count. All tests share one save path, the static Guide.IsTrialMode and
 * VirtualGamePad's static motor values, so a test that depends on them sets them first (deleting
 * the save, zeroing RightMotor) or restores them afterward (IsTrialMode).
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ParticleEngine;
using Xunit;

namespace OuterWorlds.Tests
{
    /// <summary>One test a job of ../shared/jobs.md, each from the game's start.</summary>
    public class JobTests
    {
        [Fact]
        public void Job01_StartShowsTitleAndStartOpensMainMenu()
        {
            using (GameRun run = new GameRun())
            {
                // The title screen is menu 0, and Start moves to the main menu, menu 1.
                Assert.Equal("Menu", run.Manager.GameState);
                Assert.Equal(0, run.Manager.menu);
                run.Tap(Buttons.Start);
                Assert.Equal(1, run.Manager.menu);
            }
        }

        [Fact]
        public void Job02_MainMenuWrapsGoesBackAndQuits()
        {
            using (GameRun run = new GameRun())
            {
                bool exited = false;
                run.Game.Exiting += (sender, e) => exited = true;
                // Going up from the first item wraps to item 5, and going down from there wraps
                // back to item 1.
                run.Tap(Buttons.Start, Buttons.DPadUp);
                Assert.Equal(5, run.Manager.menuItem);
                run.Tap(Buttons.DPadDown);
                Assert.Equal(1, run.Manager.menuItem);
                // Stick Y of -1 is down in GamePadState terms, so this moves the selection like
                // DPadDown; the stick is centred again so that the next move starts from rest.
                run.Pad.Move(new Vector2(0, -1), 0);
                run.Frames(2);
                run.Pad.Move(Vector2.Zero, 0);
                run.Frames(2);
                Assert.Equal(2, run.Manager.menuItem);
                // Back leaves the main menu for the title screen.
                run.Tap(Buttons.Back);
                Assert.Equal(0, run.Manager.menu);

                // Up to item 5, then A opens menu 7, which holds a choice to go back or to quit.
                run.Tap(Buttons.Start, Buttons.DPadUp, Buttons.A);
                Assert.Equal(7, run.Manager.menu);
                // Choosing the lower entry returns to menu 1 without raising Exiting.
                run.Tap(Buttons.DPadDown, Buttons.A);
                Assert.Equal(1, run.Manager.menu);
                Assert.False(exited);
                // The first A opens menu 7 again and the second confirms the quit, which fires the
                // Exiting handler set above.
                run.Tap(Buttons.A, Buttons.A);
                Assert.True(exited);
            }
        }

        [Fact]
        public void Job03_NewGameSavesFreshDataAndBriefsMission1()
        {
            File.Delete(GameRun.SaveFile);
            using (GameRun run = new GameRun())
            {
                // Credits are set to something other than the fresh value, so the 1000 read back
                // later shows that New Game resets them instead of keeping them.
                run.SaveData.credits = 5;
                run.Tap(Buttons.Start, Buttons.A, Buttons.A);
                Assert.Equal("Introduction", run.Manager.GameState);
                // The story text scrolls upward, so Y must fall over ten frames.
                float y = run.Manager.introTextPosition.Y;
                run.Frames(10);
                Assert.True(run.Manager.introTextPosition.Y < y);
                run.Tap(Buttons.A);
                Assert.Equal("Controls", run.Manager.GameState);
                // Frames run before the press, as NewGame also does, and A is held for only one
                // frame before the check.
                run.Frames(25);
                run.Pad.Press(Buttons.A);
                run.Frames(1);
                // After one frame the save may still be in progress on the storage thread or
                // already written, so either state passes.
                Assert.True(run.Manager.savingGame || File.Exists(GameRun.SaveFile));
                run.Pad.Release(Buttons.A);
                // Until sleeps between frames, which leaves the storage thread time to finish and
                // clear savingGame.
                Assert.True(run.Until(() => !run.Manager.savingGame && File.Exists(GameRun.SaveFile)));
                Assert.Equal("Mission", run.Manager.GameState);
                Assert.Equal(1, run.SaveData.level);
                // The file is read back here, so this checks what was written to disk rather than
                // the in-memory SaveData.
                Assert.Equal(1000, Load(GameRun.SaveFile).credits);
            }
        }

        [Fact]
        public void Job04_ContinueIsTrialGatedAndLoadsTheSave()
        {
            using (GameRun run = new GameRun())
            {
                // A save is built by hand and written with the same XmlSerializer that Load uses,
                // into the folder GameRun's storage device uses, which must exist first.
                SaveData saved = new SaveData();
                saved.level = 7;
                saved.credits = 1234;
                saved.player2maxTimeUnits = 80;
                saved.player3currentWeapon = 4;
                saved.player1ammo = new[] { 0, 1, 2, 3, 4, 5, 6, 7 };
                saved.HUDhealthPos = new Vector2(0.3f, 0.6f);
                Directory.CreateDirectory(Path.GetDirectoryName(GameRun.SaveFile));
                using (Stream stream = File.Create(GameRun.SaveFile))
                    new XmlSerializer(typeof(SaveData)).Serialize(stream, saved);

                // Continue is the second item; with Guide.IsTrialMode at its default of true,
                // choosing it leaves the game on menu 1.
                run.Tap(Buttons.Start, Buttons.DPadDown, Buttons.A);
                Assert.Equal(1, run.Manager.menu);

                // IsTrialMode is static, so the finally block puts it back to true for the tests
                // that follow.
                Guide.IsTrialMode = false;
                try
                {
                    run.Tap(Buttons.A, Buttons.A);
                    Assert.True(run.Until(() => !run.Manager.loadingGame));
                    Assert.Equal("Mission", run.Manager.GameState);
                    Assert.Equal(1234, run.SaveData.credits);
                    Assert.Equal(7, run.SaveData.level);
                    Assert.Equal(80, run.Player(2).maxTimeUnits);
                    Assert.Equal(4, run.Player(3).weapon);
                    // The ammo array comes through intact: element 5 holds 5, as written.
                    Assert.Equal(5, run.SaveData.player1ammo[5]);
                    Assert.Equal(new Vector2(0.3f, 0.6f), run.SaveData.HUDhealthPos);

                    // With the file gone, the same Continue path starts the introduction instead
                    // of loading.
                    File.Delete(GameRun.SaveFile);
                    run.Tap(Buttons.B, Buttons.DPadDown, Buttons.A, Buttons.A);
                    Assert.True(run.Until(() => !run.Manager.loadingGame));
                    Assert.Equal("Introduction", run.Manager.GameState);
                }
                finally
                {
                    Guide.IsTrialMode = true;
                }
            }
        }

        [Fact]
        public void Job05_GraphicsSettingsResizeAndRebuildBloom()
        {
            using (GameRun run = new GameRun())
            {
                // The font's line spacing at the starting resolution is the reference for the
                // later comparisons.
                int sdLine = run.Get<SpriteFont>("spriteFont1").LineSpacing;
                BloomComponent first = run.Get<BloomComponent>("bloom");
                // This path through the settings menus chooses the 1920-wide mode, after which the
                // game loads a larger font and swaps in a new bloom component; the old one is gone
                // from Components because BloomComponent's Dispose removes itself.
                run.Tap(Buttons.Start, Buttons.DPadDown, Buttons.DPadDown, Buttons.A, Buttons.DPadDown, Buttons.A);
                run.Frames(5);
                Assert.Equal(1920, run.Game.GraphicsDevice.PresentationParameters.BackBufferWidth);
                Assert.True(run.Get<SpriteFont>("spriteFont1").LineSpacing > sdLine);
                Assert.DoesNotContain(first, run.Game.Components);
                Assert.Contains(run.Get<BloomComponent>("bloom"), run.Game.Components);

                // Going back to the 720-high mode restores the first font, and exactly one bloom
                // component must remain, so no stale one stays in Components.
                run.Tap(Buttons.DPadUp, Buttons.A);
                run.Frames(5);
                Assert.Equal(720, run.Game.GraphicsDevice.PresentationParameters.BackBufferHeight);
                Assert.Equal(sdLine, run.Get<SpriteFont>("spriteFont1").LineSpacing);
                Assert.Single(run.Game.Components, c => c is BloomComponent);
            }
        }

        [Fact]
        public void Job06_MusicSettingsStopAndPlayTheSong()
        {
            using (GameRun run = new GameRun())
            {
                // Turning music off must also stop MediaPlayer, and turning it on must start it
                // playing again.
                run.Tap(Buttons.Start, Buttons.DPadUp, Buttons.DPadUp, Buttons.A, Buttons.DPadDown, Buttons.A);
                Assert.False(run.Manager.musicOn);
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                run.Tap(Buttons.DPadUp, Buttons.A);
                Assert.True(run.Manager.musicOn);
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
            }
        }

        [Fact]
        public void Job07_BriefingLeadsToOutfitOrBackToMenu()
        {
            using (GameRun run = new GameRun())
            {
                run.NewGame();
                // From the briefing, A shows the Unlocked screen before Outfit.
                run.Tap(Buttons.A);
                Assert.Equal("Unlocked", run.Manager.GameState);
                run.Tap(Buttons.A);
                Assert.Equal("Outfit", run.Manager.GameState);

                // The state is forced back to the briefing so that B can be tested there; it
                // returns to the main menu.
                run.Manager.GameState = "Mission";
                run.Tap(Buttons.B);
                Assert.Equal("Menu", run.Manager.GameState);
                Assert.Equal(1, run.Manager.menu);
            }
        }

        [Fact]
        public void Job08_OutfitBuysForTheSelectedUnit()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                // Stick right and then up, each held for two frames and then released, moves to
                // unit 2 and outfit item 6.
                run.Pad.Move(new Vector2(1, 0), 0);
                run.Frames(2);
                run.Pad.Move(new Vector2(0, 1), 0);
                run.Frames(2);
                run.Pad.Move(Vector2.Zero, 0);
                run.Frames(2);
                Assert.Equal(2, run.Manager.selectedPlayer);
                Assert.Equal(6, run.Manager.currentOutfitItem);
                // Buying with A charges 200 of the fresh game's 1000 credits and gives unit 2 one
                // small medikit.
                run.Tap(Buttons.A);
                Assert.Equal(1, run.SaveData.player2smallMedikits);
                Assert.Equal(800, run.SaveData.credits);
                // B goes from Outfit to Upgrades, and from there B returns to Outfit and Y starts
                // the mission.
                run.Tap(Buttons.B);
                Assert.Equal("Upgrades", run.Manager.GameState);
                run.Tap(Buttons.B, Buttons.Y);
                Assert.Equal("Gameplay", run.Manager.GameState);
            }
        }

        [Fact]
        public void Job09_UpgradeSpendsACredit()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                // One upgrade credit is granted so that the purchase below is affordable; it
                // raises accuracy to level 1 and leaves 0 credits.
                run.SaveData.upgradeCredits = 1;
                run.Tap(Buttons.B, Buttons.DPadDown, Buttons.A);
                Assert.Equal(1, run.SaveData.weapon1Accuracylevel);
                Assert.Equal(0, run.SaveData.upgradeCredits);
                run.Tap(Buttons.B);
                Assert.Equal("Outfit", run.Manager.GameState);
            }
        }

        [Fact]
        public void Job10_BattlefieldIsGeneratedAndDrawn()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                // GameRun seeds the level generator with Random(1), so foliage, enemies and the
                // units' start positions come out the same on every run.
                run.Tap(Buttons.Y);
                run.Frames(30);
                Assert.Equal("Gameplay", run.Manager.GameState);
                Assert.NotEmpty(run.Get<List<Foliage>>("myFoliageList"));
                Assert.NotEmpty(run.Enemies);
                Assert.Equal(new Vector3(-125, 0, -120), run.Player(1).position);
                Assert.Equal(new Vector3(-110, 0, -120), run.Player(4).position);
                // Every unit starts alive with 50 time units.
                Assert.All(new[] { 1, 2, 3, 4 }, n => Assert.True(run.Player(n).isAlive && run.Player(n).timeUnits == 50));
            }
        }

        [Fact]
        public void Job11_SelectedUnitWalksAwayFromTheCameraAndSpendsTime()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                // The only enemy is placed far from unit 1, so it does not interfere with the
                // walk.
                run.ToBattle(new Vector3(100, 0, 100));
                Vector3 start = run.Player(1).position;
                // The right stick turns for 30 frames before the left stick pushes up to walk.
                run.Pad.Move(Vector2.Zero, 1);
                run.Frames(30);
                run.Pad.Move(new Vector2(0, 1), 0);
                run.Frames(30);
                run.Pad.Move(Vector2.Zero, 0);
                run.Frames(2);
                Camera camera = run.Get<Camera>("camera");
                Vector2 walked = Flat(run.Player(1).position - start);
                Vector2 fromCamera = Flat(run.Player(1).position - camera.desiredPosition);
                // The walk must be longer than 1 and have a sideways part in world X, and its
                // ground direction must lie within about 25 degrees (dot above 0.9) of the line
                // from the camera to the unit, so up on the stick walks away from the camera.
                Assert.True(walked.Length() > 1 && System.Math.Abs(walked.X) > 0.5f);
                Assert.True(Vector2.Dot(Vector2.Normalize(walked), Vector2.Normalize(fromCamera)) > 0.9f);
                // Walking spends between 3 and 5 of the 50 time units.
                Assert.InRange(run.Player(1).timeUnits, 45, 47);

                // B selects the next unit, RightShoulder switches to camera mode 2 with its higher
                // offset, and LeftStick turns the ping on.
                run.Tap(Buttons.B);
                Assert.Equal(2, run.Manager.selectedPlayer);
                run.Tap(Buttons.RightShoulder);
                Assert.Equal(2, run.Manager.cameraMode);
                Assert.Equal(new Vector3(0, 15, -10), camera.offsetDistance);
                run.Tap(Buttons.LeftStick);
                Assert.True(run.SaveData.pingOn);

                run.Frames(25);
                // Back pauses the game, and B from the pause ends the mission with winCondition 2,
                // whereas the won mission in Job14 gives 1.
                run.Tap(Buttons.Back);
                Assert.True(run.Manager.gamePaused);
                run.Tap(Buttons.B);
                Assert.Equal("Debriefing", run.Manager.GameState);
                Assert.Equal(2, run.Manager.winCondition);
            }
        }

        [Fact]
        public void Job12_StandingUnitScansTurnsAndFires()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(0, 0, 8));
                EnemyUnit enemy = run.Enemies[0];
                // With health at 1, the first hit is expected to kill, well within 400 frames.
                enemy.health = 1;
                Assert.True(run.Until(() => run.Manager.enemiesKilled == 1, 400));
                Assert.NotEmpty(run.Get<List<Damage>>("myDamageList"));
                List<PointSprite> sprites = run.Get<List<PointSprite>>("myPointSpriteList");
                Assert.Contains(sprites, p => p.type == 1);
                // No sprite object may appear twice in the list.
                Assert.Equal(sprites.Count, sprites.Distinct().Count());
                // The test waits for the sprite list to settle at 4 before checking what the shot
                // cost.
                Assert.True(run.Until(() => sprites.Count == 4, 100));
                // Firing left 40 rounds of weapon 1 and cost 5 of the 50 time units.
                Assert.Equal(40, run.SaveData.player1ammo[1]);
                Assert.Equal(45, run.Player(1).timeUnits);
                Assert.True(run.Player(1).damageDealt > 0);
                Assert.Empty(run.Enemies);

                // Emptying the ammo for unit 2's current weapon makes hasAmmo false for that unit
                // within two frames, while unit 1 keeps its own.
                run.SaveData.player2ammo[run.Player(2).weapon] = 0;
                run.Frames(2);
                Assert.False(run.Player(2).hasAmmo);
                Assert.True(run.Player(1).hasAmmo);
            }
        }

        [Fact]
        public void Job13_EnemyTurnAttacksThenHandsTheTurnBack()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle(new Vector3(0, 0, 12), new Vector3(100, 0, 100));
                EnemyUnit enemy = run.Enemies[0];
                // The near enemy attacks unit 1; the far one is given its own position as target
                // and a full disengage timer, and the test expects its AI to become 1 once the
                // enemy turn starts.
                enemy.maxTimeUnits = 5;
                enemy.AI = 3;
                enemy.targetPlayer = 1;
                EnemyUnit idle = run.Enemies[1];
                idle.maxTimeUnits = 5;
                idle.targetLocation = idle.position;
                idle.disengageTimer = idle.disengageThreshold;
                // RightMotor is static and keeps its value across runs, so it is zeroed first; the
                // vibration request the game makes is then the sign that the enemy's attack was
                // made.
                VirtualGamePad.RightMotor = 0;
                run.Tap(Buttons.Start);
                Assert.Equal(2, run.Manager.gameTurn);
                Assert.Equal(1, idle.AI);
                Assert.True(run.Until(() => VirtualGamePad.RightMotor > 0, 300));
                SaveData data = run.SaveData;
                // The four units' health, summed, must be below 200 after the attack.
                Assert.True(data.player1health + data.player2health + data.player3health + data.player4health < 200);
                // The turn must come back to the player, with unit 2's time units refilled to 50.
                Assert.True(run.Until(() => run.Manager.gameTurn == 1, 1500));
                Assert.Equal(50, run.Player(2).timeUnits);
            }
        }

        [Fact]
        public void Job14_WinningSavesAndOpensTheNextMission()
        {
            using (GameRun run = new GameRun())
            {
                run.ToOutfit();
                run.ToBattle();
                // With no enemies placed, setting 80 damage dealt is enough for the game to end
                // the mission as won; these frames are drawn.
                run.Player(1).damageDealt = 80;
                Assert.True(run.Until(() => run.Manager.GameState == "Debriefing", 300, true));
                Assert.Equal(1, run.Manager.winCondition);
                // The win pays 180 credits, so the next save holds 1000 + 180 = 1180.
                Assert.Equal(180, run.Manager.creditsGained);
                // The old save is deleted, so the file waited for below can only come from this
                // win.
                File.Delete(GameRun.SaveFile);
                run.Tap(Buttons.A);
                Assert.True(run.Until(() => File.Exists(GameRun.SaveFile) && run.Manager.GameState == "Mission"));
                SaveData saved = Load(GameRun.SaveFile);
                Assert.Equal(2, saved.level);
                Assert.Equal(1180, saved.credits);
                Assert.Equal(2, saved.upgradeCredits);
                // The saved next mission also carries 2 upgrade credits and 52 time units for unit
                // 1, while ammo and HUD position are carried over unchanged.
                Assert.Equal(52, saved.player1maxTimeUnits);
                Assert.Equal(run.SaveData.player4ammo, saved.player4ammo);
                Assert.Equal(run.SaveData.HUDhealthPos, saved.HUDhealthPos);
            }
        }

        [Fact]
        public void Job15_CampaignWonReturnsToMenuWithFreshSave()
        {
            using (GameRun run = new GameRun())
            {
                run.NewGame();
                // Level 15 makes the next A from the briefing go to the end-of-campaign screen
                // instead of a mission.
                run.SaveData.level = 15;
                run.SaveData.credits = 7;
                run.Tap(Buttons.A);
                Assert.Equal("WinGame", run.Manager.GameState);
                float y = run.Manager.introTextPosition.Y;
                run.Frames(10);
                Assert.True(run.Manager.introTextPosition.Y < y);
                // From this scroll position the test expects the screen to end and return to the
                // menu within five frames.
                run.Manager.introTextPosition.Y = -719;
                run.Frames(5);
                Assert.Equal("Menu", run.Manager.GameState);
                // Winning the campaign resets the save to a fresh game: level 1 and 1000 credits.
                Assert.Equal(1, run.SaveData.level);
                Assert.Equal(1000, run.SaveData.credits);
            }
        }

        static Vector2 Flat(Vector3 v)
        {
            // Drops the height, keeping ground X and Z, so that directions compare on the map
            // plane.
            return new Vector2(v.X, v.Z);
        }

        static SaveData Load(string file)
        {
            // Uses the same XmlSerializer format that Job04 writes by hand and the game then
            // loads.
            using (Stream stream = File.OpenRead(file))
                return (SaveData)new XmlSerializer(typeof(SaveData)).Deserialize(stream);
        }
    }
}
