/*
 * Draws the game's camera-relative sprites and floating 3D text, word-wraps story text, draws menu
 * labels beside button icons, plays sounds whose volume depends on distance and that also alert
 * enemies, and refreshes weapon stats from save data. Every draw method turns a world position
 * into view space with the camera view matrix followed by a Y flip, then uses X and Y as the
 * sprite position and Z as the layer depth. The draw methods call spriteBatch.Draw and DrawString
 * but never Begin or End, so the caller must wrap them in a sprite batch. They share camera,
 * basicEffect, spriteBatch, the game lists, manager and saveData with the rest of the class.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

namespace ParticleEngine
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        // method to draw particle system after effects
        public void drawAfterEffects()
        {
            // The scale (1, -1, 1) mirrors Y after the view transform, because XNA applies row
            // vectors left to right, so view then flip. For example, a point at view-space (2, 3,
            // -10) becomes (2, -3, -10), which lines up with sprite space, where Y grows downward.
            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);

            foreach (AfterEffect ae in myAfterEffectList)
            {
                // The projected position is stored back on the effect and overwritten on every
                // call. The basicEffect settings below do not depend on the effect being drawn, so
                // each pass leaves basicEffect in the same state.
                ae.convertedPosition = Vector3.Transform(ae.position, camera.viewMatrix * scaleMatrix);
                // the 3D world set from the updated camera
                basicEffect.World = scaleMatrix;
                // default View won't work here I guess as we're inverting Z
                basicEffect.View = Matrix.Identity;
                // Projection world from updated camera
                basicEffect.Projection = camera.projectionMatrix;

                // Types 1 to 6 each draw the effect's own texture, color, rotation and origin. A
                // type outside 1 to 6 gets a converted position but draws nothing.
                if (ae.type == 1)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                    null, ae.color, ae.rotation, ae.origin, ae.scale, SpriteEffects.None, ae.convertedPosition.Z);
                }

                if (ae.type == 2)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                    null, ae.color, ae.rotation, ae.origin, ae.scale, SpriteEffects.None, ae.convertedPosition.Z);
                }

                if (ae.type == 3)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                     null, ae.color, ae.rotation, ae.origin, ae.scale, SpriteEffects.None, ae.convertedPosition.Z);
                }

                // Only type 4 is enlarged. Its scale is multiplied by 1.5, so an effect with scale
                // 2 is drawn at 3.
                if (ae.type == 4)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                    null, ae.color, ae.rotation, ae.origin, ae.scale * 1.5f, SpriteEffects.None, ae.convertedPosition.Z);
                }

                if (ae.type == 5)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                    null, ae.color, ae.rotation, ae.origin, ae.scale, SpriteEffects.None, ae.convertedPosition.Z);
                }

                if (ae.type == 6)
                {
                    spriteBatch.Draw(ae.texture, new Vector2(ae.convertedPosition.X, ae.convertedPosition.Y),
                    null, ae.color, ae.rotation, ae.origin, ae.scale, SpriteEffects.None, ae.convertedPosition.Z);
                }
            }
        }

        // method to draw particle system point sprites
        public void drawPointSprites()
        {
            // Uses the same view-then-flip projection as the after effects. For point sprites, the
            // texture depends on the type and the animation frame rather than on the sprite's own
            // texture, except for health bars.
            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);
            foreach (PointSprite ps in myPointSpriteList)
            {
                // health bar draw patterns
                if (ps.type == 21)
                {
                    // Health-bar types 21 to 24 are moved onto players 1 to 4 on every draw, 3.2
                    // units above the player. The stored position itself changes, so the bar
                    // follows its player without any separate update step.
                    ps.position.X = player1.position.X;
                    ps.position.Y = player1.position.Y + 3.2f;
                    ps.position.Z = player1.position.Z;
                }
                if (ps.type == 22)
                {
                    ps.position.X = player2.position.X;
                    ps.position.Y = player2.position.Y + 3.2f;
                    ps.position.Z = player2.position.Z;
                }
                if (ps.type == 23)
                {
                    ps.position.X = player3.position.X;
                    ps.position.Y = player3.position.Y + 3.2f;
                    ps.position.Z = player3.position.Z;
                }
                if (ps.type == 24)
                {
                    ps.position.X = player4.position.X;
                    ps.position.Y = player4.position.Y + 3.2f;
                    ps.position.Z = player4.position.Z;
                }

                // The projection runs after the health-bar snap, so a bar uses its player's
                // position from this frame rather than the previous one.
                ps.convertedPosition = Vector3.Transform(ps.position, camera.viewMatrix * scaleMatrix);
                // the 3D world set from the updated camera
                basicEffect.World = scaleMatrix;
                // default View won't work here I guess as we're inverting Z
                basicEffect.View = Matrix.Identity;
                // Projection world from updated camera
                basicEffect.Projection = camera.projectionMatrix;

                // health bar draw
                if (ps.type == 21 || ps.type == 22 || ps.type == 23 || ps.type == 24)
                    spriteBatch.Draw(ps.texture, new Vector2(ps.convertedPosition.X, ps.convertedPosition.Y),
                    null, Color.White, 0.0f, ps.origin, ps.scale, SpriteEffects.None, ps.convertedPosition.Z);

                // plasma animations
                if (ps.type == 10)
                {
                    // Animated types index a texture array by ps.frame, so frame must stay within
                    // that array's length or the draw throws. Health bars ignore ps.color and
                    // rotation and use white and zero instead. Types that are neither a health bar
                    // nor 1, 2 or 10 are projected but not drawn.
                    spriteBatch.Draw(TEXplasma[ps.frame], new Vector2(ps.convertedPosition.X, ps.convertedPosition.Y),
                    null, ps.color, 0.0f, ps.origin, ps.scale, SpriteEffects.None, ps.convertedPosition.Z);
                }

                // muzzle flash animations
                if (ps.type == 2)
                {
                    spriteBatch.Draw(TEXmuzzleFlash[ps.frame], new Vector2(ps.convertedPosition.X, ps.convertedPosition.Y),
                    null, ps.color, 0.0f, ps.origin, ps.scale, SpriteEffects.None, ps.convertedPosition.Z);
                }

                // explosion animations
                if (ps.type == 1)
                {
                    spriteBatch.Draw(TEXpsExplode[ps.frame], new Vector2(ps.convertedPosition.X, ps.convertedPosition.Y),
                    null, ps.color, 0.0f, ps.origin, ps.scale, SpriteEffects.None, ps.convertedPosition.Z);
                }
            }
        }

        // method to draw 3d text
        public void draw3Dtext()
        {
            // Each damage number is centered on its projected point, using half its measured size
            // as the origin. For example, text measuring 30 by 20 gets origin (15, 10). The 0.01
            // scale shrinks font pixels to view-space units, so a 40-pixel-wide number spans 0.4
            // units. Only myDamageList is drawn here.
            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);
            // going to do damage indicators first ...
            foreach (Damage dg in myDamageList)
            {
                // this we need to center some text
                Vector2 fontOrigin = spriteFont1.MeasureString("" + dg.number) / 2;
                // damage location
                Vector3 convertedPosition = Vector3.Transform(dg.position, camera.viewMatrix * scaleMatrix);

                // the 3D world set from the updated camera
                basicEffect.World = scaleMatrix;
                // default View won't work here I guess as we're inverting Z
                basicEffect.View = Matrix.Identity;
                // Projection world from updated camera
                basicEffect.Projection = camera.projectionMatrix;
                // draw
                spriteBatch.DrawString(spriteFont1, "" + (dg.number),  // text
                    new Vector2(convertedPosition.X, convertedPosition.Y), // position
                    dg.color, // color 
                    0.0f,
                    fontOrigin, // origin
                    0.01f, // scale
                    SpriteEffects.None,
                    convertedPosition.Z); // Z depth
            }
        }

        /// <summary>
        /// Chooses one of three fixed passages and stores the wrapped result in
        /// manager.introGameText. Type 1 is the opening story, type 2 the win text and type 3 the
        /// loss text; any other value leaves introGameText unchanged. The wrap width is screenWidth
        /// minus 400, so a 1280 screen wraps at 880 pixels.
        /// </summary>
        public void parseText(int type)
        {
            // In the passages, "# #" makes a paragraph break. The first "#" ends the current line
            // and the second ends an empty line, which leaves a blank line between paragraphs.
            if (type == 1)
                manager.introGameText =
                parseText("IT IS THE YEAR 2052... " +
                    "# # ON THE FAR SIDE OF THE GALAXY, AN ALIEN RACE IS LOCKED IN CIVIL WAR. FOR OVER A CENTURY, THIS RACE HAS CONDUCTED EXPERIMENTS ON MANKIND, ABDUCTING PEOPLE WHILE THEY SLEEP, AND RETURNING THEM TO BED AMNESTIC WITH ONLY FRAGMENTED MEMORIES OF STRANGE EVENTS. MANY BELIEVE THESE ABDUCTIONS WERE PART OF A FASCINATION WITH THE HUMAN BRAIN... BUT THEY WERE WRONG. " +
                    "# # THE ALIEN RACE KNOWN AS 'THE GREYS' HAVE HAD THEIR EYES ON EARTH FOR CENTURIES. THEIR EXPERIMENTS HAVE MERELY BEEN AN ATTEMPT TO ASCERTAIN THEIR SUITABILITY FOR THE PLANET. " +
                    "# # WITH RESOURCES RAPIDLY DWINDLING ON THEIR HOME PLANET, THE ALIEN HIGH COUNCIL DECIDED THEY WOULD SUBJUGATE EARTH... SEIZING ITS RESOURCES FOR THEIR PROFIT AND HUMANS FOR THEIR RESEARCH. " +
                    "# # HOWEVER, IT SEEMED THE GREYS WERE DIVIDED OVER THE PROSPECT OF CONQUERING AN ALREADY OCCUPIED PLANET. WAR ENSUED, WITH SOME ALIENS FIGHTING FOR THE OCCUPATION OF EARTH, WHILE OTHERS FOUGHT FOR ITS PROTECTION. YOU ARE COMMANDER OF A SMALL ELITE ALIEN 'TRACKER UNIT'. YOU HAVE SIDED FOR THE DEFENSE OF EARTH, AND MUST LEAD YOUR SQUAD AGAINST YOUR OWN KIND IN AN ATTEMPT TO SAVE LIVES...",
                    spriteFont1, new Rectangle(200, 0, screenWidth - 400, 500));

            if (type == 2)
                manager.introGameText =
                    parseText("CONGRATULATIONS. YOU HAVE SUCCESSFULLY ROUTED OUT ALL ENEMY UNITS IN THE AREA. " +
                    "# # YOUR SKILL AND DETERMINATION HAS PUT AN END TO CIVIL WAR FOR YOR OWN RACE, AS WELL AS SAVED THAT OF THE HUMANS. " +
                    "# # YOU MAY BE A HERO AMONGST YOUR PEOPLE TODAY, BUT YOUR PLANETS RESOURCES WILL SOON RUN OUT. REST NOW, BECAUSE YOU STILL HAVE A LOT OF WORK AHEAD OF YOU.",
                    spriteFont1, new Rectangle(200, 0, screenWidth - 400, 500));

            if (type == 3)
                manager.introGameText =
                    parseText("YOU HAVE BEEN DEFEATED! THE LAST OF THE RESISTANCE HAS FALLEN, AND THE ENEMY IS NOW MOVING TO DESTROY EARTH AND PILLAGE ITS RESOURCES. " +
                    "# # YOUR KIND WILL BE LOCKED INTO BATTLE FOR ANOTHER DECADE, AND BOTH MILLIONS OF HUMANS AND GREYS WILL DIE.",
                    spriteFont1, new Rectangle(200, 0, screenWidth - 400, 500));
        }

        /// <summary>
        /// word wrap text to fit the given rectangle, "#" starts a new line
        /// </summary>
        private string parseText(string text, SpriteFont spriteFont, Rectangle rectangle)
        {
            // The text is built one line at a time. line holds words not yet placed, and
            // returnString holds the lines already finished, each ending in '\n'. Only
            // rectangle.Width affects the result; the rectangle's position and height are ignored.
            string line = string.Empty;
            string returnString = string.Empty;
            // Splits on single spaces only. Any word, including punctuation attached to it, is
            // kept whole and never broken, even if it is wider than the rectangle.
            string[] wordArray = text.Split(' ');
            foreach (string word in wordArray)
            {
                switch (word)
                {
                    case "#":
                        // A "#" token forces a line break: the pending line is flushed and
                        // restarted. The token itself is never added to the output.
                        returnString = returnString + line + '\n';
                        line = string.Empty;
                        break;
                }
                // Measures the pending line plus the new word, without its trailing space, against
                // the width. For example, with width 100 and two words each measuring 60, "AB"
                // fits, but "AB CD" exceeds 100. So "AB \n" is flushed, CD starts a new line, and
                // the result is "AB \nCD ".
                if (spriteFont.MeasureString(line + word).X > rectangle.Width)
                {
                    returnString = returnString + line + '\n';
                    line = string.Empty;
                }

                switch (word)
                {
                    case "#":
                        break;

                    default:
                        // Every placed word gets a trailing space, so each output line, including
                        // the last, ends with a space.
                        line = line + word + ' ';
                        break;
                }
            }
            // The final partial line is appended without a newline. Empty input returns an empty
            // string.
            return returnString + line;
        }

        // method to draw text in the center of the screen
        public void drawCentered(string text, int ScreenWidth, int ScreenHeight, float customHeight,
            int button, Color drawColor, SpriteFont spriteFont, SpriteBatch spriteBatch)
        {
            // MeasureString gives the full size of the text. Centering subtracts half its width
            // from half the passed ScreenWidth; for example, 200-pixel text on a 1280 screen
            // starts at x = 540. The button rows, however, use the fields screenWidth and
            // screenHeight rather than these parameters.
            Vector2 FontOrigin = spriteFont.MeasureString(text);
            int centerX = ScreenWidth / 2 - (int)FontOrigin.X / 2;
            // The default row is 70% down, for example y = 504 on a 720 screen. It is used only
            // when button is 0 and customHeight is 0. A non-zero customHeight instead places the
            // text at that fraction of screenHeight, and it does this for any button value. So a
            // button with a customHeight is drawn both at its row and at the custom height.
            int centerY = (int)(ScreenHeight * 0.7f);
            float drawScale = 0; // used later for button textures
            // The icon scale is set only for screen widths of 1280 and 1920. At any other width it
            // stays 0, and the button textures are drawn with zero size.
            if (screenWidth == 1280) drawScale = 0.4f;
            if (screenWidth == 1920) drawScale = 0.6f;

            // indent buttons on the right
            if (button == 11 || button == 12 || button == 13 || button == 14)
            {
                // Buttons 11 to 14 form a left column starting at 10% of the width, for example x
                // = 128 on a 1280 screen. They sit at rows of 15, 20, 25 and 30% of screenHeight,
                // while buttons 1 to 4 stay centered at 68, 73, 78 and 83%. In each row the icon
                // is drawn 25 pixels left of x and 15 pixels lower, rotated about origin (30, 30).
                // The label is drawn 25 pixels right of x, first in black offset by 2 pixels as a
                // shadow, then in drawColor on top.
                centerX = (int)(ScreenWidth * 0.10f);
            }

            // button selection coordinates
            // INGAME MENU BUTTONS LEFT
            if (button == 11)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonA, new Vector2(centerX - 25, (screenHeight * 0.15f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.15f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.15f)), drawColor);
            }
            // INGAME MENU BUTTONS LEFT
            if (button == 12)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonB, new Vector2(centerX - 25, (screenHeight * 0.20f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.20f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.20f)), drawColor);
            }
            // INGAME MENU BUTTONS LEFT
            if (button == 13)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonY, new Vector2(centerX - 25, (screenHeight * 0.25f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.25f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.25f)), drawColor);
            }
            // INGAME MENU BUTTONS LEFT
            if (button == 14)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonX, new Vector2(centerX - 25, (screenHeight * 0.30f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.30f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.30f)), drawColor);
            }

            // BOTTOM OF MENU BUTTONS
            // INTRO SCREEN S
            if (button == 1)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonA, new Vector2(centerX - 25, (screenHeight * 0.68f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.68f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.68f)), drawColor);
            }

            // BOTTOM OF MENU BUTTONS
            // INTRO SCREEN N
            if (button == 2)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonB, new Vector2(centerX - 25, (screenHeight * 0.73f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.73f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.73f)), drawColor);
            }

            // BOTTOM OF MENU BUTTONS
            // MAIN MENU INGAME L (menu)
            if (button == 3)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonY, new Vector2(centerX - 25, (screenHeight * 0.78f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.78f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.78f)), drawColor);
            }

            // BOTTOM OF MENU BUTTONS
            // MAIN MENU INGAME L (menu)
            if (button == 4)
            {
                // draw the button letter
                spriteBatch.Draw(TEXbuttonX, new Vector2(centerX - 25, (screenHeight * 0.83f) + 15), null, Color.White,
                    0.0f, new Vector2(30, 30), drawScale, SpriteEffects.None, 0);
                // draw shadow shadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25 + 2, (screenHeight * 0.83f) + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 25, (screenHeight * 0.83f)), drawColor);
            }


            // normal draw (nothing pressed)
            if (button == 0 && customHeight == 0)
            {
                // drawshadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 2, centerY + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX, centerY), drawColor);
            }
            // custom height
            if (customHeight != 0)
            {
                // drawshadow
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX + 2, screenHeight * customHeight + 2), Color.Black);
                // drawcolor
                spriteBatch.DrawString(spriteFont, text, new Vector2(centerX, screenHeight * customHeight), drawColor);
            }
        }

        // sound played :: position player + sound fadeout
        public void createPositionalSound(SoundEffect soundEffect, Vector3 sourceLocation, Vector3 emitterLocation)
        {
            // The hearing range comes from whichever player is selected. If selectedPlayer is
            // outside 1 to 4, the range set by the previous call is kept.
            if (manager.selectedPlayer == 1) manager.hearingRange = player1.hearingDistance;
            if (manager.selectedPlayer == 2) manager.hearingRange = player2.hearingDistance;
            if (manager.selectedPlayer == 3) manager.hearingRange = player3.hearingDistance;
            if (manager.selectedPlayer == 4) manager.hearingRange = player4.hearingDistance;

            // Distance is measured on the ground plane, X and Z only, so a difference in height
            // does not make the sound quieter.
            float distance = Vector2.Distance(new Vector2(sourceLocation.X, sourceLocation.Z), new Vector2(emitterLocation.X, emitterLocation.Z));
            if (distance < manager.hearingRange)
            {
                // The formula simplifies to (range - distance) / range, a linear fade from 1
                // beside the source to 0 at the edge of the range. For example, with range 40 and
                // distance 10, the volume is 30 / 20 / 2 = 0.75. Because this branch needs
                // distance < range and distance is never negative, the volume stays within (0, 1].
                // A range of 0 never reaches the division.
                float newVolume = (manager.hearingRange - distance) / (manager.hearingRange / 2) / 2;
                soundEffect.Play(newVolume, 0.0f, 0.0f);
            }
            // let enemy units hear the noise too
            foreach (EnemyUnit eu in myEnemyUnitList)
            {
                // Each enemy tests its own hearingDistance against the emitter, not against the
                // listener. So enemies can react to a sound the player was too far away to hear.
                if (Vector2.Distance(new Vector2(eu.position.X, eu.position.Z), new Vector2(emitterLocation.X, emitterLocation.Z)) < eu.hearingDistance)
                {
                    // Only enemies with no target player, and whose AI state is not 6, are
                    // switched to state 2 and sent toward the emitter. Enemies that are already
                    // engaged, or in state 6, keep their current behavior and destination.
                    if (eu.targetPlayer == 0 && eu.AI != 6)
                    {
                        eu.AI = 2;
                        eu.targetLocation = emitterLocation;
                    }
                }
            }
        }

        // update weapon fire rate and range from the save data structure -- called from weapon upgrade menu
        public void updateWeaponAttributes()
        {
            // Each player's fire threshold and attack range are looked up in that weapon's tables,
            // indexed by the upgrade level saved for it. A saved level beyond a table's length
            // would throw. A weapon number outside 1 to 5 leaves both values as they were.
            foreach (Player player in myPlayerList)
            {
                // fire rates
                if (player.weapon == 1)
                    player.fireThreshold = weapon.weapon1rate[saveData.weapon1Ratelevel];
                // These lookups must run again whenever saveData levels change or a player
                // switches weapon. Otherwise the players keep the stats from the last call.
                if (player.weapon == 2)
                    player.fireThreshold = weapon.weapon2rate[saveData.weapon2Ratelevel];
                if (player.weapon == 3)
                    player.fireThreshold = weapon.weapon3rate[saveData.weapon3Ratelevel];
                if (player.weapon == 4)
                    player.fireThreshold = weapon.weapon4rate[saveData.weapon4Ratelevel];
                if (player.weapon == 5)
                    player.fireThreshold = weapon.weapon5rate[saveData.weapon5Ratelevel];

                // attack ranges
                if (player.weapon == 1)
                    player.attackRange = weapon.weapon1range[saveData.weapon1Rangelevel];
                // Range uses its own saved level per weapon, separate from the fire-rate level, so
                // rate and range upgrade independently.
                if (player.weapon == 2)
                    player.attackRange = weapon.weapon2range[saveData.weapon2Rangelevel];
                if (player.weapon == 3)
                    player.attackRange = weapon.weapon3range[saveData.weapon3Rangelevel];
                if (player.weapon == 4)
                    player.attackRange = weapon.weapon4range[saveData.weapon4Rangelevel];
                if (player.weapon == 5)
                    player.attackRange = weapon.weapon5range[saveData.weapon5Rangelevel];
            }
        }

    }
}
