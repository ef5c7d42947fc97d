/*
 * Runs once per frame as a state machine keyed on the string manager.GameState, plus a separate
 * pause branch, and every block reads the controlling gamepad and stores that reading in
 * lastPadState at its end. Each button or stick test compares the new reading with lastPadState,
 * so an action fires only on the frame the input changes. The menu, outfit and upgrade screens
 * walk numbered entries and spend credits held in saveData, the text screens scroll
 * introTextPosition until they hand over, and Gameplay alternates a player turn (the selected unit
 * moves and spends time units) with an enemy turn. The state blocks are separate ifs, not
 * else-ifs, so a block that changes GameState lets a later block run in the same frame. A shared
 * curtain alpha drops at the top of every frame and is faded faster inside most blocks;
 * base.Update runs last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace ParticleEngine
{
	public partial class Game1 : Microsoft.Xna.Framework.Game
	{
        /// <summary>
        /// Called by the XNA game loop each tick. At XNA's default fixed step of 60 updates a
        /// second, the frame counters used below (padTimer, timeSplits, the fades and the scroll
        /// speeds) count sixtieths of a second.
        /// </summary>
        protected override void Update(GameTime gameTime)
        {
            // Runs before any state block, paused or not, so the curtain alpha drops by one every
            // frame in every state. The blocks below that take 50 more start from this already
            // lowered value. In states with no fade of their own, such as Debriefing, this is the
            // only thing that lowers it: a full 255 takes 255 frames to clear.
            if ( manager.curtainColor.A > 0 )
                manager.curtainColor.A -= 1;

            // Left unassigned here. Each state block reads its own pad state into it before use
            // and ends by copying it into lastPadState, which is what the next frame's edge tests
            // compare against.
            GamePadState state;

            // Pause overlay: while paused in Gameplay, only Back, B and A are read. The Gameplay
            // block further down is skipped while gamePaused is true. If a button here clears the
            // flag, that block runs later in this same frame.
            if ( manager.gamePaused == true )
            if ( manager.GameState == "Gameplay" )
            {
                // Called on every paused frame, as in most non-gameplay states below; only the
                // Gameplay block calls updateVibration instead.
                killVibration();

                state = GamePad.GetState( controllingPlayer );

                // This is the edge test used throughout the method. A button counts only if it is
                // down now and was up in lastPadState, so holding it fires once.
                if ( state.IsButtonDown( Buttons.Back )
                    && lastPadState.IsButtonUp( Buttons.Back )
                    )
                {
                    // Back resumes play. padTimer is cleared so that the Gameplay block's own Back
                    // test, which waits for padTimer to pass 25, cannot pause again during the
                    // next 26 frames.
                    FXmenuSelect.Play();
                    manager.gamePaused = false;
                    manager.padTimer = 0;
                }

                // B abandons the mission. It reuses winCondition 2, the value Gameplay sets when
                // every unit is dead, so Debriefing treats the run as a loss and its A button
                // leads to Unlocked without advancing the level.
                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B )
                    )
                {
                    manager.gamePaused = false;
                    FXmenuSelect.Play();
                    manager.winCondition = 2;
                    // The result banner scale starts small again. The same reset is made when a
                    // mission starts from Outfit.
                    manager.winConditionScale = 0.05f;
                    manager.GameState = "Debriefing";
                    // A full curtain makes Debriefing start from black. Debriefing has no fade of
                    // its own, so only the one-per-frame decrease at the top of Update lowers it
                    // there.
                    manager.curtainColor.A = 255;
                    manager.padTimer = 0;
                }

                // A is a second resume button with the same effect as Back.
                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    FXmenuSelect.Play();
                    manager.gamePaused = false;
                    manager.padTimer = 0;
                }

                // Stored here so that if the Gameplay block runs later this frame, its edge tests
                // see these buttons as already down and do not act on them again.
                lastPadState = state;
            }

            // Main menu state. manager.menu picks the screen and manager.menuItem the highlighted
            // entry. The braces opened below for menus other than 6, 10 and 11 stay open through
            // the B handler. Those three screens therefore skip the cursor, wrap, A, Back and B
            // code and are handled by their own blocks further down.
            if ( manager.GameState == "Menu" )
            {
                // Menus never rumble; every menu frame stops any vibration left from play.
                killVibration();

                // padTimer counts menu frames. The title-screen Start test and the handlers for
                // screens 6, 10 and 11 accept input only once it passes padThreshold, and each
                // accepted press sets it back to 0.
                manager.padTimer++;

                // Fades the three menu text colours in by 5 alpha per frame. From 0 they step 0,
                // 5, … 250, 255 and reach full opacity after 51 frames. The check after each
                // increase pins the top at 255.
                if ( manager.menuSelectColor.A < 255 )
                    manager.menuSelectColor.A += 5;

                if ( manager.menuSelectColor.A > 250 )
                    manager.menuSelectColor.A = 255;

                if ( manager.menuHeaderColor.A < 255 )
                    manager.menuHeaderColor.A += 5;

                if ( manager.menuHeaderColor.A > 250 )
                    manager.menuHeaderColor.A = 255;

                if ( manager.menuColor.A < 255 )
                    manager.menuColor.A += 5;

                if ( manager.menuColor.A > 250 )
                    manager.menuColor.A = 255;

                // Read after the fades. The title-screen check below polls every pad itself and
                // may change controllingPlayer, but this frame's edge tests still use the reading
                // from the previous controller.
                state = GamePad.GetState( controllingPlayer );

                // Title screen. The first pad, in order One to Four, that presses Start once
                // padTimer has passed padThreshold becomes controllingPlayer and opens the top
                // menu. Because padTimer is set to 0 inside the loop, a later pad that also holds
                // Start fails the threshold and cannot take over in the same pass.
                if ( manager.menu == 0 )
                {
                    // PlayerIndex.One has the value 0, so incrementing the enum visits One, Two,
                    // Three and Four, and the loop stops after Four.
                    for ( PlayerIndex index = 0;
                        !(index > PlayerIndex.Three);
                        index++ )
                    {
                        // Tests the held state rather than an edge, so a long press is not read
                        // again only because padTimer must first climb past padThreshold.
                        if ( GamePad.GetState( index ).Buttons.Start == ButtonState.Pressed )
                        {
                            if ( manager.padTimer > manager.padThreshold )
                            {
                                manager.padTimer = 0;
                                controllingPlayer = index;
                                FXmenuSelect.Play();
                                // Opening the top menu leaves menuItem as it was. The wrap check
                                // for menu 1 pulls it into 1 to 5 on this same frame.
                                manager.menu = 1;
                            }
                        }
                    }
                }

                // Guard for the cursor, wrap and button code. The inner guard tests the same three
                // values around the cursor moves. Menus 6, 10 and 11 use X, Y, A, B and the stick
                // in their own handlers further down.
                if ( manager.menu != 10)
                if ( manager.menu != 11)
                if ( manager.menu != 6 )
                {
                if ( manager.menu != 6 )
                if ( manager.menu != 10 )
                if ( manager.menu != 11 )
                {
                // D-pad up moves the highlight up by lowering menuItem, and down raises it. The
                // wrap checks below bring the value back into range for the current screen.
                if ( state.IsButtonDown( Buttons.DPadUp ) && lastPadState.IsButtonUp( Buttons.DPadUp ) )
                {
                    FXmenuMove.Play();
                    manager.menuItem -= 1;
                }

                if ( state.IsButtonDown( Buttons.DPadDown ) && lastPadState.IsButtonUp( Buttons.DPadDown ) )
                {
                    FXmenuMove.Play();
                    manager.menuItem += 1;
                }

                // A stick move counts only when Y crosses the 0.2 dead zone since the last frame,
                // so a held stick steps once, like a button edge. For example, 0.1 last frame and
                // 0.5 now moves up one entry, while 0.5 on both frames does nothing.
                if ( state.ThumbSticks.Left.Y > 0.2f && lastPadState.ThumbSticks.Left.Y < 0.2f )
                {
                    FXmenuMove.Play();
                    manager.menuItem -= 1;
                }

                if ( state.ThumbSticks.Left.Y < -0.2f && lastPadState.ThumbSticks.Left.Y > -0.2f )
                {
                    FXmenuMove.Play();
                    manager.menuItem += 1;
                }
                }

                // The top menu has five entries. Moving up from 1 gives 0, which wraps to 5;
                // moving down from 5 gives 6, which wraps to 1.
                if ( manager.menu == 1 )
                {
                    if ( manager.menuItem > 5 )
                        manager.menuItem = 1;

                    if ( manager.menuItem < 1 )
                        manager.menuItem = 5;
                }

                // Screens 2, 3, 4, 5 and 7 each have two entries and wrap between 1 and 2. These
                // checks run before the A handler, so a highlight set out of range there is
                // corrected on the next frame.
                if ( manager.menu == 2 || manager.menu == 3 || manager.menu == 4 || manager.menu == 5 || manager.menu == 7 )
                {
                    if ( manager.menuItem > 2 )
                        manager.menuItem = 1;

                    if ( manager.menuItem < 1 )
                        manager.menuItem = 2;
                }

                // On the top menu, A opens a sub-screen and sets its starting highlight; the
                // else-if branches act inside a sub-screen. The branch is chosen by the menu value
                // at entry, so a screen opened here does not also act on the same press.
                if ( state.IsButtonDown( Buttons.A ) && lastPadState.IsButtonUp( Buttons.A ) )
                {
                    if ( manager.menu == 1 )
                    {
                        // These are separate ifs on menuItem. Each branch leaves menuItem at a
                        // value that no later test in the group matches, so one press cannot open
                        // two screens. For example, entry 1 sets it to 1 while the later tests
                        // look for 2 to 5, and entry 3 leaves it at 1, 2 or 3 while the later
                        // tests look for 4 and 5.
                        if ( manager.menuItem == 1 )
                        {
                            FXmenuSelect.Play();
                            manager.menu = 2;
                            manager.menuItem = 1;
                            nextMenu();
                        }

                        if ( manager.menuItem == 2 )
                            {
                                // This screen opens only outside trial mode, as Guide.IsTrialMode
                                // reports it. In trial mode the press plays no sound and changes
                                // nothing.
                                if ( !Guide.IsTrialMode )
                                {
                                    FXmenuSelect.Play();
                                    manager.menu = 3;
                                    manager.menuItem = 1;
                                    nextMenu();
                                }
                            }
                        if ( manager.menuItem == 3 )
                        {
                            FXmenuSelect.Play();
                            manager.menu = 4;
                            // Opens the resolution screen with the current mode highlighted: 1280
                            // wide selects entry 1 and 1920 wide selects entry 2. Any other width
                            // leaves menuItem at 3, which the two-entry wrap turns into 1 on the
                            // next frame.
                            if (screenWidth == 1280)
                            manager.menuItem = 1;
                            if (screenWidth == 1920)
                            manager.menuItem = 2;
                            nextMenu();
                        }

                        if ( manager.menuItem == 4 )
                        {
                            FXmenuSelect.Play();
                            manager.menu = 5;
                            // Highlights entry 1 when music is on and entry 2 when it is off, so
                            // the screen opens on the current setting.
                            if ( manager.musicOn == true )
                            manager.menuItem = 1;
                            if ( manager.musicOn == false )
                            manager.menuItem = 2;
                            nextMenu();
                        }

                        if ( manager.menuItem == 5 )
                        {
                            FXmenuSelect.Play();
                            manager.menu = 7;
                            manager.menuItem = 1;
                            nextMenu();
                        }
                    }

                    else if ( manager.menu == 5 )
                    {
                        // Music screen. Entry 1 turns music on and starts SONGtheDepths; entry 2
                        // turns it off and stops playback only if MediaPlayer reports Playing. The
                        // screen stays open either way, no select sound plays, and Back or B
                        // leaves it.
                        if ( manager.menuItem == 1 )
                        {
                            manager.musicOn = true;
                            MediaPlayer.Play( SONGtheDepths );
                        }

                        if ( manager.menuItem == 2 )
                        {
                            manager.musicOn = false;

                            if ( MediaPlayer.State == MediaState. Playing )
                            {
                                MediaPlayer.Stop();
                            }
                        }
                    }
                    else if ( manager.menu == 3 )
                    {
                        // Entry 1 calls InitiateLoad and, like the top-menu entry that opens this
                        // screen, works only outside trial mode. Entry 2 returns to the top menu
                        // with entry 2, the one that opened this screen, highlighted.
                        if ( manager.menuItem == 1 )
                            {
                                if ( !Guide.IsTrialMode )
                                {
                                    FXmenuSelect.Play();
                                    InitiateLoad();
                                }
                            }

                        if ( manager.menuItem == 2 )
                        {
                            FXmenuSelect.Play();
                            manager.menuItem = 2;
                            manager.menu = 1;
                            nextMenu();
                        }
                    }
                    else if ( manager.menu == 2 )
                    {
                        // Entry 1 starts a new run. It plays SONGeverglades if music is on,
                        // prepares intro text 1 and places it 10 below the bottom edge so the
                        // Introduction block can scroll it up. It then sets level 1 and 50 maximum
                        // time units for each of the four units before switching to Introduction.
                        if ( manager.menuItem == 1 )
                        {
                            if ( manager.musicOn )
                            MediaPlayer.Play( SONGeverglades );

                            parseText( 1 );
                            // Starting at screenHeight + 10 keeps the first line just off screen;
                            // the Introduction block raises it by 0.5 per frame.
                            manager.introTextPosition = new Vector3( 200, screenHeight + 10, 0 );

                            FXmenuSelect.Play();
                            saveData.level = 1;
                            manager.introHeight = 1.1f;
                            manager.GameState = "Introduction";
                            saveData.player1maxTimeUnits = 50;
                            saveData.player2maxTimeUnits = 50;
                            saveData.player3maxTimeUnits = 50;
                            saveData.player4maxTimeUnits = 50;
                        }

                        // Returns to the top menu with entry 1 highlighted.
                        if ( manager.menuItem == 2 )
                        {
                            FXmenuSelect.Play();
                            manager.menuItem = 1;
                            manager.menu = 1;
                            nextMenu();

                        }
                    }
                    else if ( manager.menu == 4 )
                    {
                        // Entry 1 switches to 1280×720. The bloom component is disposed, the back
                        // buffer is resized with ApplyChanges, and a replacement is built and
                        // added afterwards, when the buffer already has its new size. Preset 5 and
                        // the final-result view are then set again on the new component, and the
                        // SD font is loaded to match.
                        if ( manager.menuItem == 1 )
                        {
                            bloom.Dispose();
                            bloom.Visible = false;

                            screenWidth = 1280;
                            screenHeight = 720;

                            graphics.PreferredBackBufferWidth = screenWidth;
                            graphics.PreferredBackBufferHeight = screenHeight;
                            graphics.ApplyChanges();

                            bloom = new BloomComponent( this );
                            Components.Add( bloom );

                            // The new component starts with its own defaults, so the preset,
                            // visibility and buffer view chosen here must be set again after every
                            // rebuild.
                            bloom.Settings = BloomSettings.PresetSettings[5];
                            bloom.Visible = true;
                            bloom.ShowBuffer = BloomComponent.IntermediateBuffer.FinalResult;                           
                            spriteFont1 = Content.Load<SpriteFont>(@"Text/AnthologySD");
                        }

                        // Entry 2 performs the same rebuild for 1920×1080 and loads the HD font.
                        if ( manager.menuItem == 2 )
                        {
                            bloom.Dispose();

                            screenWidth = 1920;
                            screenHeight = 1080;

                            graphics.PreferredBackBufferWidth = screenWidth;
                            graphics.PreferredBackBufferHeight = screenHeight;
                            graphics.ApplyChanges();

                            bloom = new BloomComponent( this );
                            Components.Add( bloom );

                            bloom.Settings = BloomSettings.PresetSettings[5];
                            bloom.Visible = true;
                            bloom.ShowBuffer = BloomComponent.IntermediateBuffer.FinalResult;                           
                            spriteFont1 = Content.Load<SpriteFont>(@"Text/AnthologyHD");
                        }
                    }
                    else if ( manager.menu == 7 )
                    {
                        // Exit screen. Entry 1 ends the game through Game.Exit; entry 2 returns to
                        // the top menu with entry 5 highlighted.
                        if ( manager.menuItem == 1 )
                        {
                            FXmenuSelect.Play();
                            Exit();
                        }

                        if ( manager.menuItem == 2 )
                        {
                            FXmenuSelect.Play();
                            manager.menuItem = 5;
                            manager.menu = 1;
                            nextMenu();
                        }
                    }
                }

                // Back steps out one level. Menu 8 returns to Gameplay and menu 1 returns to the
                // title screen (menu 0); each sub-screen returns to menu 1 with the entry that
                // opened it highlighted. The menu 1 test comes before the sub-screen tests, so a
                // sub-screen that has just returned to menu 1 is not sent on to the title in the
                // same frame.
                if ( state.IsButtonDown( Buttons.Back ) && lastPadState.IsButtonUp( Buttons.Back ) )
                {
                    // Menu 8 changes GameState instead of the menu value, so menu stays at 8 and
                    // none of the later tests in this handler match.
                    if ( manager.menu == 8 )
                    {
                        FXmenuSelect.Play();
                        manager.GameState = "Gameplay";
                        nextMenu();
                    }

                   if ( manager.menu == 1 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 1;
                        manager.menu = 0;
                        nextMenu();
                    }

                    if ( manager.menu == 2 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 1;
                        manager.menu = 1;
                        nextMenu();
                    }

                    if ( manager.menu == 3 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 2;
                        manager.menu = 1;
                        nextMenu();
                    }

                    if ( manager.menu == 4 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 3;
                        manager.menu = 1;
                        nextMenu();
                    }

                   if ( manager.menu == 5 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 4;
                        manager.menu = 1;
                        nextMenu();
                    }

                      if ( manager.menu == 6 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 5;
                        manager.menu = 1;
                        nextMenu();
                    }

                      if ( manager.menu == 7 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 5;
                        manager.menu = 1;
                        nextMenu();
                    }
                }

                // B mirrors Back, except that it has no menu 1 case, so B on the top menu does
                // nothing.
                if ( state.IsButtonDown( Buttons.B ) && lastPadState.IsButtonUp( Buttons.B ) )
                {
                    if ( manager.menu == 8 )
                    {
                        FXmenuSelect.Play();
                        manager.GameState = "Gameplay";
                        nextMenu();
                    }

                    if ( manager.menu == 2 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 1;
                        manager.menu = 1;
                        nextMenu();
                    }

                   if ( manager.menu == 3 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 2;
                        manager.menu = 1;
                        nextMenu();
                    }

                    if ( manager.menu == 4 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 3;
                        manager.menu = 1;
                        nextMenu();
                    }

                   if ( manager.menu == 5 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 4;
                        manager.menu = 1;
                        nextMenu();
                    }

                      if ( manager.menu == 6 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 5;
                        manager.menu = 1;
                        nextMenu();
                    }

                      if ( manager.menu == 7 )
                    {
                        FXmenuSelect.Play();
                        manager.menuItem = 5;
                        manager.menu = 1;
                        nextMenu();
                    }
                }
            }

            // Screens 10 and 11, which the HUD screen opens with A and B, wait until padTimer
            // passes padThreshold. A then returns to the top menu with entry 5 highlighted. The
            // HUD screen clears padTimer when it opens them, so the press that opened them cannot
            // also close them.
            if ( manager.menu == 10 || manager.menu == 11 )
            {
                if ( manager.padTimer > manager.padThreshold )
                {
                    if ( state.IsButtonDown( Buttons.A ) && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        manager.padTimer = 0;
                        FXmenuSelect.Play();
                        nextMenu();
                        manager.menu = 1;
                        manager.menuItem = 5;
                    }
                }
            }

            // HUD layout screen (menu 6). All of its input waits until padTimer passes
            // padThreshold, and each button press resets the timer.
            if ( manager.menu == 6 )
            {
                if ( manager.padTimer > manager.padThreshold )
                {
                    // With HUD item 1 chosen, the left stick moves saveData.HUDhealthPos by 0.01
                    // per unit of tilt per frame. Stick Y is subtracted, so pushing up lowers the
                    // Y value. Full tilt held for 60 frames moves it by 0.6.
                    if ( manager.currentHUDitem == 1 )
                    {
                        saveData.HUDhealthPos.X += state.ThumbSticks.Left.X * 0.01f;
                        saveData.HUDhealthPos.Y -= state.ThumbSticks.Left.Y * 0.01f;
                    }

                    // X and Y choose which HUD item is being edited, 1 or 2; only item 1 has a
                    // stick handler here.
                    if ( state.IsButtonDown( Buttons.X ) && lastPadState.IsButtonUp( Buttons.X ) )
                    {
                        manager.padTimer = 0;
                        FXmenuMove.Play();
                        manager.currentHUDitem = 1;
                    }

                    if ( state.IsButtonDown( Buttons.Y ) && lastPadState.IsButtonUp( Buttons.Y ) )
                    {
                        manager.padTimer = 0;
                        FXmenuMove.Play();
                        manager.currentHUDitem = 2;
                    }

                    // A keeps the edited position in saveData and goes to screen 10.
                    if ( state.IsButtonDown( Buttons.A ) && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        manager.padTimer = 0;
                        FXmenuSelect.Play();
                        manager.menu = 10;
                        nextMenu();
                    }

                    if ( state.IsButtonDown( Buttons.B ) && lastPadState.IsButtonUp( Buttons.B ) )
                    {
                        manager.padTimer = 0;
                        FXmenuSelect.Play();
                        // B copies manager.HUDhealthPos back over saveData.HUDhealthPos,
                        // discarding the stick edits, and goes to screen 11.
                        saveData.HUDhealthPos = manager.HUDhealthPos;
                        manager.menu = 11;
                        nextMenu();
                    }

                    // Cross-fades two preview images. In direction 1, screen 1's alpha rises by
                    // one per frame toward 200 while screen 2's falls; after HUDthreshold frames
                    // the direction flips. When direction becomes 2 here, the direction-2 block
                    // below also runs in the same frame.
                    if ( manager.HUDdirection == 1 )
                    {
                        if ( manager.HUDscreen1Color.A < 200 )
                        {
                            manager.HUDscreen1Color.A += 1;
                            manager.HUDscreen2Color.A -= 1;
                        }
                        
                        manager.HUDtimer++;

                        if ( manager.HUDtimer > manager.HUDthreshold )
                        {
                            manager.HUDtimer = 0;
                            manager.HUDdirection = 2;
                        }
                    }

                    // Mirror of direction 1: screen 2 rises toward 200 and screen 1 falls, then
                    // the direction returns to 1 after HUDthreshold frames.
                    if ( manager.HUDdirection == 2 )
                    {
                        if ( manager.HUDscreen2Color.A < 200 )
                        {
                            manager.HUDscreen1Color.A -= 1;
                            manager.HUDscreen2Color.A += 1;
                        }

                        manager.HUDtimer++;

                        if ( manager.HUDtimer > manager.HUDthreshold )
                        {
                            manager.HUDtimer = 0;
                            manager.HUDdirection = 1;
                        }
                    }
                }
            }

                // Still inside the Menu block. The scratch and noise updates, the curtain fade and
                // the pad history update run on every menu frame, whatever screen is shown.
                updateScratches();
                updateNoise();
                
                if ( manager.curtainColor.A > 0 )
                {
                // Subtracts 50 in int arithmetic and clamps at 0 before the byte cast, on top of
                // the 1 already taken at the top of Update. From 255 the alpha goes 254→204,
                // 203→153, 152→102, 101→51 and 50→0, so it clears in five frames. The below-30
                // rule clears small remainders: from 230 the fourth frame gives 26, which becomes
                // 0.
                manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                if ( manager.curtainColor.A < 30)
                manager.curtainColor.A = 0;
                }

                // Saved after every menu handler, so all edge tests this frame compared against
                // the previous frame's buttons.
                lastPadState = state;
            }

            // Mission state. A continues toward the next level. B returns to the top menu with
            // entry 1 highlighted and restarts SONGtheDepths if music is on.
            if ( manager.GameState == "Mission" )
            {
                state = GamePad.GetState( controllingPlayer );
                killVibration();

                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    // Levels below 15 go to Unlocked. From level 15 up, ending text 2 is placed
                    // below the screen and WinGame starts. The level is not changed between the
                    // two tests, so exactly one of them runs.
                    if ( saveData.level < 15 )
                    {
                        FXmenuSelect.Play();
                        // Each transition from this screen starts at full curtain; the fade in the
                        // block it enters then clears it.
                        manager.curtainColor.A = 255;
                        manager.GameState = "Unlocked";
                        curtain();
                    }

                    if ( !(saveData.level < 15 ) )
                    {
                        manager.introTextPosition = new Vector3( 200, screenHeight + 10, 0 );
                        parseText( 2 );

                        FXmenuSelect.Play();
                        manager.curtainColor.A = 255;
                        manager.GameState = "WinGame";
                        curtain();
                    }
                }

                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B )
                    )
                {
                    if ( manager.musicOn )
                    MediaPlayer.Play( SONGtheDepths );

                    FXmenuSelect.Play();
                    manager.curtainColor.A = 255;
                    manager.menu = 1;
                    manager.menuItem = 1;
                    manager.GameState = "Menu";
                    curtain();
                }

                updateScratches();
                updateNoise();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // Instructions state. After padThreshold, A and B only reset padTimer; no input here
            // changes GameState.
            if ( manager.GameState == "Instructions" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );
                manager.padTimer++;

                if ( manager.padTimer > manager.padThreshold )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A )
                        )
                    {
                        manager.padTimer = 0;
                    }

                    if ( state.IsButtonDown( Buttons.B )
                        && lastPadState.IsButtonUp( Buttons.B )
                        )
                    {
                        manager.padTimer = 0;
                    }
                }

                lastPadState = state;
            }

            // WinGame scrolls the ending text up by 0.5 per frame. The text starts at screenHeight
            // + 10, so at a height of 720 it travels more than 1450 units and the scroll ends
            // after about 2900 frames, roughly 48 seconds at 60 updates a second. The lists and
            // save data are then reset and the menu returns.
            if ( manager.GameState == "WinGame" )
            {
                state = GamePad.GetState( controllingPlayer );
                killVibration();
                manager.introTextPosition.Y -= 0.5f;

                if ( manager.introTextPosition.Y < -screenHeight )
                {
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    // clearLists and resetSaveData run before the switch to Menu, so the next game
                    // starts from reset data whichever way this screen ends.
                    clearLists();
                    resetSaveData();
                    manager.GameState = "Menu";
                }

                // A skips the scroll. Unlike the timed end, it also sets the menu to screen 1,
                // entry 1, zeroes padTimer and restarts SONGtheDepths when music is on.
                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    if ( manager.musicOn )
                    MediaPlayer.Play( SONGtheDepths );
                    
                    manager.menu = 1;
                    manager.menuItem = 1;
                    manager.padTimer = 0;
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    clearLists();
                    resetSaveData();
                    manager.GameState = "Menu";
                }

                updateNoise();
                updateScratches();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // Debriefing after a mission. On a win (winCondition 1), A turns each unit's damage
            // into permanent time units, banks the credits, advances the level and saves. On any
            // other value it goes to Unlocked with the level unchanged, so the same level is
            // played again.
            if ( manager.GameState == "Debriefing" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );

                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    // On a win the state is not changed here. winCondition drops to 0 and the
                    // screen stays on Debriefing, so the next A press takes the other branch to
                    // Unlocked.
                    if ( manager.winCondition == 1 )
                    {
                    // Each unit gains damageDealt / 40 time units: 400 damage adds 10. The totals
                    // are then capped at 150, so a total of 160 is cut back to 150.
                    saveData.player1maxTimeUnits += ( player1.damageDealt / 40 );
                    saveData.player2maxTimeUnits += ( player2.damageDealt / 40 );
                    saveData.player3maxTimeUnits += ( player3.damageDealt / 40 );
                    saveData.player4maxTimeUnits += ( player4.damageDealt / 40 );

                    if ( saveData.player1maxTimeUnits > 150 )
                    saveData.player1maxTimeUnits = 150;

                    if ( saveData.player2maxTimeUnits > 150 )
                    saveData.player2maxTimeUnits = 150;

                    if ( saveData.player3maxTimeUnits > 150 )
                    saveData.player3maxTimeUnits = 150;

                    if ( saveData.player4maxTimeUnits > 150 )
                    saveData.player4maxTimeUnits = 150;

                    // Damage is zeroed after it has been converted, so a second win branch could
                    // not count it twice.
                    player1.damageDealt = 0;
                    player2.damageDealt = 0;
                    player3.damageDealt = 0;
                    player4.damageDealt = 0;

                    // Copies the capped totals into the live units. Outfit's start uses these
                    // fields for the first turn, while each later player turn refills from the
                    // saveData copies.
                    player1.maxTimeUnits = saveData.player1maxTimeUnits;
                    player2.maxTimeUnits = saveData.player2maxTimeUnits;
                    player3.maxTimeUnits = saveData.player3maxTimeUnits;
                    player4.maxTimeUnits = saveData.player4maxTimeUnits;

                    // Credits gained on the winning frame are banked here and then zeroed.
                    saveData.credits += manager.creditsGained;
                    manager.creditsGained = 0;

                    saveData.level++;
                    // The level advance is saved at once, before any other transition.
                    InitiateSave();
                    manager.winCondition = 0;
                    FXmenuSelect.Play();
                    }
                    else
                    {
                    manager.winCondition = 0;
                    FXmenuSelect.Play();
                    manager.GameState = "Unlocked";
                    }
                }

                // B abandons to the top menu. Nothing above is applied: the level, time units and
                // credits stay as they were, and the lists are cleared.
                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B )
                    )
                {
                    if ( manager.musicOn )
                    MediaPlayer.Play( SONGtheDepths );

                    manager.winCondition = 0;
                    manager.menu = 1;
                    manager.menuItem = 1;
                    manager.GameState = "Menu";
                    manager.padTimer = 0;
                    clearLists();
                    FXmenuSelect.Play();
                }

                lastPadState = state;
            }

            // Upgrades screen. Its 14 entries map to weapon range, accuracy and damage levels in
            // saveData; weapon 3 has only range and accuracy, so entries 7 and 8 are weapon 3 and
            // entry 9 starts weapon 4. Navigation uses the same stick crossing and D-pad edges as
            // the menu and wraps between 1 and 14.
            if ( manager.GameState == "Upgrades" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );

                if ( state.ThumbSticks.Left.Y > 0.2f && lastPadState.ThumbSticks.Left.Y < 0.2f )
                {
                    FXmenuMove.Play();
                    player1.upgradesMenuItem -= 1;
                }

                if ( state.ThumbSticks.Left.Y < -0.2f && lastPadState.ThumbSticks.Left.Y > -0.2f )
                {
                    FXmenuMove.Play();
                    player1.upgradesMenuItem += 1;                
                }

                if ( state.IsButtonDown( Buttons.DPadUp ) && lastPadState.IsButtonUp( Buttons.DPadUp ) )
                {
                    FXmenuMove.Play();
                    player1.upgradesMenuItem -= 1;
                }

                if ( state.IsButtonDown( Buttons.DPadDown ) && lastPadState.IsButtonUp( Buttons.DPadDown ) )
                {
                    FXmenuMove.Play();
                    player1.upgradesMenuItem += 1;
                }

                if ( player1.upgradesMenuItem > 14 )
                player1.upgradesMenuItem = 1;

                if ( player1.upgradesMenuItem < 1 )
                player1.upgradesMenuItem = 14;

                // selectedUpgradesLevel is refreshed every frame from the highlighted entry. It is
                // the value the purchase test below reads.
                if ( player1.upgradesMenuItem == 1 )
                manager.selectedUpgradesLevel = saveData.weapon1Rangelevel;

                if ( player1.upgradesMenuItem == 2 )
                manager.selectedUpgradesLevel = saveData.weapon1Accuracylevel;

                if ( player1.upgradesMenuItem == 3 )
                manager.selectedUpgradesLevel = saveData.weapon1Damagelevel;

                if ( player1.upgradesMenuItem == 4 )
                manager.selectedUpgradesLevel = saveData.weapon2Rangelevel;

                if ( player1.upgradesMenuItem == 5 )
                manager.selectedUpgradesLevel = saveData.weapon2Accuracylevel;

                if ( player1.upgradesMenuItem == 6 )
                manager.selectedUpgradesLevel = saveData.weapon2Damagelevel;

                if ( player1.upgradesMenuItem == 7 )
                manager.selectedUpgradesLevel = saveData.weapon3Rangelevel;

                if ( player1.upgradesMenuItem == 8 )
                manager.selectedUpgradesLevel = saveData.weapon3Accuracylevel;

                if ( player1.upgradesMenuItem == 9 )
                manager.selectedUpgradesLevel = saveData.weapon4Rangelevel;

                if ( player1.upgradesMenuItem == 10 )
                manager.selectedUpgradesLevel = saveData.weapon4Accuracylevel;

                if ( player1.upgradesMenuItem == 11 )
                manager.selectedUpgradesLevel = saveData.weapon4Damagelevel;

                if ( player1.upgradesMenuItem == 12 )
                manager.selectedUpgradesLevel = saveData.weapon5Rangelevel;

                if ( player1.upgradesMenuItem == 13 )
                manager.selectedUpgradesLevel = saveData.weapon5Accuracylevel;

                if ( player1.upgradesMenuItem == 14 )
                manager.selectedUpgradesLevel = saveData.weapon5Damagelevel;

                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    // A buys one step when an upgrade credit is left and the selected level is
                    // below 2, raising that entry's field by one; a level starting at 0 can
                    // therefore be bought twice. Otherwise the select sound plays at full volume,
                    // pitch 0.3 and centre pan, and nothing is spent.
                    if ( saveData.upgradeCredits > 0 && manager.selectedUpgradesLevel < 2 )
                    {
                        FXmenuSelect.Play();
                        // One upgrade credit buys one step. Victories in Gameplay add two credits
                        // each.
                        saveData.upgradeCredits -= 1;

                        if ( player1.upgradesMenuItem == 1 )
                        saveData.weapon1Rangelevel += 1;

                        if ( player1.upgradesMenuItem == 2 )
                        saveData.weapon1Accuracylevel += 1;

                        if ( player1.upgradesMenuItem == 3 )
                        saveData.weapon1Damagelevel += 1;

                        if ( player1.upgradesMenuItem == 4 )
                        saveData.weapon2Rangelevel += 1;

                        if ( player1.upgradesMenuItem == 5 )
                        saveData.weapon2Accuracylevel += 1;

                        if ( player1.upgradesMenuItem == 6 )
                        saveData.weapon2Damagelevel += 1;

                        if ( player1.upgradesMenuItem == 7 )
                        saveData.weapon3Rangelevel += 1;

                        if ( player1.upgradesMenuItem == 8 )
                        saveData.weapon3Accuracylevel += 1;

                        if ( player1.upgradesMenuItem == 9 )
                        saveData.weapon4Rangelevel += 1;

                        if ( player1.upgradesMenuItem == 10 )
                        saveData.weapon4Accuracylevel += 1;

                        if ( player1.upgradesMenuItem == 11 )
                        saveData.weapon4Damagelevel += 1;

                        if ( player1.upgradesMenuItem == 12 )
                        saveData.weapon5Rangelevel += 1;

                        if ( player1.upgradesMenuItem == 13 )
                        saveData.weapon5Accuracylevel += 1;

                        if ( player1.upgradesMenuItem == 14 )
                        saveData.weapon5Damagelevel += 1;
                    }
                    else
                        FXmenuSelect.Play(1,0.3f,0);

                    }

                // B returns to the Outfit screen.
                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B ) )
                {
                    FXmenuSelect.Play();
                    manager.GameState = "Outfit";
                }

                lastPadState = state;

                updateScratches();
                updateNoise();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }
            }

            // Outfit screen between levels. Y launches the level and B opens Upgrades. The stick
            // picks one of six rows: 1 chooses the unit, 2 heals it, 3 raises its maximum health,
            // 4 changes its weapon, 5 buys ammo and 6 buys a medikit; A or the stick then acts on
            // that row.
            if ( manager.GameState == "Outfit" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );

                // Y resets every unit for a new mission. Shock is cleared, the animation goes to
                // frame 1, the state becomes Inactive, time units are filled from maxTimeUnits,
                // and damage, credits gained, the mission clock and the kill count are zeroed. It
                // then clears the object lists, records each unit's weapon as its primary weapon,
                // builds the level with populateLevel and switches to Gameplay with unit 1
                // selected.
                if ( state.IsButtonDown( Buttons.Y )
                    && lastPadState.IsButtonUp( Buttons.Y ) )
                {
                manager.gameTurn = 1;
                player1.isShocked = false;
                player2.isShocked = false;
                player3.isShocked = false;
                player4.isShocked = false;
                player1.shockedRounds= 0;
                player2.shockedRounds= 0;
                player3.shockedRounds= 0;
                player4.shockedRounds= 0;
                player1.shockDamage = 0;
                player2.shockDamage = 0;
                player3.shockDamage = 0;
                player4.shockDamage = 0;
                player1.frame = 1;
                player2.frame = 1;
                player3.frame = 1;
                player4.frame = 1;
                player1.state = "Inactive" ;
                player2.state = "Inactive" ;
                player3.state = "Inactive" ;
                player4.state = "Inactive" ;
                player1.timeUnits = player1.maxTimeUnits ;
                player2.timeUnits = player2.maxTimeUnits ;
                player3.timeUnits = player3.maxTimeUnits ;
                player4.timeUnits = player4.maxTimeUnits ;
                player1.damageDealt = 0;
                player2.damageDealt = 0;
                player3.damageDealt = 0;
                player4.damageDealt = 0;
                manager.creditsGained = 0;
                manager.timeHours = 0;
                manager.timeMinutes = 0;
                manager.timeSeconds = 0;
                manager.timeSplits = 0;
                manager.enemiesKilled = 0;

                // Lists are cleared before populateLevel so the new level does not keep objects
                // from the previous one.
                clearLists();
                saveData.player1primaryWeapon = player1.weapon;
                saveData.player2primaryWeapon = player2.weapon;
                saveData.player3primaryWeapon = player3.weapon;
                saveData.player4primaryWeapon = player4.weapon;
                populateLevel();
                manager.winCondition = 0;
                manager.winConditionScale = 0.05f;

                FXmenuSelect.Play();
                manager.selectedPlayer = 1;
                // The rest of this block still runs this frame, and the Gameplay block further
                // down runs in the same frame as well.
                manager.GameState = "Gameplay";

                // Weapon attributes are refreshed after the primary weapons are recorded, so they
                // match the chosen weapons when play starts.
                updateWeaponAttributes();
                curtain();
                }
                
                // Keeps credits from being shown below zero; each purchase below checks for enough
                // credits before it spends.
                if ( saveData.credits < 0 )
                saveData.credits = 0;

                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B )
                    )
                {
                    FXmenuSelect.Play();
                    manager.GameState = "Upgrades";
                }

                // The run is lost when all four units are at 0 health or less and no more than 100
                // credits remain; lose text 3 is placed below the screen and LoseGame starts. With
                // 101 credits or more the player stays here and can still buy healing.
                if ( saveData.player1health <= 0 && saveData.player2health <= 0 && saveData.player3health <= 0 && saveData.player4health <= 0 )
                {
                    if ( !(saveData.credits > 100 ) )
                    {
                        manager.introTextPosition = new Vector3( 200, screenHeight + 10, 0 );
                        if ( manager.musicOn )
                        MediaPlayer.Play( SONGtheDepths );

                        parseText( 3 );
                        manager.GameState = "LoseGame";
                    }
                }

                // The four health checks inside this loop do not use the loop variable, so each
                // pass gives the same result. A unit at 0 or below is marked dead and killed and
                // its health is pinned at 0; otherwise it is marked alive, which lets a unit
                // healed in row 2 return. The weapon checks that follow do use the loop variable.
                foreach ( Player player in myPlayerList )
                {
                    if ( !( saveData.player1health > 0 ) )
                    {
                        player1.isAlive = false;
                        player1.isKilled = true;
                        saveData.player1health = 0;
                    }
                    else { player1.isKilled = false; player1.isAlive = true; }

                    if ( !( saveData.player2health > 0 ) )
                    {
                        player2.isAlive = false;
                        player2.isKilled = true;
                        saveData.player2health = 0;
                    }
                    else { player2.isKilled = false; player2.isAlive = true; }

                    if ( !( saveData.player3health > 0 ) )
                    {
                        player3.isAlive = false;
                        player3.isKilled = true;
                        saveData.player3health = 0;
                    }
                    else { player3.isKilled = false; player3.isAlive = true; }

                    if ( !( saveData.player4health > 0 ) )
                    {
                        player4.isAlive = false;
                        player4.isKilled = true;
                        saveData.player4health = 0;
                    }
                    else { player4.isKilled = false; player4.isAlive = true; }

                    // Keeps each unit's weapon number within the weapons allowed at this level:
                    // level 1 allows only 1, levels 2–3 allow 1–2, 4–6 allow 1–3, 7–9 allow 1–4
                    // and 10–15 allow 1–5. A value below 1 wraps to the highest and one above
                    // wraps to 1; at level 4, weapon 4 becomes 1 and weapon 0 becomes 3. No range
                    // is set for levels above 15.
                    if ( saveData.level == 1 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 1;

                        if ( player.weapon > 1 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 2 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 2;

                        if ( player.weapon > 2 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 3 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 2;

                        if ( player.weapon > 2 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 4 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 3;

                        if ( player.weapon > 3 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 5 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 3;

                        if ( player.weapon > 3 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 6 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 3;

                        if ( player.weapon > 3 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 7 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 4;

                        if ( player.weapon > 4 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 8 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 4;

                        if ( player.weapon > 4 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 9 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 4;

                        if ( player.weapon > 4 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 10 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 11 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 12 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 13 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 14 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }

                    if ( saveData.level == 15 )
                    {
                        if ( player.weapon < 1 )
                        player.weapon = 5;

                        if ( player.weapon > 5 )
                        player.weapon = 1;
                    }
                }

                // Stick up and down pick the row, wrapping between 1 and 6, with the same 0.2
                // crossing test as the menus.
                if ( state.ThumbSticks.Left.Y > 0.2f && lastPadState.ThumbSticks.Left.Y < 0.2f )
                {
                    FXmenuMove.Play();
                    manager.currentOutfitItem -= 1;
                }

                if ( state.ThumbSticks.Left.Y < -0.2f && lastPadState.ThumbSticks.Left.Y > -0.2f )
                {
                    FXmenuMove.Play();
                    manager.currentOutfitItem += 1;
                }

                if ( manager.currentOutfitItem < 1)
                manager.currentOutfitItem = 6;

                if ( manager.currentOutfitItem > 6)
                manager.currentOutfitItem = 1;

                // Row 1: stick left and right choose unit 1 to 4, wrapping at both ends. The unit
                // chosen here is also the unit selected when Y starts play only if it is 1, since
                // the start sets it to 1.
                if ( manager.currentOutfitItem == 1 )
                {
                    if ( state.ThumbSticks.Left.X > 0.2f && lastPadState.ThumbSticks.Left.X < 0.2f )
                    {
                        FXmenuMove.Play();
                        manager.selectedPlayer += 1;
                    }

                    if ( state.ThumbSticks.Left.X < -0.2f && lastPadState.ThumbSticks.Left.X > -0.2f )
                    {
                        FXmenuMove.Play();
                        manager.selectedPlayer -= 1;
                    }

                    if ( manager.selectedPlayer < 1)
                    manager.selectedPlayer = 4;

                    if ( manager.selectedPlayer > 4)
                    manager.selectedPlayer = 1;
                }

                // Row 2: A heals the chosen unit by 25 for 100 credits, only while it is below its
                // maximum and 100 credits are on hand; the result is capped at the maximum. At 90
                // of a 100 maximum, one press gives 100 and still costs the full 100 credits.
                if ( manager.currentOutfitItem == 2 )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        if ( manager.selectedPlayer == 1 )
                        {
                            if ( saveData.player1health < saveData.player1maxHealth )
                            if ( saveData.credits >= 100 )
                            {
                                FXmenuSelect.Play();
                                saveData.player1health += 25;

                                if ( saveData.player1health > saveData.player1maxHealth )
                                saveData.player1health = saveData.player1maxHealth;

                                saveData.credits -= 100;
                            }
                        }

                        if ( manager.selectedPlayer == 2 )
                        {
                            if ( saveData.player2health < saveData.player2maxHealth )
                            if ( saveData.credits >= 100 )
                            {
                                FXmenuSelect.Play();
                                saveData.player2health += 25;

                                if ( saveData.player2health > saveData.player2maxHealth )
                                saveData.player2health = saveData.player2maxHealth;

                                saveData.credits -= 100;
                            }
                        }

                        if ( manager.selectedPlayer == 3 )
                        {
                            if ( saveData.player3health < saveData.player3maxHealth )
                            if ( saveData.credits >= 100 )
                            {
                                FXmenuSelect.Play();
                                saveData.player3health += 25;

                                if ( saveData.player3health > saveData.player3maxHealth )
                                saveData.player3health = saveData.player3maxHealth;

                                saveData.credits -= 100;
                            }
                        }

                        if ( manager.selectedPlayer == 4 )
                        {
                            if ( saveData.player4health < saveData.player4maxHealth )
                            if ( saveData.credits >= 100 )
                            {
                                FXmenuSelect.Play();
                                saveData.player4health += 25;

                                if ( saveData.player4health > saveData.player4maxHealth )
                                saveData.player4health = saveData.player4maxHealth;

                                saveData.credits -= 100;
                            }
                        }
                    }
                }

                // Row 3: A raises the chosen unit's maximum health by 25 for 500 credits while it
                // is below 150, capping it at 150; current health is not changed. Starting at 140,
                // one purchase reaches 150 and further presses do nothing.
                if ( manager.currentOutfitItem == 3 )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        if ( manager.selectedPlayer == 1 )
                        {
                        if ( saveData.player1maxHealth < 150 )
                        if ( saveData.credits >= 500 )
                        {
                            FXmenuSelect.Play();
                            saveData.player1maxHealth += 25;

                            if ( saveData.player1maxHealth > 150 )
                            saveData.player1maxHealth = 150;

                            saveData.credits -= 500;
                        }
                        }

                        if ( manager.selectedPlayer == 2 )
                        {
                        if ( saveData.player2maxHealth < 150 )
                        if ( saveData.credits >= 500 )
                        {
                            FXmenuSelect.Play();
                            saveData.player2maxHealth += 25;

                            if ( saveData.player2maxHealth > 150 )
                            saveData.player2maxHealth = 150;
                            
                            saveData.credits -= 500;
                        }
                        }

                        if ( manager.selectedPlayer == 3 )
                        {
                        if ( saveData.player3maxHealth < 150 )
                        if ( saveData.credits >= 500 )
                        {
                            FXmenuSelect.Play();
                            saveData.player3maxHealth += 25;

                            if ( saveData.player3maxHealth > 150 )
                            saveData.player3maxHealth = 150;

                            saveData.credits -= 500;
                        }
                        }

                        if ( manager.selectedPlayer == 4 )
                        {
                        if ( saveData.player4maxHealth < 150 )
                        if ( saveData.credits >= 500 )
                        {
                            FXmenuSelect.Play();
                            saveData.player4maxHealth += 25;

                            if ( saveData.player4maxHealth > 150 )
                            saveData.player4maxHealth = 150;

                            saveData.credits -= 500;
                        }
                        }
                    }
                }

                // Row 4: A or stick right raises the chosen unit's weapon number by one, and stick
                // left lowers it. The level checks above ran earlier in this frame, so the new
                // value is wrapped into range on the next frame.
                if ( manager.currentOutfitItem == 4 )
                {
                    foreach ( Player player in myPlayerList )
                    {
                    // Units are matched by serial, 1 to 4, against selectedPlayer, so only the
                    // chosen unit's weapon changes.
                    if ( player.serial == manager.selectedPlayer )
                    {
                    if ( state.IsButtonDown( Buttons.A ) && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        FXmenuSelect.Play();
                        player.weapon += 1;
                    }

                     if ( state.ThumbSticks.Left.X > 0.2f && lastPadState.ThumbSticks.Left.X < 0.2f )
                    {
                        FXmenuSelect.Play();
                        player.weapon += 1;
                    }

                        if ( state.ThumbSticks.Left.X < -0.2f && lastPadState.ThumbSticks.Left.X > -0.2f )
                        {
                            FXmenuSelect.Play();
                            player.weapon -= 1;
                        }
                    }
                    }
                }

                // Row 5: A buys 10 rounds for the chosen unit's current weapon, priced at
                // weapon.weaponAmmoPrices for that weapon number. The rounds are added to that
                // unit's own saveData ammo array at the same index.
                if ( manager.currentOutfitItem == 5 )
                {
                foreach ( Player player in myPlayerList )
                {
                if ( player.serial == manager.selectedPlayer )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                            if ( saveData.credits >= weapon.weaponAmmoPrices[player.weapon] )
                            {
                                FXmenuSelect.Play();

                                if ( manager.selectedPlayer == 1 )
                                saveData.player1ammo[player.weapon] += 10;

                                if ( manager.selectedPlayer == 2 )
                                saveData.player2ammo[player.weapon] += 10;

                                if ( manager.selectedPlayer == 3 )
                                saveData.player3ammo[player.weapon] += 10;

                                if ( manager.selectedPlayer == 4 )
                                saveData.player4ammo[player.weapon] += 10;

                                saveData.credits -= weapon.weaponAmmoPrices[player.weapon];
                            }
                    }
                }
                }
                }

                // Row 6: A buys one medikit for the chosen unit for 200 credits. Medikits are
                // spent in Gameplay when that unit revives a downed ally.
                if ( manager.currentOutfitItem == 6 )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A ) )
                    {
                        if ( manager.selectedPlayer == 1 )
                        {
                        if ( saveData.credits >= 200 )
                        {
                            FXmenuSelect.Play();
                            saveData.player1smallMedikits ++;
                            saveData.credits -= 200;
                        }
                        }

                        if ( manager.selectedPlayer == 2 )
                        {
                        if ( saveData.credits >= 200 )
                        {
                            FXmenuSelect.Play();
                            saveData.player2smallMedikits ++;
                            saveData.credits -= 200;
                        }
                        }

                        if ( manager.selectedPlayer == 3 )
                        {
                        if ( saveData.credits >= 200 )
                        {
                            FXmenuSelect.Play();
                            saveData.player3smallMedikits ++;
                            saveData.credits -= 200;
                        }
                        }

                        if ( manager.selectedPlayer == 4 )
                        {
                        if ( saveData.credits >= 200 )
                        {
                            FXmenuSelect.Play();
                            saveData.player4smallMedikits ++;
                            saveData.credits -= 200;
                        }
                        }
                    }
                }

                updateScratches();
                updateNoise();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // Gameplay, skipped while paused. Each frame it advances the mission clock, handles
            // pause, fades damage numbers and runs the player or enemy turn. It then steers the
            // selected unit and the camera, keeps units inside the map and out of foliage, updates
            // the enemy proximity ping and finally calls the per-system update methods.
            if ( manager.GameState == "Gameplay" && !manager.gamePaused )
            {
                state = GamePad.GetState( controllingPlayer );
                // The mission clock counts frames: 60 splits make a second, 60 seconds a minute
                // and 60 minutes an hour. At 60 updates a second, one split is one frame.
                manager.timeSplits++;

                if ( manager.timeSplits > 59 )
                {
                    manager.timeSeconds++;
                    manager.timeSplits = 0;
                }

                if ( manager.timeSeconds > 59 )
                {
                    manager.timeMinutes++;
                    manager.timeSeconds = 0;
                }

                if ( manager.timeMinutes > 59 )
                {
                    manager.timeHours++;
                    manager.timeMinutes = 0;
                }

                manager.padTimer++;

                // Pause opens only after 26 Gameplay frames, so the Back press that resumes from
                // pause, which zeroes padTimer, cannot reopen it at once.
                if ( manager.padTimer > 25 )
                {
                    if ( state.IsButtonDown( Buttons.Back ) && lastPadState.IsButtonUp( Buttons.Back ) )
                    {
                        FXmenuSelect.Play();
                        manager.gamePaused = true;
                        manager.padTimer = 0;
                    }
                }

                // Floating damage numbers drift up by 0.1 per frame and darken and fade by one
                // colour step per frame. Each one is removed once its Y passes 10 or its alpha
                // reaches 0, the lowest a byte can hold.
                foreach ( Damage damage in myDamageList )
                {
                damage.position.Y += 0.1f;
                damage.color.R -= 1;
                damage.color.G -= 1;
                damage.color.B -= 1;
                damage.color.A -= 1;

                if ( damage.position.Y > 10 )
                {
                    // An entry can be added twice in one frame if both tests hold. The second
                    // Remove then finds nothing and does no harm.
                    myDamageDeleteList.Add( damage );
                }
                if ( damage.color.A <= 0 )
                {
                    myDamageDeleteList.Add( damage );
                }
                }

                // Removal goes through myDamageDeleteList because a List cannot be changed while
                // foreach enumerates it. The delete list is cleared afterwards so it is empty for
                // the next frame.
                foreach ( Damage damage in myDamageDeleteList )
                {
                    myDamageList.Remove( damage );
                }

                myDamageDeleteList.Clear();

                // ASSIST A DOWNED ALLY
                if ( manager.gameTurn == 1 )
                {
                // Runs on every player-turn frame with no button press. The selected living unit
                // revives each dead ally standing within 3 units on the ground plane (X and Z), if
                // it has at least 45 time units and one of its own medikits. A revived ally
                // returns at 20 health and frame 1, and the reviver pays 45 time units and one
                // medikit.
                foreach ( Player player in myPlayerList )
                {
                if ( manager.selectedPlayer == player.serial )
                if ( player.isAlive )
                {
                foreach ( Player ally in myPlayerList )
                if ( ally.serial != player.serial )
                if ( !ally.isAlive )
                if ( Vector2.Distance( new Vector2( player.position.X, player.position.Z), new Vector2( ally.position.X, ally.position.Z ) ) < 3.0f )
                    if ( player.timeUnits >= 45 )
                    {
                    // The medikit count checked and spent is the reviver's, chosen by its serial;
                    // the health that is set is the ally's, chosen by the ally's serial.
                    if ( player.serial == 1 )
                    if ( saveData.player1smallMedikits > 0 )
                    {
                        ally.frame = 1;
                        ally.isAlive = true;
                        ally.isKilled = false;

                        if ( ally.serial == 1 )
                        saveData.player1health = 20;

                        if ( ally.serial == 2 )
                        saveData.player2health = 20;

                        if ( ally.serial == 3 )
                        saveData.player3health = 20;

                        if ( ally.serial == 4 )
                        saveData.player4health = 20;

                        // The 45-unit check is made again for each ally, so two dead allies in
                        // range are both revived in one frame only if 90 units and two medikits
                        // are available.
                        player.timeUnits -= 45;
                        saveData.player1smallMedikits --;
                        FXheal.Play();
                    }

                    if ( player.serial == 2 )
                    if ( saveData.player2smallMedikits > 0 )
                    {
                        ally.frame = 1;
                        ally.isAlive = true;
                        ally.isKilled = false;

                        if ( ally.serial == 1 )
                        saveData.player1health = 20;

                        if ( ally.serial == 2 )
                        saveData.player2health = 20;

                        if ( ally.serial == 3 )
                        saveData.player3health = 20;

                        if ( ally.serial == 4 )
                        saveData.player4health = 20;

                        player.timeUnits -= 45;
                        saveData.player2smallMedikits --;
                        FXheal.Play();
                    }

                    if ( player.serial == 3 )
                    if ( saveData.player3smallMedikits > 0 )
                    {
                        ally.frame = 1;
                        ally.isAlive = true;
                        ally.isKilled = false;

                        if ( ally.serial == 1 )
                        saveData.player1health = 20;

                        if ( ally.serial == 2 )
                        saveData.player2health = 20;

                        if ( ally.serial == 3 )
                        saveData.player3health = 20;

                        if ( ally.serial == 4 )
                        saveData.player4health = 20;

                        player.timeUnits -= 45;
                        saveData.player3smallMedikits --;
                        FXheal.Play();
                    }

                    if ( player.serial == 4 )
                    if ( saveData.player4smallMedikits > 0 )
                    {
                        ally.frame = 1;
                        ally.isAlive = true;
                        ally.isKilled = false;

                        if ( ally.serial == 1 )
                        saveData.player1health = 20;

                        if ( ally.serial == 2 )
                        saveData.player2health = 20;

                        if ( ally.serial == 3 )
                        saveData.player3health = 20;

                        if ( ally.serial == 4 )
                        saveData.player4health = 20;

                        player.timeUnits -= 45;
                        saveData.player4smallMedikits --;
                        FXheal.Play();
                    }
                    }
                }                
                }
                }

                if ( manager.gameTurn == 1 )
                {
                // The player turn ends on a Start press or when all four units are out of time
                // units. && binds tighter than ||, so either side alone is enough.
                if ( state.IsButtonDown( Buttons.Start ) && lastPadState.IsButtonUp( Buttons.Start ) || player1.timeUnits <= 0 && player2.timeUnits <= 0 && player3.timeUnits <= 0 && player4.timeUnits <= 0 )
                {
                // The current camera mode is kept so the player's view can return after the enemy
                // turn, which forces the overhead mode 2.
                manager.lastCameraMode = manager.cameraMode;

                // All units are stopped so none keeps drifting under its last stick input while
                // the enemies act.
                player1.turnSpeed = 0;
                player2.turnSpeed = 0;
                player3.turnSpeed = 0;
                player4.turnSpeed = 0;
                player1.speed = 0;
                player2.speed = 0;
                player3.speed = 0;
                player4.speed = 0;

                // Each enemy is refilled to full time units, and its shock damage drops by 100
                // toward 0: 250 becomes 150 and 60 becomes 0.
                foreach ( EnemyUnit unit in myEnemyUnitList )
                {
                    unit.timeUnits = unit.maxTimeUnits;

                    if ( unit.shockDamage > 0 )
                    unit.shockDamage -= 100;

                    if ( unit.shockDamage < 0 )
                    unit.shockDamage = 0;
                }

                manager.gameTurn = 2;
                manager.cameraMode = 2;
                }
                }

                // Enemy turn. enemyAttacking stays true while enemyAttackingTimer is below its
                // threshold. Any unit with AI 3 or 4 resets that timer and makes its target the
                // selected unit, so the camera code below follows the unit under attack.
                if ( manager.gameTurn == 2 )
                {
                    manager.enemyAttackingTimer++;

                    if ( manager.enemyAttackingTimer < manager.enemyAttackingThreshold )
                    {
                        manager.enemyAttacking = true;
                    }
                    else
                        manager.enemyAttacking = false;

                foreach ( EnemyUnit unit in myEnemyUnitList )
                {
                    // While any enemy still has time units and is not shocked, enemyTurnTimer is
                    // forced back to 0 here and reaches only 1 after the increment below. The turn
                    // therefore cannot end until every enemy is spent or shocked and the timer
                    // then passes enemyTurnThreshold.
                    if ( unit.timeUnits > 0 && unit.shockDamage <= 0 )
                    manager.enemyTurnTimer = 0;

                    if ( unit.AI == 3 || unit.AI == 4 )
                    {
                        manager.enemyAttackingTimer = 0;
                        manager.selectedPlayer = unit.targetPlayer;
                    }
                }

                manager.enemyTurnTimer++;

                if ( manager.enemyTurnTimer > manager.enemyTurnThreshold )
                {
                // Back to the player turn. Each living unit's shock damage falls by 100 toward 0,
                // its time units are refilled from the saveData maximum, and the remaining shock
                // is subtracted. With a maximum of 80 and shock of 150, the shock becomes 50 and
                // the unit starts the turn with 30.
                manager.cameraMode = manager.lastCameraMode;
                manager.gameTurn = 1;


                if ( player1.isAlive )
                {
                if ( player1.shockDamage > 0 )
                player1.shockDamage -= 100;

                if ( player1.shockDamage < 0 )
                player1.shockDamage = 0;

                player1.timeUnits = saveData.player1maxTimeUnits;
                player1.state = "Inactive";
                player1.timeUnits -= player1.shockDamage;
                }

                if ( player2.isAlive )
                {
                if ( player2.shockDamage > 0 )
                player2.shockDamage -= 100;

                if ( player2.shockDamage < 0 )
                player2.shockDamage = 0;

                player2.timeUnits = saveData.player2maxTimeUnits;
                player2.state = "Inactive";
                player2.timeUnits -= player2.shockDamage;
                }

                if ( player3.isAlive )
                {
                if ( player3.shockDamage > 0 )
                player3.shockDamage -= 100;

                if ( player3.shockDamage < 0 )
                player3.shockDamage = 0;

                player3.timeUnits = saveData.player3maxTimeUnits;
                player3.state = "Inactive";
                player3.timeUnits -= player3.shockDamage;
                }

                if ( player4.isAlive )
                {
                if ( player4.shockDamage > 0 )
                player4.shockDamage -= 100;

                if ( player4.shockDamage < 0 )
                player4.shockDamage = 0;

                player4.timeUnits = saveData.player4maxTimeUnits;
                player4.state = "Inactive";
                player4.timeUnits -= player4.shockDamage;
                }

                // Remaining enemy time units are cleared, and every unit's attack warning is reset
                // for the new turn.
                foreach ( EnemyUnit unit in myEnemyUnitList )
                unit.timeUnits = 0;

                foreach ( Player unit in myPlayerList )
                unit.attackWarning = false;
                }
                }

                // Turns the direction pointers toward the other three units. Each pointer field
                // belongs to one unit: greenPointer to unit 1, redPointer to 2, yellowPointer to 3
                // and bluePointer to 4. The target angle is Atan2 of the X and Z offset from the
                // other unit to the selected one.
                if ( manager.selectedPlayer == 1 )
                {
                    Vector2 diff = new Vector2( player1.position.X, player1.position.Z) - new Vector2( player2.position.X, player2.position.Z);
                    float h = (float)Math.Atan2( diff.X, diff.Y );
                    // Each frame the pointer moves 2% of the wrapped difference, so it turns the
                    // short way and slows as it closes in. A 90° gap (about 1.571 rad) closes by
                    // about 1.8° on the first frame.
                    float f = MathHelper.WrapAngle( h - manager.redPointer ) * 0.02f;
                    manager.redPointer += f;

                    Vector2 diff2 = new Vector2( player1.position.X, player1.position.Z) - new Vector2( player3.position.X, player3.position.Z);
                    float h2 = (float)Math.Atan2( diff2.X, diff2.Y );
                    float f2 = MathHelper.WrapAngle( h2 - manager.yellowPointer ) * 0.02f;
                    manager.yellowPointer += f2;

                    Vector2 diff3 = new Vector2( player1.position.X, player1.position.Z) - new Vector2( player4.position.X, player4.position.Z);
                    float h3 = (float)Math.Atan2( diff3.X, diff3.Y );
                    float f3 = MathHelper.WrapAngle( h3 - manager.bluePointer ) * 0.02f;
                    manager.bluePointer += f3;
                }

                if ( manager.selectedPlayer == 2 )
                {
                    Vector2 diff = new Vector2( player2.position.X, player2.position.Z) - new Vector2( player1.position.X, player1.position.Z);
                    float h = (float)Math.Atan2( diff.X, diff.Y );
                    float f = MathHelper.WrapAngle( h - manager.greenPointer ) * 0.02f;
                    manager.greenPointer += f;

                    Vector2 diff2 = new Vector2( player2.position.X, player2.position.Z) - new Vector2( player3.position.X, player3.position.Z);
                    float h2 = (float)Math.Atan2( diff2.X, diff2.Y );
                    float f2 = MathHelper.WrapAngle( h2 - manager.yellowPointer ) * 0.02f;
                    manager.yellowPointer += f2;

                    Vector2 diff3 = new Vector2( player2.position.X, player2.position.Z) - new Vector2( player4.position.X, player4.position.Z);
                    float h3 = (float)Math.Atan2( diff3.X, diff3.Y );
                    float f3 = MathHelper.WrapAngle( h3 - manager.bluePointer ) * 0.02f;
                    manager.bluePointer += f3;
                }

                if ( manager.selectedPlayer == 3 )
                {
                    Vector2 diff = new Vector2( player3.position.X, player3.position.Z) - new Vector2( player1.position.X, player1.position.Z);
                    float h = (float)Math.Atan2( diff.X, diff.Y );
                    float f = MathHelper.WrapAngle( h - manager.greenPointer ) * 0.02f;
                    manager.greenPointer += f;

                    Vector2 diff2 = new Vector2( player3.position.X, player3.position.Z) - new Vector2( player2.position.X, player2.position.Z);
                    float h2 = (float)Math.Atan2( diff2.X, diff2.Y );
                    float f2 = MathHelper.WrapAngle( h2 - manager.redPointer ) * 0.02f;
                    manager.redPointer += f2;

                    Vector2 diff3 = new Vector2( player3.position.X, player3.position.Z) - new Vector2( player4.position.X, player4.position.Z);
                    float h3 = (float)Math.Atan2( diff3.X, diff3.Y );
                    float f3 = MathHelper.WrapAngle( h3 - manager.bluePointer ) * 0.02f;
                    manager.bluePointer += f3;
                }

                if ( manager.selectedPlayer == 4 )
                {
                    Vector2 diff = new Vector2( player4.position.X, player4.position.Z) - new Vector2( player1.position.X, player1.position.Z);
                    float h = (float)Math.Atan2( diff.X, diff.Y );
                    float f = MathHelper.WrapAngle( h - manager.greenPointer ) * 0.02f;
                    manager.greenPointer += f;

                    Vector2 diff2 = new Vector2( player4.position.X, player4.position.Z) - new Vector2( player2.position.X, player2.position.Z);
                    float h2 = (float)Math.Atan2( diff2.X, diff2.Y );
                    float f2 = MathHelper.WrapAngle( h2 - manager.redPointer ) * 0.02f;
                    manager.redPointer += f2;

                    Vector2 diff3 = new Vector2( player4.position.X, player4.position.Z) - new Vector2( player3.position.X, player3.position.Z);
                    float h3 = (float)Math.Atan2( diff3.X, diff3.Y );
                    float f3 = MathHelper.WrapAngle( h3 - manager.yellowPointer ) * 0.02f;
                    manager.yellowPointer += f3;
                }

                // The shoulder buttons step between the two camera modes, wrapping at both ends.
                // Mode 1 sets offset (0, 3, -3) with pitch 2 and mode 2 sets offset (0, 15, -10)
                // with pitch 5. Both are applied every frame, so the mode forced at the start of
                // the enemy turn takes effect at once.
                if ( state.IsButtonDown( Buttons.LeftShoulder ) && lastPadState.IsButtonUp( Buttons.LeftShoulder ) )
                {
                    manager.cameraMode -= 1;
                }

                if ( state.IsButtonDown( Buttons.RightShoulder ) && lastPadState.IsButtonUp( Buttons.RightShoulder ) )
                {
                    manager.cameraMode += 1;
                }

                if ( manager.cameraMode < 1)
                manager.cameraMode = 2;

                if ( manager.cameraMode > 2)
                manager.cameraMode = 1;

                if ( manager.cameraMode == 1 )
                {
                    camera.offsetDistance = new Vector3( 0f, 3.0f, -3f );
                    camera.pitch = 2f;
                }

                if ( manager.cameraMode == 2 )
                {
                    camera.offsetDistance = new Vector3( 0f, 15.0f, -10f );
                    camera.pitch = 5f;
                }

                // Face buttons pick a living unit directly: A picks unit 1, B unit 2, Y unit 3 and
                // X unit 4, each with a selection sound picked by randomizer.Next(1, 7), which for
                // System.Random gives indices 1 to 6. These buttons also work during the enemy
                // turn.
                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    if ( player1.isAlive )
                    {
                        manager.selectedPlayer = 1;
                        FXalienSelect[randomizer.Next(1, 7)].Play();
                    }
                }

                if ( state.IsButtonDown( Buttons.B )
                    && lastPadState.IsButtonUp( Buttons.B )
                    )
                {
                    if ( player2.isAlive )
                    {
                        manager.selectedPlayer = 2;
                        FXalienSelect[randomizer.Next(1, 7)].Play();
                    }
                }

                if ( state.IsButtonDown( Buttons.Y )
                    && lastPadState.IsButtonUp( Buttons.Y )
                    )
                {
                    if ( player3.isAlive )
                    {
                        manager.selectedPlayer = 3;
                        FXalienSelect[randomizer.Next(1, 7)].Play();
                    }
                }

                if ( state.IsButtonDown( Buttons.X )
                    && lastPadState.IsButtonUp( Buttons.X )
                    )
                {
                    if ( player4.isAlive )
                    {
                        manager.selectedPlayer = 4;
                        FXalienSelect[randomizer.Next(1, 7)].Play();
                    }
                }

                // If the selected unit is dead, selection moves on to 2, 3, 4 and then 1 in one
                // pass. The tests run in order, so with units 1 and 2 dead a selection of 1
                // becomes 3 this frame. A dead unit 4 passes to 1, and any further step waits for
                // the next frame.
                if ( manager.selectedPlayer == 1 )
                if ( !player1.isAlive )
                    manager.selectedPlayer = 2;

                if ( manager.selectedPlayer == 2 )
                if ( !player2.isAlive )
                    manager.selectedPlayer = 3;

                if ( manager.selectedPlayer == 3 )
                if ( !player3.isAlive )
                    manager.selectedPlayer = 4;

                if ( manager.selectedPlayer == 4 )
                if ( !player4.isAlive )
                    manager.selectedPlayer = 1;

                // The mission result is tested only on the player turn and only while undecided.
                // If all four units are dead, winCondition becomes 2 and the defeat sound plays.
                // If no enemies are left, it becomes 1; because that test comes second, victory
                // wins when both hold in the same frame.
                if ( manager.winCondition == 0 )
                if ( manager.gameTurn == 1 )
                {
                if ( !( player1.isAlive ) && !( player2.isAlive ) && !( player3.isAlive ) && !( player4.isAlive ) )
                {
                    FXdefeat.Play();
                    manager.winCondition = 2;
                }

                if ( !( myEnemyUnitList.Count > 0 ) )
                {
                    // Each unit gains half its damage as extra maximum time units. This changes
                    // only the live units; a won Debriefing later overwrites the value with the
                    // saveData total, which grows by damage / 40 instead.
                    player1.maxTimeUnits += player1.damageDealt / 2;
                    player2.maxTimeUnits += player2.damageDealt / 2;
                    player3.maxTimeUnits += player3.damageDealt / 2;
                    player4.maxTimeUnits += player4.damageDealt / 2;

                    // Credits are 100 plus the total damage: units dealing 60 and 40 give 200.
                    // They are banked in Debriefing, together with two upgrade credits added here.
                    manager.creditsGained = 100 + player1.damageDealt + player2.damageDealt + player3.damageDealt + player4.damageDealt;
                    saveData.upgradeCredits += 2;
                    FXvictory.Play();
                    manager.winCondition = 1;
                }
                }

                // Walk animation for the selected living unit, when it has time units left on the
                // player turn. Stick forward steps the frame up every frameThreshold frames and
                // wraps from 30 to 0; stick back steps it down and wraps from below 1 to 29.
                foreach ( Player player in myPlayerList )
                {
                    if ( manager.gameTurn == 1 )
                    {
                        if ( player.serial == manager.selectedPlayer && player.isAlive == true )
                        if ( player.timeUnits > 0 )
                        {
                           if ( state.ThumbSticks.Left.Y > 0 )
                            {
                                player.frameTimer++;

                                if ( player.frameTimer > player.frameThreshold )
                                {
                                    if ( player.frameTimer > 0 )
                                    {
                                        // Footsteps play on frames 1 and 14, panned to +0.5 and
                                        // -0.5, with volume set by the stick tilt. The sound index
                                        // comes from randomizer.Next(1, 15).
                                        if ( player.frame == 1 )
                                        FXfootSteps[randomizer.Next(1, 15)].Play( state.ThumbSticks.Left.Y, 0, .5f );

                                        if ( player.frame == 14 )
                                        FXfootSteps[randomizer.Next(1, 15)].Play( state.ThumbSticks.Left.Y, 0, -0.5f );
                                    }

                                    player.frameTimer = 0;
                                    player.frame++;

                                    if ( player.frame >= 30 )
                                    player.frame = 0;
                                }
                            }

                            if ( state.ThumbSticks.Left.Y < 0 )
                            {
                                player.frameTimer++;

                                if ( player.frameTimer > player.frameThreshold )
                                {
                                    if ( player.frameTimer > 0 )
                                    {
                                        if ( player.frame == 1 )
                                        FXfootSteps[randomizer.Next(1, 15)].Play( -state.ThumbSticks.Left.Y, 0, 0.5f );

                                        if ( player.frame == 14 )
                                        FXfootSteps[randomizer.Next(1, 15)].Play( -state.ThumbSticks.Left.Y, 0, -0.5f );
                                    }

                                    player.frameTimer = 0;
                                    player.frame--;

                                    if ( player.frame < 1 )
                                    player.frame = 29;
                                }
                            }
                        }
                    }
                }

                // Unit 1 control while it is selected. The Active test reads speed from the
                // previous frame, because speed is set from the stick just after it, so a unit is
                // marked Active and isMoving one frame after it starts to move. reactionTimer
                // restarts from 0 for as long as it keeps moving.
                if ( manager.selectedPlayer == 1 )
                {
                    if ( player1.speed > 0 || player1.speed < 0 || player1.turnSpeed > 0 || player1.turnSpeed < 0 )
                    {
                        player1.state = "Active";
                        player1.isMoving = true;
                        player1.reactionTimer = 0;
                    }

                    if ( player1.isAlive )
                    {
                    if ( player1.timeUnits > 0 && manager.gameTurn == 1 )
                    {
                        // Left stick Y sets forward speed and right stick X the turn rate, each
                        // scaled by the unit's maximum. Dead units, units without time units and
                        // the enemy turn leave both at their previous values, and other code
                        // zeroes them.
                        player1.speed = state.ThumbSticks.Left.Y * player1.maxSpeed;
                        player1.turnSpeed = state.ThumbSticks.Right.X * player1.maxTurnSpeed;

                        if ( player1.speed > 0 || player1.speed < 0 )
                        {
                            // Moving costs one time unit every timeUnitsThreshold frames; turning
                            // on the spot costs one every three times that. With a threshold of
                            // 10, 30 frames of walking cost 3 units and 30 frames of turning cost
                            // 1.
                            player1.timeUnitsTimer++;

                            if ( player1.timeUnitsTimer >= player1.timeUnitsThreshold )
                            {
                                player1.timeUnitsTimer = 0;
                                player1.timeUnits--;
                            }
                        }

                        else if ( player1.turnSpeed > 0 || player1.turnSpeed < 0 )
                        {
                            player1.timeUnitsTimer++;

                            if ( player1.timeUnitsTimer >= player1.timeUnitsThreshold * 3 )
                            {
                                player1.timeUnitsTimer = 0;
                                player1.timeUnits--;
                            }
                        }
                    }
                    }

                    // The camera follows whichever unit is selected. Roll follows its turn rate,
                    // its position becomes the current camera position, and its sight distance
                    // sets the fog end.
                    camera.roll = player1.turnSpeed;
                    camera.Update( player1World );

                    manager.currentCameraPosition = player1.position;
                    manager.fogEnd = player1.siteDistance;
                    // The camera's desired position is stored per unit after each camera update.
                    player1.lastCameraPosition = camera.desiredPosition;
                }

                else
                {
                    // Units that are not selected are held still.
                    player1.speed = 0;
                    player1.turnSpeed = 0;
                }

                // Same control as for unit 1, applied to unit 2.
                if ( manager.selectedPlayer == 2 )
                {
                    if ( player2.speed > 0 || player2.speed < 0 || player2.turnSpeed > 0 || player2.turnSpeed < 0 )
                    {
                        player2.state = "Active";
                        player2.isMoving = true;
                        player2.reactionTimer = 0;
                    }

                    if ( player2.isAlive )
                    {
                    if ( player2.timeUnits > 0 && manager.gameTurn == 1 )
                    {
                        player2.speed = state.ThumbSticks.Left.Y * player2.maxSpeed;
                        player2.turnSpeed = state.ThumbSticks.Right.X * player2.maxTurnSpeed;

                        if ( player2.speed > 0 || player2.speed < 0 )
                        {
                            player2.timeUnitsTimer++;

                            if ( player2.timeUnitsTimer >= player2.timeUnitsThreshold )
                            {
                                player2.timeUnitsTimer = 0;
                                player2.timeUnits--;
                            }
                        }

                        else if ( player2.turnSpeed > 0 || player2.turnSpeed < 0 )
                        {
                            player2.timeUnitsTimer++;

                            if ( player2.timeUnitsTimer >= player2.timeUnitsThreshold * 3 )
                            {
                                player2.timeUnitsTimer = 0;
                                player2.timeUnits--;
                            }
                        }
                    }
                    }

                    camera.roll = player2.turnSpeed;
                    camera.Update( player2World );

                    manager.currentCameraPosition = player2.position;
                    manager.fogEnd = player2.siteDistance;
                    player2.lastCameraPosition = camera.desiredPosition;
                }

                else
                {
                    player2.speed = 0;
                    player2.turnSpeed = 0;
                }

                // Same control as for unit 1, applied to unit 3.
                if ( manager.selectedPlayer == 3 )
                {
                    if ( player3.speed > 0 || player3.speed < 0 || player3.turnSpeed > 0 || player3.turnSpeed < 0 )
                    {
                        player3.state = "Active";
                        player3.isMoving = true;
                        player3.reactionTimer = 0;
                    }

                    if ( player3.isAlive )
                    {
                    if ( player3.timeUnits > 0 && manager.gameTurn == 1 )
                    {
                        player3.speed = state.ThumbSticks.Left.Y * player3.maxSpeed;
                        player3.turnSpeed = state.ThumbSticks.Right.X * player3.maxTurnSpeed;

                        if ( player3.speed > 0 || player3.speed < 0 )
                        {
                            player3.timeUnitsTimer++;

                            if ( player3.timeUnitsTimer >= player3.timeUnitsThreshold )
                            {
                                player3.timeUnitsTimer = 0;
                                player3.timeUnits--;
                            }
                        }

                        else if ( player3.turnSpeed > 0 || player3.turnSpeed < 0 )
                        {
                            player3.timeUnitsTimer++;

                            if ( player3.timeUnitsTimer >= player3.timeUnitsThreshold * 3 )
                            {
                                player3.timeUnitsTimer = 0;
                                player3.timeUnits--;
                            }
                        }
                    }
                    }

                    camera.roll = player3.turnSpeed;
                    camera.Update( player3World );

                    manager.currentCameraPosition = player3.position;
                    manager.fogEnd = player3.siteDistance;
                    player3.lastCameraPosition = camera.desiredPosition;
                }

                else
                {
                    player3.speed = 0;
                    player3.turnSpeed = 0;
                }

                // Same control as for unit 1, applied to unit 4.
                if ( manager.selectedPlayer == 4 )
                {
                    if ( player4.speed > 0 || player4.speed < 0 || player4.turnSpeed > 0 || player4.turnSpeed < 0 )
                    {
                        player4.state = "Active";
                        player4.isMoving = true;
                        player4.reactionTimer = 0;
                    }

                    if ( player4.isAlive )
                    {
                    if ( player4.timeUnits > 0 && manager.gameTurn == 1 )
                    {
                        player4.speed = state.ThumbSticks.Left.Y * player4.maxSpeed;
                        player4.turnSpeed = state.ThumbSticks.Right.X * player4.maxTurnSpeed;

                        if ( player4.speed > 0 || player4.speed < 0 )
                        {
                            player4.timeUnitsTimer++;

                            if ( player4.timeUnitsTimer >= player4.timeUnitsThreshold )
                            {
                                player4.timeUnitsTimer = 0;
                                player4.timeUnits--;
                            }
                        }

                        else if ( player4.turnSpeed > 0 || player4.turnSpeed < 0 )
                        {
                            player4.timeUnitsTimer++;

                            if ( player4.timeUnitsTimer >= player4.timeUnitsThreshold * 3 )
                            {
                                player4.timeUnitsTimer = 0;
                                player4.timeUnits--;
                            }
                        }
                    }
                    }

                    camera.roll = player4.turnSpeed;
                    camera.Update( player4World );

                    manager.currentCameraPosition = player4.position;
                    manager.fogEnd = player4.siteDistance;
                    player4.lastCameraPosition = camera.desiredPosition;
                }

                else
                {
                    player4.speed = 0;
                    player4.turnSpeed = 0;
                }

                // Ground-plane heading of the camera, from its position to its target. It is
                // stored as Atan2 of the Z and X offsets.
                Vector2 direction = new Vector2( camera.desiredTarget.X, camera.desiredTarget.Z ) - new Vector2( camera.desiredPosition.X, camera.desiredPosition.Z );

                manager.currentPlayerRotation = (float)Math.Atan2( direction.Y, direction.X );

                // Each world matrix first turns about the up axis by the turn rate, applied in the
                // unit's own frame, then moves along its new forward vector by -speed. A
                // translation does not change Forward, so the same vector can later be used to
                // undo the step exactly.
                player1World = Matrix.CreateFromAxisAngle( Vector3.Up, -player1.turnSpeed ) * player1World;
                player1World *= Matrix.CreateTranslation( player1World.Forward * -player1.speed );

                player2World = Matrix.CreateFromAxisAngle( Vector3.Up, -player2.turnSpeed ) * player2World;
                player2World *= Matrix.CreateTranslation( player2World.Forward * -player2.speed );

                player3World = Matrix.CreateFromAxisAngle( Vector3.Up, -player3.turnSpeed ) * player3World;
                player3World *= Matrix.CreateTranslation( player3World.Forward * -player3.speed );

                player4World = Matrix.CreateFromAxisAngle( Vector3.Up, -player4.turnSpeed ) * player4World;
                player4World *= Matrix.CreateTranslation( player4World.Forward * -player4.speed );

                // Positions are read back from the matrix translations, so any direct change to
                // position lasts only until this line runs next frame.
                player1.position = player1World.Translation;
                player2.position = player2World.Translation;
                player3.position = player3World.Translation;
                player4.position = player4World.Translation;

                // Units out of time units are stopped. The move above has already been applied
                // this frame, so this takes effect from the next one.
                foreach ( Player player in myPlayerList )
                {
                    if ( !( player.timeUnits > 0 ) )
                    {
                        player.speed = 0;
                        player.turnSpeed = 0;
                    }
                }

                // isMoving turns off after reactionThreshold frames without new movement, because
                // the selected-unit code keeps resetting reactionTimer while speed or turn rate is
                // not zero.
                if ( player1.isMoving )
                {
                    player1.reactionTimer++;

                    if ( player1.reactionTimer >= player1.reactionThreshold )
                    player1.isMoving = false;
                }

                if ( player2.isMoving )
                {
                    player2.reactionTimer++;

                    if ( player2.reactionTimer >= player2.reactionThreshold )
                    player2.isMoving = false;
                }

                if ( player3.isMoving )
                {
                    player3.reactionTimer++;

                    if ( player3.reactionTimer >= player3.reactionThreshold )
                    player3.isMoving = false;
                }

                if ( player4.isMoving )
                {
                    player4.reactionTimer++;

                    if ( player4.reactionTimer >= player4.reactionThreshold )
                    player4.isMoving = false;
                }

                // Announces once when a unit's ammo for its current weapon runs out: hasAmmo goes
                // false, so the speech does not repeat every frame. Each clause pairs a serial
                // with that unit's own saveData ammo array.
                foreach ( Player player in myPlayerList )
                {
                    if ( player.hasAmmo )
                    if ( player.serial == 1 && !(saveData.player1ammo[player.weapon] > 0 )
                        || player.serial == 2 && !(saveData.player2ammo[player.weapon] > 0 )
                        || player.serial == 3 && !(saveData.player3ammo[player.weapon] > 0 )
                        || player.serial == 4 && !(saveData.player4ammo[player.weapon] > 0 ) )
                    {
                        player.hasAmmo = false;
                        SPEECHunitAmmo.Play();
                    }
                }

                // A living unit whose saved health is 0 or below dies here, with rumble, the
                // lost-unit speech and a death sound from randomizer.Next(1, 5) placed relative to
                // the camera. It is set to frame 97 and stopped.
                foreach ( Player player in myPlayerList )
                {
                    if ( player.serial == 1 )
                    if ( player.isAlive )
                    if ( !(saveData.player1health > 0))
                    {
                        createVibration( 0.5f, 0.5f, 30 );
                        SPEECHunitLost.Play();
                        createPositionalSound( FXalienDie[randomizer.Next(1, 5)], camera.desiredPosition, player.position );

                        player.frame = 97;
                        player.isAlive = false;
                        player.turnSpeed = 0;
                        player.speed = 0;
                    }

                    if ( player.serial == 2 )
                    if ( player.isAlive )
                    if ( !(saveData.player2health > 0))
                    {
                        createVibration( 0.5f, 0.5f, 30 );
                        SPEECHunitLost.Play();
                        createPositionalSound( FXalienDie[randomizer.Next(1, 5)], camera.desiredPosition, player.position );

                        player.frame = 97;
                        player.isAlive = false;
                        player.turnSpeed = 0;
                        player.speed = 0;
                    }

                    if ( player.serial == 3 )
                    if ( player.isAlive )
                    if ( !(saveData.player3health > 0))
                    {
                        createVibration( 0.5f, 0.5f, 30 );
                        SPEECHunitLost.Play();
                        createPositionalSound( FXalienDie[randomizer.Next(1, 5)], camera.desiredPosition, player.position );

                        player.frame = 97;
                        player.isAlive = false;
                        player.turnSpeed = 0;
                        player.speed = 0;
                    }

                    if ( player.serial == 4 )
                    if ( player.isAlive )
                    if ( !(saveData.player4health > 0))
                    {
                        createVibration( 0.5f, 0.5f, 30 );
                        SPEECHunitLost.Play();
                        createPositionalSound( FXalienDie[randomizer.Next(1, 5)], camera.desiredPosition, player.position );
                        player.frame = 97;
                        player.isAlive = false;
                        player.turnSpeed = 0;
                        player.speed = 0;
                    }

                    // Dying animation. From frame 97, the frame advances every frameThreshold
                    // frames; once it passes 106, the unit counts as killed.
                    if ( !player.isAlive )
                    if ( !player.isKilled )
                    {
                        player.frameTimer++;

                        if ( player.frameTimer > player.frameThreshold )
                        {
                            player.frameTimer = 0;
                            player.frame++;

                            if ( player.frame > 106 )
                            player.isKilled = true;
                        }
                    }

                    // A killed unit is held on frame 105 every frame, including units marked
                    // killed on the Outfit screen.
                    if ( player.isKilled )
                    player.frame = 105;

                    if ( player.isAlive )
                    {
                        player.attackWarningTimer++;

                        // isUnderAttack clears once attackWarningTimer passes its threshold; the
                        // timer is only counted up here.
                        if ( player.attackWarningTimer > player.attackWarningThreshold )
                        {
                            player.isUnderAttack = false;
                        }

                        // The map edges are -150 and 130 on both X and Z. Clamping position lasts
                        // only until the next read from the world matrix, so the step is also
                        // reversed on the matrix: translating by +speed along Forward cancels this
                        // frame's move by -speed.
                        if ( player.position.X > 130 )
                        {
                            player.position.X = 130;

                            if ( player.serial == 1 )
                            player1World *= Matrix.CreateTranslation( player1World.Forward * player1.speed );

                            if ( player.serial == 2 )
                            player2World *= Matrix.CreateTranslation( player2World.Forward * player2.speed );

                            if ( player.serial == 3 )
                            player3World *= Matrix.CreateTranslation( player3World.Forward * player3.speed );

                            if ( player.serial == 4 )
                            player4World *= Matrix.CreateTranslation( player4World.Forward * player4.speed );
                        }

                        // Each edge test that hits reverses the step again, so a unit pressing
                        // into a corner is moved back twice.
                        if ( player.position.X < -150 )
                        {
                            player.position.X = -150;

                            if ( player.serial == 1 )
                            player1World *= Matrix.CreateTranslation( player1World.Forward * player1.speed );

                            if ( player.serial == 2 )
                            player2World *= Matrix.CreateTranslation( player2World.Forward * player2.speed );

                            if ( player.serial == 3 )
                            player3World *= Matrix.CreateTranslation( player3World.Forward * player3.speed );

                            if ( player.serial == 4 )
                            player4World *= Matrix.CreateTranslation( player4World.Forward * player4.speed );
                        }

                        if ( player.position.Z > 130 )
                        {
                            player.position.Z = 130;

                            if ( player.serial == 1 )
                            player1World *= Matrix.CreateTranslation( player1World.Forward * player1.speed );

                            if ( player.serial == 2 )
                            player2World *= Matrix.CreateTranslation( player2World.Forward * player2.speed );

                            if ( player.serial == 3 )
                            player3World *= Matrix.CreateTranslation( player3World.Forward * player3.speed );

                            if ( player.serial == 4 )
                            player4World *= Matrix.CreateTranslation( player4World.Forward * player4.speed );
                        }

                        if ( player.position.Z < -150 )
                        {
                            player.position.Z = -150;

                            if ( player.serial == 1 )
                            player1World *= Matrix.CreateTranslation( player1World.Forward * player1.speed );

                            if ( player.serial == 2 )
                            player2World *= Matrix.CreateTranslation( player2World.Forward * player2.speed );

                            if ( player.serial == 3 )
                            player3World *= Matrix.CreateTranslation( player3World.Forward * player3.speed );

                            if ( player.serial == 4 )
                            player4World *= Matrix.CreateTranslation( player4World.Forward * player4.speed );
                        }

                        // Foliage blocks movement: coming within a foliage item's boundingSize on
                        // X and Z undoes this frame's step in the same way. Overlapping several
                        // items undoes it once for each.
                        foreach ( Foliage foliage in myFoliageList )
                        {
                            if ( Vector2.Distance( new Vector2( player.position.X, player.position.Z ), new Vector2( foliage.position.X, foliage.position.Z ) ) < foliage.boundingSize )
                            {
                                if (player.serial == 1)
                                player1World *= Matrix.CreateTranslation(player1World.Forward * player1.speed);
                                if ( player.serial == 2 )
                                    player2World *= Matrix.CreateTranslation( player2World.Forward * player2.speed );
                                if ( player.serial == 3 )
                                    player3World *= Matrix.CreateTranslation( player3World.Forward * player3.speed );
                                if ( player.serial == 4 )
                                    player4World *= Matrix.CreateTranslation( player4World.Forward * player4.speed );
                            }
                        }
                    }
                }

                // Clicking either stick toggles the ping sound stored in saveData.pingOn and
                // restarts pingMessageTimer, which counts up every frame.
                manager.pingMessageTimer++;

                if ( state.IsButtonDown( Buttons.LeftStick )
                    && lastPadState.IsButtonUp( Buttons.LeftStick )
                    )
                {
                    if ( saveData.pingOn )
                    {
                        saveData.pingOn = false;
                        FXmenuSelect.Play();
                        manager.pingMessageTimer = 0;
                    }
                    else
                    {
                        saveData.pingOn = true;
                        FXmenuSelect.Play();
                        manager.pingMessageTimer = 0;
                    }
                }

                if ( state.IsButtonDown( Buttons.RightStick )
                    && lastPadState.IsButtonUp( Buttons.RightStick )
                    )
                {
                    if ( saveData.pingOn )
                    {
                        saveData.pingOn = false;
                        FXmenuSelect.Play();
                        manager.pingMessageTimer = 0;
                    }
                    else
                    {
                        saveData.pingOn = true;
                        FXmenuSelect.Play();
                        manager.pingMessageTimer = 0;
                    }
                }

                // pingPitch starts at 0 each frame, so it reflects only enemies in range now.
                manager.pingPitch = 0;

                // Each enemy within 200 of the camera target gives (200 − d) / 200, from 0 at the
                // edge to 1 close in; d = 50 gives 0.75. pingPitch keeps the largest value, and
                // every value is also added to progressTimer, so closer or more numerous enemies
                // fill it faster.
                foreach ( EnemyUnit unit in myEnemyUnitList )
                {
                    float d = Vector3.Distance(unit.position, camera.desiredTarget);
                    float c = 0;

                    if ( d < 200 )
                    {
                        manager.distance = d;
                        c = ( 200f - d ) / 100f / 2f;
                        d = ( 200f - d ) / 100f / 2f;
                        manager.progressTimer += d;

                        // Each time progressTimer passes progressThreshold, progressBar alpha
                        // rises by 2. As a byte it wraps from 254 to 0, and the check below resets
                        // any alpha under 120 to 120 and plays the ping. Starting from 120, a ping
                        // therefore sounds after 68 steps, when the alpha wraps.
                        if ( manager.progressTimer > manager.progressThreshold )
                        {
                            manager.progressTimer = 0;
                            manager.progressBar.A += 2;
                        }
                    }

                    manager.pingPitch = Math.Max( manager.pingPitch, c );
                }

                // The ping plays only while drawDistance is under 200 and pinging is on. It uses
                // pitch pingPitch; SoundEffect pitch runs from -1 to 1, so nearer enemies sound
                // higher.
                if ( manager.progressBar.A < 120 )
                if ( manager.drawDistance < 200 )
                {
                manager.progressBar.A = 120;

                if ( saveData.pingOn )
                FXping.Play( 1, manager.pingPitch, 0 );
                }

                // The skybox turns slowly each frame, then the per-system updates run.
                // lastPadState is stored last so every Gameplay edge test used the previous frame.
                manager.skyboxRotation += 0.0001f;
                updateEnemyUnits();
                updateEnemyBullets();
                updateEnemyScan();
                updatePlayerScan();
                updatePlayerBullets();
                updatePointSprites();
                updateAfterEffect();
                updateVibration();
                updateFog();
                lastPadState = state;
            }

            // Controls state. After padThreshold, A resets the lists and save data, saves, and
            // opens the Mission screen.
            if ( manager.GameState == "Controls" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );
                manager.padTimer++;

                if ( manager.padTimer > manager.padThreshold )
                {
                    if ( state.IsButtonDown( Buttons.A )
                        && lastPadState.IsButtonUp( Buttons.A )
                        )
                    {
                        manager.padTimer = 0;
                        FXmenuSelect.Play();
                        manager.introHeight = 1.1f;
                        clearLists();
                        resetSaveData();
                        InitiateSave();
                        manager.GameState = "Mission";
                    }
                }

                updateNoise();
                updateScratches();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            if ( manager.GameState == "Unlocked" )
            {
                state = GamePad.GetState( controllingPlayer );
                // On levels 3, 5, 6, 8, 9 and above 10 this goes straight on to Outfit without
                // waiting. On the others (1, 2, 4, 7 and 10) it waits for Start or A, which also
                // raise the curtain.
                if ( saveData.level == 3
                    || saveData.level == 5
                    || saveData.level == 6
                    || saveData.level == 8
                    || saveData.level == 9
                    || saveData.level > 10 )
                manager.GameState = "Outfit";

                if ( state.IsButtonDown( Buttons.Start )
                    && lastPadState.IsButtonUp( Buttons.Start )
                    )
                {
                    FXmenuSelect.Play();
                    manager.curtainColor.A = 255;
                    manager.GameState = "Outfit";
                    curtain();
                }

                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    FXmenuSelect.Play();
                    manager.curtainColor.A = 255;
                    manager.GameState = "Outfit";
                    curtain();
                }

                updateNoise();
                updateScratches();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30)
                    manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // Introduction scrolls text 1 up by 0.5 per frame from 10 below the screen and ends at
            // -screenHeight, with the same timing as WinGame. Both exits go to Controls. Only the
            // timed end calls InitiateSave; Controls saves again when A is pressed.
            if ( manager.GameState == "Introduction" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );
                manager.introTextPosition.Y -= 0.5f;

                if ( manager.introTextPosition.Y < -screenHeight )
                {
                    manager.padTimer = 0;
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    clearLists();
                    resetSaveData();
                    InitiateSave();
                    manager.padTimer = 0;
                    manager.GameState = "Controls";
                }

                // A skips the scroll and clears the same data, without saving here.
                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    manager.padTimer = 0;
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    clearLists();
                    resetSaveData();
                    manager.GameState = "Controls";
                }

                updateNoise();
                updateScratches();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30 )
                        manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // LoseGame uses the same scroll and skip as WinGame. Both exits return to Menu with
            // the lists and save data reset, leaving menu and menuItem as they were.
            if ( manager.GameState == "LoseGame" )
            {
                killVibration();
                state = GamePad.GetState( controllingPlayer );
                manager.introTextPosition.Y -= 0.5f;

                if ( manager.introTextPosition.Y < -screenHeight )
                {
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    clearLists();
                    resetSaveData();
                    manager.GameState = "Menu";
                }

                if ( state.IsButtonDown( Buttons.A )
                    && lastPadState.IsButtonUp( Buttons.A )
                    )
                {
                    FXmenuSelect.Play();
                    manager.introHeight = 1.1f;
                    clearLists();
                    resetSaveData();
                    manager.GameState = "Menu";
                }

                updateNoise();
                updateScratches();

                if ( manager.curtainColor.A > 0 )
                {
                    manager.curtainColor.A = (byte)Math.Max( 0, manager.curtainColor.A - 50 );
                    if ( manager.curtainColor.A < 30 )
                        manager.curtainColor.A = 0;
                }

                lastPadState = state;
            }

            // Lets the base Game update its components, including any added this frame, such as a
            // rebuilt bloom component.
            base.Update(gameTime);
        }
    }                        
}
