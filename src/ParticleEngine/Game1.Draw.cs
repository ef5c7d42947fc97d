/*
 * Renders one frame by branching on the string in manager.GameState and drawing only the matching
 * screen. The screens are the title and settings menus, the upgrade list, the mission briefing,
 * the debriefing, the unit outfit screen, the 3D battlefield with its HUD, and the text-only story
 * screens. Each screen opens and closes its own SpriteBatch passes, and most end with a shared
 * noise, curtain and scratch overlay, so fades and grain sit above everything else. Values are
 * read from shared state on manager, saveData, weapon and the player1 to player4 fields. The
 * gameplay branch also writes to manager when a mission ends. Saving and loading overlays are
 * drawn last, whatever the state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace ParticleEngine
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        

        /// <summary>
        /// Called once per frame by the framework. The state branches are separate if statements
        /// rather than an else-if chain, so a GameState string that matches none of them leaves
        /// only the black clear. The gameplay branch can switch GameState to "Debriefing" part way
        /// through the frame. The Debriefing branch is tested earlier in this method, so the new
        /// screen first appears on the following frame rather than over the battlefield.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            // bloom.BeginDraw is called before the clear and before any batch opens, so whatever
            // it sets up applies to every branch of this frame. base.Draw at the very end is the
            // other half of the frame's work.
            bloom.BeginDraw();
            
            // Clearing to black gives every screen a known background. Any screen that does not
            // cover the whole window, such as menu 6, shows this black through.
            GraphicsDevice.Clear(Color.Black);

           

            // Menu branch. manager.menu picks which sub-screen is shown and manager.menuItem picks
            // which row is highlighted. Each row appears twice in the source but only one copy
            // runs: menuSelectColor when the row number equals menuItem, menuColor otherwise.
            if (manager.GameState == "Menu")
            {
                // NonPremultiplied treats texture and tint alpha as straight alpha. This is why
                // the later tints such as new Color(0,0,0,150) act as partial washes, here about
                // 59 percent opaque (150 of 255).
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);
                
                // Menu 6 is the only menu value that skips the backdrop. It also matches none of
                // the text blocks below, so such a frame shows only the black clear plus the
                // noise, curtain and scratch overlay.
                if (manager.menu != 6)
                {
                    spriteBatch.Draw(TEXbackgroundScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                }



                // Menu 0 is the title screen: the title art is drawn over the backdrop, both
                // stretched to the full window, with a single centred prompt and no selectable
                // rows.
                if (manager.menu == 0)
                {
                    spriteBatch.Draw(TEXtitleScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                    // The float passed after the screen size is a fraction of the screen height,
                    // used as 0 here and 0.1 to 0.7 elsewhere. The integer after it is 0 for all
                    // of these rows.
                    drawCentered("Press Start", screenWidth, screenHeight, 0, 0, Color.White, spriteFont1, spriteBatch);
                }
                // Main menu. The header sits at 0.2 and the five rows at 0.3 to 0.7 of the height,
                // one tenth apart, which is 72 pixels at a height of 720. menuItem values 1 to 5
                // map to these rows top to bottom.
                if (manager.menu == 1)
                {
                    drawCentered("MAIN MENU", screenWidth, screenHeight, 0.2f,0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    // New Game is row 1. When menuItem is any value outside 1 to 5, no row on this
                    // screen is highlighted.
                    if (manager.menuItem == 1)
                        drawCentered("New Game", screenWidth, screenHeight, 0.3f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("New Game", screenWidth, screenHeight, 0.3f,0, manager.menuColor, spriteFont1, spriteBatch);

                    // Continue Game is row 2 and uses the 0.4 slot; the trial-mode block below
                    // draws over this same slot.
                    if (manager.menuItem == 2)
                        drawCentered("Continue Game", screenWidth, screenHeight, 0.4f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Continue Game", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);


                    // In trial mode the Continue Game row is drawn a second time in the same
                    // place, in gray tones, after the normal copy. Deferred sorting keeps queue
                    // order, so the gray copy lands on top. Gray marks the highlighted state and
                    // DarkGray the plain one.
                    if (Guide.IsTrialMode)
                    {
                        if (manager.menuItem == 2)
                            drawCentered("Continue Game", screenWidth, screenHeight, 0.4f, 0,Color.Gray, spriteFont1, spriteBatch);
                        else
                            drawCentered("Continue Game", screenWidth, screenHeight, 0.4f,0, Color.DarkGray, spriteFont1, spriteBatch);
                    }

                    // Rows 3 to 5 use the same highlight rule at 0.5, 0.6 and 0.7 of the height.
                    if (manager.menuItem == 3)
                        drawCentered("Graphics Settings", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Graphics Settings", screenWidth, screenHeight, 0.5f, 0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 4)
                        drawCentered("Music Settings", screenWidth, screenHeight, 0.6f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Music Settings", screenWidth, screenHeight, 0.6f,0, manager.menuColor, spriteFont1, spriteBatch);

                    // Return To Dashboard is the last row, so menuItem 5 is the highest value this
                    // screen highlights.
                    if (manager.menuItem == 5)
                        drawCentered("Return To Dashboard", screenWidth, screenHeight, 0.7f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Return To Dashboard", screenWidth, screenHeight, 0.7f,0, manager.menuColor, spriteFont1, spriteBatch);

                }

                // Menu 2 is a confirmation before starting over. The header is at 0.3 and the two
                // choices at 0.4 and 0.5. menuItem 1 highlights New Game and 2 highlights Main
                // Menu.
                if (manager.menu == 2)
                {
                    drawCentered("WARNING: All Saved Progress Will Be Lost!", screenWidth, screenHeight, 0.3f, 0,manager.menuHeaderColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 1)
                        drawCentered("New Game", screenWidth, screenHeight, 0.4f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("New Game", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 2)
                        drawCentered("Main Menu", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Main Menu", screenWidth, screenHeight, 0.5f,0, manager.menuColor, spriteFont1, spriteBatch);

                }

                // Menu 3 uses the same two-choice layout, with Yes as item 1 and No as item 2.
                if (manager.menu == 3)
                {
                    drawCentered("Continue From Last Saved Game?", screenWidth, screenHeight, 0.3f,0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 1)
                        drawCentered("Yes", screenWidth, screenHeight, 0.4f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Yes", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 2)
                        drawCentered("No", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("No", screenWidth, screenHeight, 0.5f,0, manager.menuColor, spriteFont1, spriteBatch);
                }


                // Menu 4 lists two resolutions as fixed text. screenWidth and screenHeight only
                // position the labels, so this screen does not mark which resolution is currently
                // in use; only the highlighted row differs.
                if (manager.menu == 4)
                {
                    drawCentered("GRAPHICS SETTINGS", screenWidth, screenHeight, 0.3f,0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 1)
                        drawCentered("1280 x 720", screenWidth, screenHeight, 0.4f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("1280 x 720", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 2)
                        drawCentered("1920 x 1080", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("1920 x 1080", screenWidth, screenHeight, 0.5f,0, manager.menuColor, spriteFont1, spriteBatch);
                }

                // Menu 5 offers music on and off with the same two-row layout. As with menu 4,
                // nothing here marks the active setting.
                if (manager.menu == 5)
                {
                    drawCentered("MUSIC SETTINGS", screenWidth, screenHeight, 0.3f,0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 1)
                        drawCentered("Music On", screenWidth, screenHeight, 0.4f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Music On", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 2)
                        drawCentered("Music Off", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Music Off", screenWidth, screenHeight, 0.5f,0, manager.menuColor, spriteFont1, spriteBatch);

                  

                }

                // Menus 10 and 11 are notices with a single Ok row, always drawn in
                // menuSelectColor because there is nothing else to move the selection to. Their
                // position among the other blocks does not matter, since each block tests a
                // different menu value.
                if (manager.menu == 10)
                {
                    drawCentered("CUSTOM HUD SETTING WILL BE STORED WITH YOUR NEXT SAVED GAME", screenWidth, screenHeight, 0.3f, 0, manager.menuHeaderColor, spriteFont1, spriteBatch);
                  
                    drawCentered("Ok", screenWidth, screenHeight, 0.4f, 0, manager.menuSelectColor, spriteFont1, spriteBatch);
                }

                // Same single-Ok layout as menu 10, with a different notice text at 0.3 of the
                // height.
                if (manager.menu == 11)
                {
                    drawCentered("HUD WAS RESET TO ITS DEFAULT POSITIONS", screenWidth, screenHeight, 0.3f, 0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    drawCentered("Ok", screenWidth, screenHeight, 0.4f, 0, manager.menuSelectColor, spriteFont1, spriteBatch);
                }

                // Menu 7 is the quit confirmation: Yes is item 1 and No is item 2, at 0.4 and 0.5.
                if (manager.menu == 7)
                {
                    drawCentered("Are You Sure You Want To Quit?", screenWidth, screenHeight, 0.3f,0, manager.menuHeaderColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 1)
                        drawCentered("Yes", screenWidth, screenHeight, 0.4f, 0,manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("Yes", screenWidth, screenHeight, 0.4f,0, manager.menuColor, spriteFont1, spriteBatch);

                    if (manager.menuItem == 2)
                        drawCentered("No", screenWidth, screenHeight, 0.5f,0, manager.menuSelectColor, spriteFont1, spriteBatch);
                    else
                        drawCentered("No", screenWidth, screenHeight, 0.5f,0, manager.menuColor, spriteFont1, spriteBatch);
                }





                // Film-grain overlay. Each Noise is drawn from TEXnoise with origin (50,50), so
                // that texture point sits exactly on n.position, and the sprite is scaled 3 times
                // outward from it.
                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                // The curtain is skipped while it is fully transparent. Its alpha drives the fades
                // of whole screens. It is queued after the noise and before the scratches, so the
                // scratches stay visible even under an opaque curtain.
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    // TEXscratch is indexed by scratch.type, so every type value in
                    // myScratchesList must be a valid index into that array. Each scratch carries
                    // its own rotation, origin and scale.
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }

                // End flushes the batch. With Deferred sorting, sprites draw in the order they
                // were queued, which is what puts this overlay above the menu text.
                spriteBatch.End();
            }//menu



            // Upgrades screen. It has fourteen rows: range, accuracy and damage for weapons 1, 2,
            // 4 and 5, and only range and accuracy for weapon 3 (3+3+2+3+3).
            // player1.upgradesMenuItem, from 1 to 14, picks the highlighted row.
            if (manager.GameState == "Upgrades")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                // This wires backdrop is the same one the Outfit screen uses, stretched to the
                // full window.
                spriteBatch.Draw(TEXbackgroundWires, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
            

                // Row colour rule used by all fourteen rows. The highlighted row is pure green
                // (0,255,0,255) whatever its level. Other rows are yellow, orange or red for
                // stored levels 0, 1 and 2. Labels sit at 0.2 of the width and the level text at
                // 0.7.
                if (player1.upgradesMenuItem == 1)
                {
                    spriteBatch.DrawString(spriteFont1, "SHOTGUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.15f), new Color(0, 255, 0, 255));


                    // Levels are stored from 0 but shown from 1, so a stored weapon1Rangelevel of
                    // 2 displays as "LEVEL: 3".
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.15f), new Color(0, 255, 0, 255));

                }
                else
                {
                    // Only levels 0, 1 and 2 have a colour. A row that is not highlighted and
                    // holds any other value draws neither its label nor its level, which leaves a
                    // gap in the list.
                    if (saveData.weapon1Rangelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.15f),Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.15f), Color.Yellow);
                    }
                    if (saveData.weapon1Rangelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.15f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.15f), Color.Orange);

                    }
                    if (saveData.weapon1Rangelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.15f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.15f), Color.Red);

                    }


                }
                // Rows step down by 0.035 of the height: 0.15, 0.185, 0.22 and so on down to 0.605
                // for row 14. At a height of 720 that is about 25 pixels per row.
                if (player1.upgradesMenuItem == 2)
                {
                    spriteBatch.DrawString(spriteFont1, "SHOTGUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.185f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.185f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon1Accuracylevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.185f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: "+ (saveData.weapon1Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.185f), Color.Yellow);

                    }
                    if (saveData.weapon1Accuracylevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.185f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.185f), Color.Orange);

                    }
                    if (saveData.weapon1Accuracylevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.185f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.185f), Color.Red);

                    }
                }

                // Row 3, the last of the first weapon's rows, at 0.22.
                if (player1.upgradesMenuItem == 3)
                {
                    spriteBatch.DrawString(spriteFont1, "SHOTGUN Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.22f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.22f), new Color(0, 255, 0, 255));
                }
                else
                {
                    if (saveData.weapon1Damagelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.22f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.22f), Color.Yellow);

                    }
                    if (saveData.weapon1Damagelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.22f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.22f), Color.Orange);

                    }
                    if (saveData.weapon1Damagelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.22f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon1Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.22f), Color.Red);

                    }


                }

                // Rows 4 to 6 read the weapon2 level fields of saveData with the same layout and
                // colour rule.
                if (player1.upgradesMenuItem == 4)
                {
                    spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.255f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.255f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon2Rangelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.255f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.255f), Color.Yellow);

                    }
                    if (saveData.weapon2Rangelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.255f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.255f), Color.Orange);

                    }
                    if (saveData.weapon2Rangelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.255f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.255f), Color.Red);

                    }


                }

                if (player1.upgradesMenuItem == 5)
                {
                    spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.29f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.29f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon2Accuracylevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.29f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.29f), Color.Yellow);

                    }
                    if (saveData.weapon2Accuracylevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.29f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.29f), Color.Orange);

                    }
                    if (saveData.weapon2Accuracylevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.29f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.29f), Color.Red);

                    }
                }

                if (player1.upgradesMenuItem == 6)
                {
                    spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.325f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.325f), new Color(0, 255, 0, 255));
                }
                else
                {
                    if (saveData.weapon2Damagelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.325f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.325f), Color.Yellow);

                    }
                    if (saveData.weapon2Damagelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.325f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.325f), Color.Orange);

                    }
                    if (saveData.weapon2Damagelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.325f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon2Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.325f), Color.Red);

                    }


                }

                // The shock gun has only rows 7 and 8. The laser rows start straight at 9, so the
                // menu item numbers and the y positions both continue without a gap.
                if (player1.upgradesMenuItem == 7)
                {
                    spriteBatch.DrawString(spriteFont1, "SHOCK GUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.36f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.36f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon3Rangelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.36f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.36f), Color.Yellow);

                    }
                    if (saveData.weapon3Rangelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.36f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.36f), Color.Orange);

                    }
                    if (saveData.weapon3Rangelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.36f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.36f), Color.Red);

                    }


                }

                if (player1.upgradesMenuItem == 8)
                {
                    spriteBatch.DrawString(spriteFont1, "SHOCK GUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.395f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.395f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon3Accuracylevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.395f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.395f), Color.Yellow);

                    }
                    if (saveData.weapon3Accuracylevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.395f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.395f), Color.Orange);

                    }
                    if (saveData.weapon3Accuracylevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "SHOCK GUN Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.395f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon3Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.395f), Color.Red);

                    }
                }

                // Rows 9 to 11 cover the laser rifle and read the weapon4 fields.
                if (player1.upgradesMenuItem == 9)
                {
                    spriteBatch.DrawString(spriteFont1, "LASER RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.43f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.43f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon4Rangelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.43f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.43f), Color.Yellow);

                    }
                    if (saveData.weapon4Rangelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.43f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.43f), Color.Orange);

                    }
                    if (saveData.weapon4Rangelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.43f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.43f), Color.Red);

                    }


                }

                if (player1.upgradesMenuItem == 10)
                {
                    spriteBatch.DrawString(spriteFont1, "LASER RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.465f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.465f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon4Accuracylevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.465f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.465f), Color.Yellow);

                    }
                    if (saveData.weapon4Accuracylevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.465f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.465f), Color.Orange);

                    }
                    if (saveData.weapon4Accuracylevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.465f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.465f), Color.Red);

                    }
                }

                // Row 11 lands at exactly half the screen height (0.15 + 10 × 0.035).
                if (player1.upgradesMenuItem == 11)
                {
                    spriteBatch.DrawString(spriteFont1, "LASER RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.5f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.5f), new Color(0, 255, 0, 255));
                }
                else
                {
                    if (saveData.weapon4Damagelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.5f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.5f), Color.Yellow);

                    }
                    if (saveData.weapon4Damagelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.5f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.5f), Color.Orange);

                    }
                    if (saveData.weapon4Damagelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "LASER RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.5f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon4Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.5f), Color.Red);

                    }


                }

                // Rows 12 to 14 cover the plasma rifle from the weapon5 fields. Row 14 at 0.605 is
                // the lowest row on the list.
                if (player1.upgradesMenuItem == 12)
                {
                    spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.535f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.535f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon5Rangelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.535f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.535f), Color.Yellow);

                    }
                    if (saveData.weapon5Rangelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.535f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.535f), Color.Orange);

                    }
                    if (saveData.weapon5Rangelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Range", new Vector2(screenWidth * 0.2f, screenHeight * 0.535f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Rangelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.535f), Color.Red);

                    }


                }

                if (player1.upgradesMenuItem == 13)
                {
                    spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.57f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.57f), new Color(0, 255, 0, 255));

                }
                else
                {
                    if (saveData.weapon5Accuracylevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.57f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.57f), Color.Yellow);

                    }
                    if (saveData.weapon5Accuracylevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.57f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.57f), Color.Orange);

                    }
                    if (saveData.weapon5Accuracylevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Accuracy", new Vector2(screenWidth * 0.2f, screenHeight * 0.57f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Accuracylevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.57f), Color.Red);

                    }
                }

                if (player1.upgradesMenuItem == 14)
                {
                    spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.605f), new Color(0, 255, 0, 255));
                    spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.605f), new Color(0, 255, 0, 255));
                }
                else
                {
                    if (saveData.weapon5Damagelevel == 0)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.605f), Color.Yellow);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.605f), Color.Yellow);

                    }
                    if (saveData.weapon5Damagelevel == 1)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.605f), Color.Orange);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.605f), Color.Orange);

                    }
                    if (saveData.weapon5Damagelevel == 2)
                    {
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE Damage", new Vector2(screenWidth * 0.2f, screenHeight * 0.605f), Color.Red);
                        spriteBatch.DrawString(spriteFont1, "LEVEL: " + (saveData.weapon5Damagelevel + 1).ToString(), new Vector2(screenWidth * 0.7f, screenHeight * 0.605f), Color.Red);

                    }


                }


              
                

                // The credit count is appended by string concatenation, so it prints in its
                // default text form. This call and the two labels after it pass 0 for the fraction
                // and a nonzero integer (10, 1, 2), the other form of drawCentered call used for
                // screen actions.
                drawCentered("UPGRADE CREDITS : " + saveData.upgradeCredits, screenWidth, screenHeight, 0.1f,10, Color.Yellow, spriteFont1, spriteBatch);

                // Action labels in integer slots 1 and 2. The Mission, Debriefing, Outfit, pause,
                // Unlocked and Controls screens use the same 0f with 1 to 3 for their action
                // labels.
                drawCentered("USE CREDIT", screenWidth, screenHeight, 0f,1, Color.White, spriteFont1, spriteBatch);

                drawCentered("OUTFIT UNITS", screenWidth, screenHeight, 0f, 2, Color.White, spriteFont1, spriteBatch);






                // Same noise, curtain and scratch overlay as the menu, queued last so it lies over
                // the list.
                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);

                }
                spriteBatch.End();






            }// upgrade

            // Mission briefing. TEXlevel is indexed directly by saveData.level, not by level minus
            // one, so the array needs an entry at every level number that can be reached.
            if (manager.GameState == "Mission")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);



                spriteBatch.Draw(TEXlevel[saveData.level], new Rectangle(0, 0, screenWidth, screenHeight), Color.White);

                // Two full-screen fade textures are laid untinted over the level art, before any
                // text, so all the labels below land on top of both.
                spriteBatch.Draw(TEXfade, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                spriteBatch.Draw(TEXfadeH, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);


                // The mission number shown is the same saveData.level that picked the backdrop.
                drawCentered("MISSION " + saveData.level, screenWidth, screenHeight, 0.2f,0, Color.White, spriteFont1, spriteBatch);

                // Slot 1 is the team-equipping action and slot 2 the return to the menu. Nothing
                // is highlighted here, so both labels are always white.
                drawCentered("EQUIP TEAM", screenWidth, screenHeight, 0f,1, Color.White, spriteFont1, spriteBatch);

                

                drawCentered("RETURN TO MAIN MENU", screenWidth, screenHeight, 0f,2, Color.White, spriteFont1, spriteBatch);




                // Shared overlay again, so the briefing fades with the curtain like the menu
                // screens.
                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);

                }
                spriteBatch.End();
            }// Mission

            // Debriefing. manager.winCondition 1 is the win layout and 2 the loss layout; any
            // other value leaves only the tinted backdrop. This branch queues no noise, curtain or
            // scratch overlay.
            if (manager.GameState == "Debriefing")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);



                // The loading-screen texture is tinted (50,50,255), which scales down its red and
                // green channels and keeps blue. Alpha 255 keeps it opaque.
                spriteBatch.Draw(TEXloadingScreen, new Rectangle(0, 0, screenWidth, screenHeight), new Color(50, 50, 255, 255));

                

                if (manager.winCondition == 1)
                {
                    

                    // The win layout has a yellow header at 0.2 and result lines from 0.3 to 0.45
                    // in steps of 0.05.
                    drawCentered("MISSION COMPLETE", screenWidth, screenHeight, 0.2f, 0,Color.Yellow, spriteFont1, spriteBatch);




                    // On a win, time is shown with letters. Plain concatenation adds no zero
                    // padding, so values 0, 5 and 7 print as "0h 5m 7s".
                    drawCentered("Mission Time: " + manager.timeHours + "h " + manager.timeMinutes + "m " + manager.timeSeconds + "s", screenWidth, screenHeight,0.3f, 0,Color.White , spriteFont1, spriteBatch);
                    
                    // The kill and credit totals come straight from manager, as accumulated during
                    // the mission.
                    drawCentered("Enemies Killed: " + manager.enemiesKilled, screenWidth, screenHeight, 0.35f,0, Color.White, spriteFont1, spriteBatch);
                    drawCentered("Credits Gained: " + manager.creditsGained, screenWidth, screenHeight, 0.4f, 0, Color.White, spriteFont1, spriteBatch);
                    // The upgrade credit reward on a win is printed as fixed text "2" rather than
                    // read from any field.
                    drawCentered("Upgrade Credits Gained: 2", screenWidth, screenHeight, 0.45f, 0,Color.White, spriteFont1, spriteBatch);

                    // Slot 1 is the save-and-continue action after a win. On a loss the same slot
                    // offers a retry instead.
                    drawCentered("Save and Next Mission", screenWidth, screenHeight, 0f, 1, Color.White, spriteFont1, spriteBatch);
                    drawCentered("Return to Menu", screenWidth, screenHeight, 0f, 2, Color.White, spriteFont1, spriteBatch);


                }
                // The loss layout uses the same rows and slots as the win layout, with different
                // fixed texts.
                if (manager.winCondition == 2)
                {
                    drawCentered("MISSION FAILED", screenWidth, screenHeight, 0.2f, 0, Color.Yellow, spriteFont1, spriteBatch);
                    // On a loss the same three time values are joined with colons, so 0, 5 and 7
                    // print as "0:5:7", unlike the letter form used on a win.
                    drawCentered("Mission Time: " + manager.timeHours + ":" + manager.timeMinutes + ":" + manager.timeSeconds, screenWidth, screenHeight, 0.3f,0, Color.White, spriteFont1, spriteBatch);

                    drawCentered("Enemies Killed: " + manager.enemiesKilled, screenWidth, screenHeight, 0.35f, 0, Color.White, spriteFont1, spriteBatch);
                    // The credit lines on a loss are fixed text; manager.creditsGained is not read
                    // here.
                    drawCentered("Credits Gained: All Credit Lost", screenWidth, screenHeight, 0.4f,0, Color.White, spriteFont1, spriteBatch);
                    drawCentered("Upgrade Credits Gained: None", screenWidth, screenHeight, 0.45f,0, Color.White, spriteFont1, spriteBatch);

                    drawCentered("Retry Mission", screenWidth, screenHeight, 0f, 1, Color.White, spriteFont1, spriteBatch);
                    drawCentered("Return to Menu", screenWidth, screenHeight, 0f, 2, Color.White, spriteFont1, spriteBatch);
                }
                
                spriteBatch.End();
            }//Debrief

            // Outfit screen for the four units. Everything unit-specific is drawn only for the
            // Player whose serial equals manager.selectedPlayer; the other entries in myPlayerList
            // are passed over.
            if (manager.GameState == "Outfit")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXbackgroundWires, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);


                // First pass over the units draws only the portrait box of the selected unit,
                // before the text, so the text sits on top.
                foreach (Player p in myPlayerList)
                {
               
                    // The portrait box sits 0.1 of the width to the left of
                    // manager.outFitPosition, which is also the x fraction of the stat column.
                    // With outFitPosition 0.5 at 1280x720, the box spans x from 512 to 640 and y
                    // from 144 to 360.
                    if(manager.selectedPlayer == p.serial)
                    {
                        // A dead unit's portrait is tinted red instead of drawn plain. The else-if
                        // tests the opposite of the first condition, so exactly one of the two
                        // draws runs.
                        if(p.isAlive)
                        spriteBatch.Draw(TEXalienEquip, new Rectangle((int)(screenWidth * (manager.outFitPosition - 0.1f)), (int)(screenHeight * 0.2f), (int)(screenWidth * 0.1f), (int)(screenHeight * 0.3f)), Color.White);
                        else if(!p.isAlive)
                            spriteBatch.Draw(TEXalienEquip, new Rectangle((int)(screenWidth * (manager.outFitPosition - 0.1f)), (int)(screenHeight * 0.2f), (int)(screenWidth * 0.1f), (int)(screenHeight * 0.3f)), Color.Red);
                    }

                }

                // Credits are drawn at 0.1 of the width and height, cast to whole pixels.
                spriteBatch.DrawString(spriteFont1, "CREDITS : " + saveData.credits, new Vector2((int)(screenWidth * 0.1f), (int)(screenHeight * 0.1f)), Color.Yellow);



                // Price hint at 0.55 of the height for the highlighted item: 2 is health, 3 max
                // health, 5 ammo and 6 medikits. Items 1 and 4 show no price. The bracketed
                // figures are fixed text.
                if(manager.currentOutfitItem == 2)
                    drawCentered("Cost: 100    [+25]", screenWidth, screenHeight,0.55f,0, Color.Yellow, spriteFont1, spriteBatch);
                if (manager.currentOutfitItem == 3)
                    drawCentered("Cost: 500    [+25]", screenWidth, screenHeight, 0.55f, 0,Color.Yellow, spriteFont1, spriteBatch);
                // The ammo price depends on the selected unit's current weapon number, used
                // directly as an index into weapon.weaponAmmoPrices. Each selectedPlayer value
                // from 1 to 4 reads the matching player1 to player4 field.
                if (manager.currentOutfitItem == 5)
                {
                    if (manager.selectedPlayer == 1)
                        drawCentered("Cost: " + weapon.weaponAmmoPrices[player1.weapon] + "   [+10]", screenWidth, screenHeight, 0.55f, 0, Color.Yellow, spriteFont1, spriteBatch);
                    if (manager.selectedPlayer == 2)
                        drawCentered("Cost: " + weapon.weaponAmmoPrices[player2.weapon] + "   [+10]", screenWidth, screenHeight, 0.55f,0, Color.Yellow, spriteFont1, spriteBatch);
                    if (manager.selectedPlayer == 3)
                        drawCentered("Cost: " + weapon.weaponAmmoPrices[player3.weapon] + "   [+10]", screenWidth, screenHeight, 0.55f,0, Color.Yellow, spriteFont1, spriteBatch);
                    if (manager.selectedPlayer == 4)
                        drawCentered("Cost: " + weapon.weaponAmmoPrices[player4.weapon] + "   [+10]", screenWidth, screenHeight, 0.55f,0, Color.Yellow, spriteFont1, spriteBatch);
                }

                // Medikit price hint, fixed text like the health ones.
                if (manager.currentOutfitItem == 6)
                    drawCentered("Cost: 200    [+1]", screenWidth, screenHeight, 0.55f, 0,Color.Yellow, spriteFont1, spriteBatch);


                // Action labels in slots 1 to 3. They are always white, because currentOutfitItem
                // only tracks the stat rows.
                drawCentered("PURCHASE", screenWidth, screenHeight, 0f,1, Color.White, spriteFont1, spriteBatch);

                drawCentered("UPGRADES", screenWidth, screenHeight, 0f,2, Color.White, spriteFont1, spriteBatch);

                drawCentered("START MISSION", screenWidth, screenHeight, 0f,3, Color.White, spriteFont1, spriteBatch);


                // Second pass over the units draws the stat column for the selected unit. Rows are
                // 0.05 of the height apart from 0.2 to 0.5: unit, health, max health, weapon,
                // ammo, medikits and time units. The row whose number equals
                // manager.currentOutfitItem (1 to 6) is green; the rest are white.
                foreach (Player p in myPlayerList)
                {

                    if (manager.selectedPlayer == p.serial)
                    {
                        //CHANGE EQUIPMENT


                        if (manager.currentOutfitItem == 1)
                            spriteBatch.DrawString(spriteFont1, "UNIT " + manager.selectedPlayer,
                            new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.2f)), new Color(0, 255, 0, 255));
                        else
                            spriteBatch.DrawString(spriteFont1, "UNIT " + manager.selectedPlayer,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.2f)), Color.White);

                        // The "/ 4" suffix is offset a fixed 120 pixels from the unit label, not
                        // by a screen fraction, so the gap is the same at every resolution.
                        spriteBatch.DrawString(spriteFont1, "/ 4",
                                new Vector2((int)(screenWidth * manager.outFitPosition + 120), (int)(screenHeight * 0.2f)), Color.White);

                        // Health values come from the per-unit saveData fields picked by
                        // selectedPlayer, not from p. p only decides that this block runs at all.
                        if (manager.currentOutfitItem == 2)
                        {
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player1health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player2health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player3health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player4health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), new Color(0, 255, 0, 255));
                        }
                        else
                        {
                            // Same four health lines in white when health is not the highlighted
                            // item.
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player1health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), Color.White);
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player2health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), Color.White);
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player3health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), Color.White);
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "HEALTH         : " + saveData.player4health,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.25f)), Color.White);
                        }

                        

                        // Max health follows the same pattern one row lower, at 0.3.
                        if (manager.currentOutfitItem == 3)
                        {
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player1maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player2maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player3maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player4maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), new Color(0, 255, 0, 255));
                        }
                        else
                        {
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player1maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), Color.White);
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player2maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), Color.White);
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player3maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), Color.White);
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "MAX HEALTH  : " + saveData.player4maxHealth,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.3f)), Color.White);
                        }

                        // The weapon name comes from p.weapon: 1 shotgun, 2 assault rifle, 3
                        // shockgun, 4 laser rifle, 5 plasma rifle, the same numbering the upgrade
                        // list and HUD use. Any other number leaves the row empty.
                        if (manager.currentOutfitItem == 4)
                        {
                            if (p.weapon == 1)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : SHOTGUN",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), new Color(0, 255, 0, 255));
                            if (p.weapon == 2)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : ASSAULT RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), new Color(0, 255, 0, 255));
                            if (p.weapon == 3)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : SHOCKGUN",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), new Color(0, 255, 0, 255));
                            if (p.weapon == 4)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : LASER RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), new Color(0, 255, 0, 255));
                            if (p.weapon == 5)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : PLASMA RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), new Color(0, 255, 0, 255));


                        }
                        else
                        {
                            // Plain white copy of the weapon row when item 4 is not highlighted.
                            if (p.weapon == 1)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : SHOTGUN",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), Color.White);
                            if (p.weapon == 2)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : ASSAULT RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), Color.White);
                            if (p.weapon == 3)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : SHOCKGUN",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), Color.White);
                            if (p.weapon == 4)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : LASER RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), Color.White);
                            if (p.weapon == 5)
                                spriteBatch.DrawString(spriteFont1, "WEAPON         : PLASMA RIFLE",
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.35f)), Color.White);
                        }


                        // Ammo is stored per unit as an array indexed by weapon number, so the
                        // count shown is for the equipped weapon only. For example, with
                        // player2.weapon equal to 3 the row shows saveData.player2ammo[3].
                        if (manager.currentOutfitItem == 5)
                        {
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player1ammo[player1.weapon],
                                    new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), new Color(0, 255, 0, 255));
                             if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player2ammo[player2.weapon],
                                    new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), new Color(0, 255, 0, 255));
                          if (manager.selectedPlayer == 3)
                                 spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player3ammo[player3.weapon],
                                    new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player4ammo[player4.weapon],
                                    new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), new Color(0, 255, 0, 255));
                        
                        }
                        else
                        {
                            // White copy of the ammo row, indexed the same way.
                            if(manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player1ammo[player1.weapon],
                                 new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), Color.White);
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player2ammo[player2.weapon],
                                 new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), Color.White);
                         if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player3ammo[player3.weapon],
                                 new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), Color.White);
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "AMMO            : " + saveData.player4ammo[player4.weapon],
                                 new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.4f)), Color.White);
                        }

                        // Medikit count per unit, green when item 6 is highlighted.
                        if (manager.currentOutfitItem == 6)
                        {
                            if(manager.selectedPlayer == 1)
                            spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player1smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player2smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player3smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), new Color(0, 255, 0, 255));
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player4smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), new Color(0, 255, 0, 255));
                        }
                        else
                        {
                            if (manager.selectedPlayer == 1)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player1smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), Color.White);
                            if (manager.selectedPlayer == 2)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player2smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), Color.White);
                            if (manager.selectedPlayer == 3)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player3smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), Color.White);
                            if (manager.selectedPlayer == 4)
                                spriteBatch.DrawString(spriteFont1, "MEDIKITS      : " + saveData.player4smallMedikits,
                                new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.45f)), Color.White);
                        }

                        // Time units are always light gray. No currentOutfitItem value highlights
                        // this row and no price hint exists for it, so it reads as display only.
                        if(manager.selectedPlayer == 1)
                            spriteBatch.DrawString(spriteFont1, "TIME-UNITS   : " + saveData.player1maxTimeUnits,
                        new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.5f)), Color.LightGray);
                        if (manager.selectedPlayer == 2)
                            spriteBatch.DrawString(spriteFont1, "TIME-UNITS   : " + saveData.player2maxTimeUnits,
                        new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.5f)), Color.LightGray);
                        if (manager.selectedPlayer == 3)
                            spriteBatch.DrawString(spriteFont1, "TIME-UNITS   : " + saveData.player3maxTimeUnits,
                        new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.5f)), Color.LightGray);
                        if (manager.selectedPlayer == 4)
                            spriteBatch.DrawString(spriteFont1, "TIME-UNITS   : " + saveData.player4maxTimeUnits,
                        new Vector2((int)(screenWidth * manager.outFitPosition), (int)(screenHeight * 0.5f)), Color.LightGray);





                    }

                }


                
                // Shared overlay, queued after all the outfit text.
                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);

                }
                spriteBatch.End();


            }// Outfit

            // Battlefield. 3D models are drawn first, then an additive sprite pass that tests
            // against the models' depth, then a 2D HUD pass. The HUD batch comes after the 3D work
            // so it overlays it, and the curtain is the last HUD sprite so fades cover the HUD
            // too.
            if (manager.GameState == "Gameplay")
            {
                
                
                //background 

                drawSkyBox();






                // Draw Terrain
     
                for (int i = -150; i < 150; i+=20)
                {
                    
                    // Terrain is a grid of tile positions from -150 to 130 in steps of 20 on X and
                    // Z, which gives 15 by 15 = 225 positions. Each tile is drawn at scale 20, the
                    // same as the step.
                    for (int j = -150; j < 150; j+=20)
                    {
                        // A tile is drawn only if its position lies within manager.fogEnd + 20 of
                        // the camera, measured on the ground plane using camera X and Z and
                        // ignoring height. The extra 20 is one grid step: with fogEnd 60, a tile
                        // centred 75 units away is still drawn.
                        if(Vector2.Distance(new Vector2(manager.currentCameraPosition.X,manager.currentCameraPosition.Z),new Vector2(i,j))< manager.fogEnd + 20)
                        {
                             // Terrain tiles pass true for the last argument, as foliage and enemy
                             // units do, while bullets and pointers pass false.
                             DrawStandardModel(MODscenario[0], new Vector3(i,0, j), 0,  0, 0, 20,true);
                        }
                   
                    }
                    
                }




                        //draw foliage
                foreach( Foliage foliage in myFoliageList)
                {

                    // Foliage uses the same ground-plane distance test but with no margin, so
                    // plants are culled exactly at fogEnd. The type field indexes MODfoliage, and
                    // rotY and scale vary per plant.
                    if (Vector2.Distance(new Vector2(manager.currentCameraPosition.X, manager.currentCameraPosition.Z), new Vector2(foliage.position.X, foliage.position.Z)) < manager.fogEnd)
                    {
                       DrawStandardModel(MODfoliage[foliage.type], foliage.position, 0, foliage.rotY, 0, foliage.scale,true);
                    }
                }





                //draw bullets
                foreach (PlayerBullet pb in myPlayerBulletList)
                {
                    // Player bullets are not distance-culled. Only types 2 and 4 get a model in
                    // this loop: type 2 uses MODminiGun lowered 1.7 units below the bullet, and
                    // type 4 uses MODlaser at the bullet's own position. Both are drawn at scale
                    // 3, with the bullet's direction in the same angle slot foliage uses for rotY.
                    if (pb.type == 2)
                        DrawStandardModel(MODminiGun, new Vector3(pb.position.X, pb.position.Y - 1.7f,pb.position.Z), 0, pb.direction, 0, 3,false);
                    if (pb.type == 4)
                        DrawStandardModel(MODlaser, new Vector3(pb.position.X, pb.position.Y, pb.position.Z), 0, pb.direction, 0, 3, false);
                }

                // Enemy bullets are culled at fogEnd on the ground plane, unlike player bullets.
                // They use the same type-to-model mapping and the same offsets.
                foreach (EnemyBullet eb in myEnemyBulletList)
                {
                    if (Vector2.Distance(new Vector2(manager.currentCameraPosition.X, manager.currentCameraPosition.Z), new Vector2(eb.position.X, eb.position.Z)) < manager.fogEnd)
                    {
                        if (eb.type == 2)
                            DrawStandardModel(MODminiGun, new Vector3(eb.position.X, eb.position.Y - 1.7f, eb.position.Z), 0, eb.direction, 0, 3, false);
                        if (eb.type == 4)
                            DrawStandardModel(MODlaser, new Vector3(eb.position.X, eb.position.Y, eb.position.Z), 0, eb.direction, 0, 3, false);
                    }
                }

                //draw players
                foreach (Player p in myPlayerList)
                {
                    // Players are drawn through drawFollowModel with their serial instead of a
                    // position. Once isAlive is false, the death model array replaces the normal
                    // one. p.frame indexes whichever array is chosen, so it must be valid for
                    // both.
                    if(p.isAlive) 
                    drawFollowModel(MODplayer[p.frame], p.rotation, p.scale, p.serial);
                    if (!p.isAlive)
                        drawFollowModel(MODplayerDeath[p.frame], p.rotation, p.scale, p.serial);

                    // For the selected unit, coloured pointer models are stacked above it at
                    // heights 1.3, 1.2, 1.1 and 1.0 so they do not overlap. Each unit skips one
                    // colour (serial 4 skips blue, 2 red, 3 yellow, 1 green), so three pointers
                    // show at a time. Their angles come from manager fields.
                    if (p.serial == manager.selectedPlayer)
                    {
                        if(p.serial != 4)
                        DrawStandardModel(MODpointerBlue, new Vector3(p.position.X, 1.3f, p.position.Z), 0, manager.bluePointer, 0, 0.5f, false);
                        if (p.serial != 2)
                        DrawStandardModel(MODpointerRed, new Vector3(p.position.X, 1.2f, p.position.Z), 0, manager.redPointer, 0, 0.5f, false);
                        if (p.serial != 3)
                        DrawStandardModel(MODpointerYellow, new Vector3(p.position.X, 1.1f, p.position.Z), 0, manager.yellowPointer, 0, 0.5f, false);
                        if (p.serial != 1)
                        DrawStandardModel(MODpointerGreen, new Vector3(p.position.X, 1f, p.position.Z), 0, manager.greenPointer, 0, 0.5f, false);
                    }
                }

                // Enemy units reuse the player model arrays and are culled at fogEnd like foliage.
                // Units with isAlive false can still be in the list, and they are drawn with the
                // death models at unit.frame.
                foreach (EnemyUnit unit in myEnemyUnitList)
                {
                    if (Vector2.Distance(new Vector2(manager.currentCameraPosition.X, manager.currentCameraPosition.Z), new Vector2(unit.position.X, unit.position.Z)) < manager.fogEnd)
                    {
                        if(unit.isAlive)
                        DrawStandardModel(MODplayer[unit.frame], unit.position, 0, unit.rotation, 0, unit.scale,true);
                        if(!unit.isAlive)
                            DrawStandardModel(MODplayerDeath[unit.frame], unit.position, 0, unit.rotation, 0, unit.scale, true);
                    }

                }
                
                // Additive pass: each sprite adds its colour to what is behind it. DepthRead tests
                // against the depth the models wrote without writing new depth, so these sprites
                // can be hidden by nearer models but never hide each other. CullNone keeps them
                // visible from either side, and basicEffect is used in place of the default sprite
                // shader.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive, null, DepthStencilState.DepthRead, RasterizerState.CullNone, basicEffect);


                // All of these helpers queue into the batch opened just above, so none of them may
                // call Begin or End on spriteBatch themselves; a second Begin while a batch is
                // open throws.
                drawPointSprites();
                drawPlayerBullets();
                drawEnemyBullets();
                drawAfterEffects();

                draw3Dtext();


                // Fog is queued last in this additive batch, after the bullets, effects and 3D
                // text.
                drawFog();
                   

                // This batch must be ended before the HUD batch begins, because only one Begin can
                // be open at a time.
                spriteBatch.End();










                // HUD batch: screen-space sprites with straight alpha. The fade texture goes first
                // at alpha 180 of 255, so every HUD element after it sits on top of it.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXfade, new Rectangle(0, 0, screenWidth,screenHeight), new Color( 255,255,255,180));
                

                //HUD
                //player health bar

                if(manager.selectedPlayer == 1)
                {
                    // Health bar. A black frame 2 pixels larger on every side is drawn first, then
                    // the green fill at 2 pixels per health point. With max health 100 and health
                    // 60, the frame is 204 pixels wide and the fill 120. At a height of 720 the
                    // frame is (int)(14.4 + 4) = 18 pixels tall and the fill 14. The position
                    // comes from saveData.HUDhealthPos as screen fractions.
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * saveData.HUDhealthPos.Y - 2), saveData.player1maxHealth * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * saveData.HUDhealthPos.Y), saveData.player1health *2, (int)(screenHeight * 0.02f)), Color.Green);

                    // The time-unit bar sits 0.025 of the height below the health bar, 18 pixels
                    // at 720, with the same frame-and-fill sizing. It reads maxTimeUnits and
                    // timeUnits from the live player object rather than from saveData.
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f) - 2), player1.maxTimeUnits * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f)), player1.timeUnits *2, (int)(screenHeight * 0.02f)), Color.Orange);
                }
                // Units 2 to 4 repeat the same four bars with their own fields. Only one block
                // runs per frame, since selectedPlayer holds a single value.
                if (manager.selectedPlayer == 2)
                {
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * saveData.HUDhealthPos.Y - 2), saveData.player2maxHealth * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * saveData.HUDhealthPos.Y), saveData.player2health *2, (int)(screenHeight * 0.02f)), Color.Green);

                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f) - 2), player2.maxTimeUnits * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f)), player2.timeUnits *2, (int)(screenHeight * 0.02f)), Color.Orange);
                }
                if (manager.selectedPlayer == 3)
                {
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * saveData.HUDhealthPos.Y - 2), saveData.player3maxHealth * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * saveData.HUDhealthPos.Y), saveData.player3health*2, (int)(screenHeight * 0.02f)), Color.Green);

                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f) - 2), player3.maxTimeUnits * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f)), player3.timeUnits*2, (int)(screenHeight * 0.02f)), Color.Orange);
                }
                if (manager.selectedPlayer == 4)
                {
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * saveData.HUDhealthPos.Y - 2), saveData.player4maxHealth * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * saveData.HUDhealthPos.Y), saveData.player4health *2, (int)(screenHeight * 0.02f)), Color.Green);

                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X - 2), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f) - 2), player4.maxTimeUnits * 2 + 4, (int)(screenHeight * 0.02f + 4)), Color.Black);
                    spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y + 0.025f)), player4.timeUnits *2, (int)(screenHeight * 0.02f)), Color.Orange);
                }
                //draw state of player


                if (manager.selectedPlayer == 1)
                {
                    // Status text sits 0.085 of the height above the health bar. The ?? guard
                    // passes an empty string when state is null, because SpriteBatch.DrawString
                    // does not accept a null string.
                    spriteBatch.DrawString(spriteFont1, player1.state ?? "", new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.085f))), Color.White);

                    // The weapon and ammo line sits 0.055 above the bar and reads the ammo slot
                    // for the equipped weapon number, 1 to 5. Here the laser is labelled just
                    // LASER.
                    if (player1.weapon == 1)
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN " + saveData.player1ammo[1].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player1.weapon == 2)
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE " + saveData.player1ammo[2].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player1.weapon == 3)
                        spriteBatch.DrawString(spriteFont1, "SHOCKGUN " + saveData.player1ammo[3].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player1.weapon == 4)
                        spriteBatch.DrawString(spriteFont1, "LASER " + saveData.player1ammo[4].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player1.weapon == 5)
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE " + saveData.player1ammo[5].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                }
                // Units 2, 3 and 4 repeat the status and weapon lines with their own player field
                // and ammo array.
                if (manager.selectedPlayer == 2)
                {
                    spriteBatch.DrawString(spriteFont1, player2.state ?? "", new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.085f))), Color.White);

                    if (player2.weapon == 1)
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN " + saveData.player2ammo[1].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player2.weapon == 2)
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE " + saveData.player2ammo[2].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player2.weapon == 3)
                        spriteBatch.DrawString(spriteFont1, "SHOCKGUN " + saveData.player2ammo[3].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player2.weapon == 4)
                        spriteBatch.DrawString(spriteFont1, "LASER " + saveData.player2ammo[4].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player2.weapon == 5)
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE " + saveData.player2ammo[5].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                }
                if (manager.selectedPlayer == 3)
                {
                    spriteBatch.DrawString(spriteFont1, player3.state ?? "", new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.085f))), Color.White);

                    if (player3.weapon == 1)
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN " + saveData.player3ammo[1].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player3.weapon == 2)
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE " + saveData.player3ammo[2].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player3.weapon == 3)
                        spriteBatch.DrawString(spriteFont1, "SHOCKGUN " + saveData.player3ammo[3].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player3.weapon == 4)
                        spriteBatch.DrawString(spriteFont1, "LASER " + saveData.player3ammo[4].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player3.weapon == 5)
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE " + saveData.player3ammo[5].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                }
                if (manager.selectedPlayer == 4)
                {
                    spriteBatch.DrawString(spriteFont1, player4.state ?? "", new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.085f))), Color.White);

                    if (player4.weapon == 1)
                        spriteBatch.DrawString(spriteFont1, "SHOTGUN " + saveData.player4ammo[1].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player4.weapon == 2)
                        spriteBatch.DrawString(spriteFont1, "ASSAULT RIFLE " + saveData.player4ammo[2].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player4.weapon == 3)
                        spriteBatch.DrawString(spriteFont1, "SHOCKGUN " + saveData.player4ammo[3].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player4.weapon == 4)
                        spriteBatch.DrawString(spriteFont1, "LASER " + saveData.player4ammo[4].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                    if (player4.weapon == 5)
                        spriteBatch.DrawString(spriteFont1, "PLASMA RIFLE " + saveData.player4ammo[5].ToString(), new Vector2((int)(screenWidth * saveData.HUDhealthPos.X), (int)(screenHeight * (saveData.HUDhealthPos.Y - 0.055f))), Color.White);
                }

               

                // Enemy count bar at (0.1, 0.1), 10 pixels per entry in myEnemyUnitList and framed
                // in black like the health bar. It counts every entry, alive or not. For example,
                // 12 entries give a 120-pixel fill inside a 124-pixel frame.
                spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * 0.1f) - 2, (int)(screenHeight * 0.1f) - 2, (myEnemyUnitList.Count) * 10 + 4, (int)(screenHeight * 0.02f) + 4), Color.Black);
                // The fill colour is taken from manager.progressBar instead of a fixed colour.
                spriteBatch.Draw(TEXhealthBar, new Rectangle((int)(screenWidth * 0.1f), (int)(screenHeight * 0.1f), (myEnemyUnitList.Count) * 10, (int)(screenHeight * 0.02f)), manager.progressBar);




                //other players list

                foreach (Player p in myPlayerList)
                {
                    // One status line per unit, in drawCentered slot serial + 10 (11 to 14).
                    // Priority is lost in red, then under attack in orange, then out of ammo in
                    // yellow when the equipped weapon's count is zero or below. A live, unattacked
                    // unit with ammo gets no line.
                    if (p.isAlive == false)
                        drawCentered("UNIT LOST!", screenWidth, screenHeight, 0,p.serial + 10, Color.Red, spriteFont1, spriteBatch);
                    else if (p.isUnderAttack && p.isAlive)
                        drawCentered("UNIT IS UNDER ATTACK!", screenWidth, screenHeight, 0,p.serial + 10, Color.Orange, spriteFont1, spriteBatch);
                    else
                    {
                        // Each unit's ammo lives in its own saveData array, so serial picks the
                        // array and p.weapon picks the index.
                        if(p.serial == 1 && saveData.player1ammo[p.weapon] <=0)
                            drawCentered("UNIT IS OUT OF AMMO!", screenWidth, screenHeight, 0,p.serial + 10, Color.Yellow, spriteFont1, spriteBatch);
                        if (p.serial == 2 && saveData.player2ammo[p.weapon] <= 0)
                            drawCentered("UNIT IS OUT OF AMMO!", screenWidth, screenHeight, 0, p.serial + 10, Color.Yellow, spriteFont1, spriteBatch);
                        if (p.serial == 3 && saveData.player3ammo[p.weapon] <= 0)
                            drawCentered("UNIT IS OUT OF AMMO!", screenWidth, screenHeight, 0, p.serial + 10, Color.Yellow, spriteFont1, spriteBatch);
                        if (p.serial == 4 && saveData.player4ammo[p.weapon] <= 0)
                            drawCentered("UNIT IS OUT OF AMMO!", screenWidth, screenHeight, 0, p.serial + 10, Color.Yellow, spriteFont1, spriteBatch);


                    }
                        
                }

                // The ping notice shows while pingMessageTimer is below pingMessageThreshold; this
                // method only reads the timer and never advances it. The text reflects
                // saveData.pingOn at draw time.
                if (manager.pingMessageTimer < manager.pingMessageThreshold)
                {
                    if (saveData.pingOn)
                        drawCentered("AUDIBLE PING ENABLED", screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);
                    if (!saveData.pingOn)
                        drawCentered("PING MUTED", screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);
                }

                //turn indicator
                if(manager.gameTurn == 2)
                {
                    // During gameTurn 2 the whole screen gets a tinted loading texture. It is
                    // fully opaque red while enemies are not attacking, so their moves are hidden,
                    // and red at alpha 100 while they attack, so the field shows through. During
                    // gameTurn 1 a translucent orange arrow is drawn instead, rotated about the
                    // screen centre by the current player rotation.
                    if (!manager.enemyAttacking)
                    {
                        spriteBatch.Draw(TEXloadingScreen, new Rectangle(0, 0, screenWidth,screenHeight), Color.Red);


                        drawCentered("ENEMY MOVEMENT HIDDEN", screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);

                    }
                    if (manager.enemyAttacking)
                    {
                        // Alpha 100 of 255 lets roughly 60 percent of the battlefield show through
                        // the red.
                        spriteBatch.Draw(TEXloadingScreen, new Rectangle(0, 0, screenWidth, screenHeight), new Color (255,0,0,100));
                        drawCentered("ENEMIES TURN", screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);

                    }
                }
                //arrow front
                if (manager.gameTurn == 1)
                    spriteBatch.Draw(TEXradarTarget, new Vector2(screenWidth / 2, screenHeight / 2), null, new Color(255,165,0,100), manager.currentPlayerRotation + 1.56f, new Vector2(25, -200), 2, SpriteEffects.None, 0);




                //Mission complete message
                if (manager.winCondition == 1)
                {
                    // A won mission is advanced by Draw itself, one step per frame. gameTurn is
                    // forced to 1, the TEXcomplete banner is drawn at screen centre with origin
                    // (350,50), and it grows by 0.02 scale per frame while the curtain alpha rises
                    // by 3. Whichever passes its limit first (scale above 2, or alpha at 255)
                    // switches GameState to Debriefing with an opaque curtain. If both start at 0,
                    // the curtain wins after 85 frames (3 × 85 = 255), against about 101 for the
                    // scale.
                    manager.gameTurn = 1;
                    spriteBatch.Draw(TEXcomplete, new Vector2(screenWidth / 2, screenHeight / 2), null, Color.White, 0, new Vector2(350, 50), manager.winConditionScale, SpriteEffects.None, 0);
                    // The step is per drawn frame, so the sequence takes longer in real time when
                    // frames are slower.
                    manager.winConditionScale += 0.02f;
                    if (manager.winConditionScale > 2)
                    {
                        manager.GameState = "Debriefing";
                        manager.curtainColor.A = 255;
                    }

                    if (manager.curtainColor.A < 255)
                        manager.curtainColor.A += 3;
                    
                        
                    // Once the curtain is opaque, GameState becomes Debriefing, and the Debriefing
                    // branch earlier in this method draws that screen from the next frame on.
                    if (manager.curtainColor.A >= 255)
                    {
                        manager.GameState = "Debriefing";
                        manager.curtainColor.A = 255;
                    }
                    

                }

                //mission failed

                if (manager.winCondition == 2)
                {
                    // A failed mission runs the same sequence with TEXfailed in place of
                    // TEXcomplete. Both blocks only raise winConditionScale and the curtain alpha
                    // here and never lower them.
                    manager.gameTurn = 1;
                    spriteBatch.Draw(TEXfailed, new Vector2(screenWidth / 2, screenHeight / 2), null, Color.White, 0, new Vector2(350, 50), manager.winConditionScale, SpriteEffects.None, 0);
                    manager.winConditionScale += 0.02f;
                    if (manager.winConditionScale > 2)
                    {
                        manager.GameState = "Debriefing";
                        manager.curtainColor.A = 255;
                    }

                    if (manager.curtainColor.A < 255)
                        manager.curtainColor.A += 3;


                    if (manager.curtainColor.A >= 255)
                    {
                        manager.GameState = "Debriefing";
                        manager.curtainColor.A = 255;
                    }


                }

               

                // Pause overlay: a 150-alpha black curtain, the horizontal fade and the controls
                // picture over the paused field, plus Continue and Abort Mission in slots 1 and 2.
                // It is queued after the end banners, so it covers them when both apply.
                if (manager.gamePaused)
                {

                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight),new Color (0,0,0,150));
                    spriteBatch.Draw(TEXfadeH, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);

                    spriteBatch.Draw(TEXcontrols, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);


                    drawCentered("Continue", screenWidth, screenHeight, 0f, 1,Color.White, spriteFont1, spriteBatch);
                    drawCentered("Abort Mission", screenWidth, screenHeight, 0f, 2,Color.White, spriteFont1, spriteBatch);





                }




                // The fade curtain is the last HUD sprite, so a fade covers the field, the HUD and
                // the pause screen alike.
                if (manager.curtainColor.A > 0)
                {
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                }
                spriteBatch.End();







            }// Gameplay

            // Introduction draws in three batches because blend state is fixed per Begin: the
            // backdrop with straight alpha, then the text with AlphaBlend, then the usual overlay
            // with straight alpha again.
            if (manager.GameState == "Introduction")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXbackgroundScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);

                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null);

                // The text is drawn twice: first in black, offset 2 pixels right and down as a
                // shadow, then in manager.introGameTextColor at introTextPosition. The shadow must
                // be drawn first so the coloured copy lands on top.
                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X + 2, manager.introTextPosition.Y + 2), Color.Black);
                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X, manager.introTextPosition.Y), manager.introGameTextColor);


                spriteBatch.End();

                // The overlay gets its own batch after the text, so the curtain and grain cover
                // the text too.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }
                spriteBatch.End();



            }// Introduction

            // Unlocked announces a weapon by saveData.level: 1 shotgun, 2 assault rifle, 4
            // shock-gun, 7 laser rifle, 10 plasma rifle. Any other level shows only the Continue
            // label over the blue-tinted backdrop.
            if (manager.GameState == "Unlocked")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);



                spriteBatch.Draw(TEXloadingScreen, new Rectangle(0, 0, screenWidth, screenHeight), new Color(50, 50, 255, 255));

                if(saveData.level ==1)
                    drawCentered("Shotgun is available", screenWidth, screenHeight, 0.45f,0, Color.White, spriteFont1, spriteBatch);
                if(saveData.level == 2)
                    drawCentered("Assault Rifle is available", screenWidth, screenHeight, 0.45f,0, Color.White, spriteFont1, spriteBatch);
                if (saveData.level == 4)
                    drawCentered("Shock-gun is available", screenWidth, screenHeight, 0.45f,0, Color.White, spriteFont1, spriteBatch);
                if (saveData.level == 7)
                    drawCentered("Laser Rifle is available", screenWidth, screenHeight, 0.45f, 0, Color.White, spriteFont1, spriteBatch);
                if (saveData.level == 10)
                    drawCentered("Plasma Rifle is available", screenWidth, screenHeight, 0.45f,0, Color.White, spriteFont1, spriteBatch);

                // The overlay is queued after Continue on this screen, so the curtain darkens the
                // label along with everything else.
                drawCentered("Continue", screenWidth, screenHeight, 0f, 1,Color.White, spriteFont1, spriteBatch);

                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }

                spriteBatch.End();



            }// Unlocked

            // Controls screen: the backdrop, a fade and the controls picture, then the overlay.
            // Unlike the other screens, the START GAME label is queued after the overlay, so the
            // curtain and scratches lie under it and it stays readable during a fade.
            if (manager.GameState == "Controls")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);



                spriteBatch.Draw(TEXbackgroundScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                spriteBatch.Draw(TEXfade, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);
                spriteBatch.Draw(TEXcontrols, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);


                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }

                drawCentered("START GAME", screenWidth, screenHeight, 0f,1, Color.White, spriteFont1, spriteBatch);

                spriteBatch.End();



            }// controls

            // LoseGame uses the same three-batch layout as Introduction and reads the same
            // manager.introGameText fields, so it shows whatever text, colour and position manager
            // holds at that time.
            if (manager.GameState == "LoseGame")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXbackgroundScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);

                spriteBatch.End();

                // A separate AlphaBlend batch for the shadowed text, as on the Introduction
                // screen.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null);

                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X + 2, manager.introTextPosition.Y + 2), Color.Black);
                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X, manager.introTextPosition.Y), manager.introGameTextColor);


                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }
                spriteBatch.End();



            }// Lose Game

            // WinGame is drawn exactly like LoseGame and Introduction, reading the same manager
            // text fields.
            if (manager.GameState == "WinGame")
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXbackgroundScreen, new Rectangle(0, 0, screenWidth, screenHeight), Color.White);

                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, null, null, null);

                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X + 2, manager.introTextPosition.Y + 2), Color.Black);
                spriteBatch.DrawString(spriteFont1, manager.introGameText, new Vector2(manager.introTextPosition.X, manager.introTextPosition.Y), manager.introGameTextColor);


                spriteBatch.End();

                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                foreach (Noise n in myNoiseList)
                {
                    spriteBatch.Draw(TEXnoise, n.position, null, n.color, 0, new Vector2(50, 50), 3, SpriteEffects.None, 0);
                }
                if (manager.curtainColor.A > 0)
                    spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), manager.curtainColor);
                foreach (Scratches scratch in myScratchesList)
                {
                    spriteBatch.Draw(TEXscratch[scratch.type], scratch.position, null, scratch.color, scratch.rotation, scratch.origin, scratch.scale, SpriteEffects.None, 0);
                }
                spriteBatch.End();



            }// Win Game

            // The saving and loading overlays are tested apart from GameState, so they sit over
            // whatever screen was drawn above. Each uses its own batch with a 150-alpha black wash
            // and a label at half height. If both flags are set, LOADING is drawn over SAVING.
            if (manager.savingGame)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), new Color( 0,0,0,150));

                    drawCentered("SAVING...", screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);

                spriteBatch.End();

            }

            // The loading overlay follows the same pattern as saving and is queued after it.
            if (manager.loadingGame)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied, null, null, null);

                spriteBatch.Draw(TEXcurtain, new Rectangle(0, 0, screenWidth, screenHeight), new Color(0, 0, 0, 150));

                drawCentered("LOADING...",screenWidth, screenHeight, 0.5f,0, Color.White, spriteFont1, spriteBatch);

                spriteBatch.End();

            }

            // base.Draw lets the framework draw its registered components after the whole scene
            // built above.
            base.Draw(gameTime);

   

        }// draw
    }
}
