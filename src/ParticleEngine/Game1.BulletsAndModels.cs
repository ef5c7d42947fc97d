/*
 * Moves enemy bullets each update, leaves fading trail copies behind them, and applies their hits
 * on players and foliage. It then animates and expires the point sprites and trail effects that
 * those hits and trails create. Each update method walks a live list, queues finished items in a
 * matching delete list, and removes them after the loop, so the live collection is never changed
 * while it is being enumerated. updateEnemyBullets feeds myAfterEffectList directly, and feeds
 * myPointSpriteList through createPointSprite; updateAfterEffect and updatePointSprites then age
 * those items. The drawing methods render the sky box and lit models with BasicEffect, and draw
 * bullets as camera-space sprites through spriteBatch, adding translucent enlarged copies for some
 * bullet types.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace ParticleEngine {
    public partial class Game1 : Microsoft.Xna.Framework.Game {
        /// <summary>
        /// Runs once per update for every live enemy bullet. It moves the bullet by type, spawns
        /// trail entries, and ages the bullet against its range. It then tests the bullet against
        /// each living player and each foliage item, and finally removes every queued bullet. A
        /// bullet whose type is outside 1–5 still ages and collides, but it neither moves nor
        /// leaves a trail.
        /// </summary>
        public void updateEnemyBullets() {
            foreach(EnemyBullet eb in myEnemyBulletList) {

                // Type 1 slows down as it flies and shrinks once it is slow. It is the only type
                // that also climbs or sinks by pitchAmount.
                if(eb.type == 1) {
                    // Heading is measured from +Z toward +X. For example, direction 0 with speed
                    // 0.5 adds 0.5 to Z, and direction π/2 adds 0.5 to X instead.
                    eb.position.X += (float)Math.Sin(eb.direction) * eb.speed;
                    eb.position.Z += (float)Math.Cos(eb.direction) * eb.speed;
                    // At 0.002 per update, a bullet fired at speed 0.5 falls below 0.2 after about
                    // 150 updates. From then on its scale drops by 0.001 every update.
                    eb.speed -= 0.002f;
                    if(eb.speed < 0.2) {
                        eb.scale -= 0.001f;
                    }
                    // pitch 1 raises the bullet, pitch 2 lowers it, and any other value keeps its
                    // height.
                    if(eb.pitch == 1) eb.position.Y += eb.pitchAmount;
                    if(eb.pitch == 2) eb.position.Y -= eb.pitchAmount;
                    // aftereffect is a shared field that is overwritten for each new trail entry.
                    // Position and color are structs, so the entry gets its own copies, and
                    // setting its alpha to 80 leaves the bullet's color unchanged.
                    // updateAfterEffect later fades this alpha by one per update, so a type 1
                    // trail entry lasts 80 updates.
                    aftereffect = new AfterEffect();
                    aftereffect.position = eb.position;
                    aftereffect.direction = eb.direction;
                    aftereffect.origin = eb.origin;
                    aftereffect.pitch = eb.pitch;
                    aftereffect.pitchAmount = eb.pitchAmount;
                    aftereffect.rotation = eb.rotation;
                    aftereffect.scale = eb.scale;
                    aftereffect.serial = eb.serial;
                    aftereffect.texture = eb.texture;
                    aftereffect.color = eb.color;
                    aftereffect.color.A = 80;
                    aftereffect.type = eb.type;
                    myAfterEffectList.Add(aftereffect);
                }
                // Type 2 drops a trail entry every update. The entry uses TEXweapon[1] at twice
                // the bullet's scale with a fixed origin of (25,25), so its shape does not depend
                // on the bullet's own texture. Its starting alpha of 40 gives it a 40-update life.
                if(eb.type == 2) {
                    eb.position.X += (float)Math.Sin(eb.direction) * eb.speed;
                    eb.position.Z += (float)Math.Cos(eb.direction) * eb.speed;
                    aftereffect = new AfterEffect();
                    aftereffect.position = eb.position;
                    aftereffect.direction = eb.direction;
                    aftereffect.origin = new Vector2(25, 25);
                    aftereffect.pitch = eb.pitch;
                    aftereffect.pitchAmount = eb.pitchAmount;
                    aftereffect.rotation = eb.rotation;
                    aftereffect.scale = eb.scale * 2;
                    aftereffect.serial = eb.serial;
                    aftereffect.texture = TEXweapon[1];
                    aftereffect.color = eb.color;
                    aftereffect.color.A = 40;
                    aftereffect.type = eb.type;
                    myAfterEffectList.Add(aftereffect);
                }
                // Type 3 spins by 0.1 every update and loses one alpha step on the bullet itself
                // each update.
                if(eb.type == 3) {
                    eb.rotation += 0.1f;
                    eb.position.X += (float)Math.Sin(eb.direction) * eb.speed;
                    eb.position.Z += (float)Math.Cos(eb.direction) * eb.speed;
                    eb.color.A -= 1;
                    // The timer counts 1, 2, 3, 4 and resets on reaching 4, so a type 3 bullet
                    // drops one trail entry every four updates. Each entry starts at alpha 120 and
                    // so outlives the trails of the other types.
                    eb.afterEffectTimer++;
                    if(eb.afterEffectTimer > 3) {
                        eb.afterEffectTimer = 0;
                        aftereffect = new AfterEffect();
                        aftereffect.position = eb.position;
                        aftereffect.direction = eb.direction;
                        aftereffect.origin = eb.origin;
                        aftereffect.pitch = eb.pitch;
                        aftereffect.pitchAmount = eb.pitchAmount;
                        aftereffect.rotation = eb.rotation;
                        aftereffect.scale = eb.scale;
                        aftereffect.serial = eb.serial;
                        aftereffect.texture = eb.texture;
                        aftereffect.color = eb.color;
                        aftereffect.color.A = 120;
                        aftereffect.type = eb.type;
                        myAfterEffectList.Add(aftereffect);
                    }
                }
                // Type 4 trails use TEXweapon[1] at double scale, always tinted green whatever the
                // bullet's color. The origin (25,100) places the pivot low on the texture.
                if(eb.type == 4) {
                    eb.position.X += (float)Math.Sin(eb.direction) * eb.speed;
                    eb.position.Z += (float)Math.Cos(eb.direction) * eb.speed;
                    aftereffect = new AfterEffect();
                    aftereffect.position = eb.position;
                    aftereffect.direction = eb.direction;
                    aftereffect.origin = new Vector2(25, 100);
                    aftereffect.pitch = eb.pitch;
                    aftereffect.pitchAmount = eb.pitchAmount;
                    aftereffect.rotation = eb.rotation;
                    aftereffect.scale = eb.scale * 2;
                    aftereffect.serial = eb.serial;
                    aftereffect.texture = TEXweapon[1];
                    aftereffect.color = Color.Green;
                    aftereffect.color.A = 80;
                    aftereffect.type = eb.type;
                    myAfterEffectList.Add(aftereffect);
                }
                // Type 5 trail entries each get a random rotation. Random.Next excludes its upper
                // bound, so the value runs from -10.0 to 9.9 in steps of 0.1.
                if(eb.type == 5) {
                    eb.position.X += (float)Math.Sin(eb.direction) * eb.speed;
                    eb.position.Z += (float)Math.Cos(eb.direction) * eb.speed;
                    aftereffect = new AfterEffect();
                    aftereffect.position = eb.position;
                    aftereffect.direction = eb.direction;
                    aftereffect.origin = eb.origin;
                    aftereffect.pitch = eb.pitch;
                    aftereffect.pitchAmount = eb.pitchAmount;
                    aftereffect.rotation = randomizer.Next(-100, 100) / 10f;
                    aftereffect.scale = eb.scale;
                    aftereffect.serial = eb.serial;
                    aftereffect.texture = eb.texture;
                    aftereffect.color = eb.color;
                    aftereffect.color.A = 80;
                    aftereffect.type = eb.type;
                    myAfterEffectList.Add(aftereffect);
                }

                // distance counts the updates the bullet has lived, and distance times the current
                // speed estimates how far it has travelled. For example, at speed 0.5 and range 10
                // the test first passes at distance 21. From there the scale drops 0.01 per
                // update, so a bullet of scale 0.05 is queued for removal about five updates
                // later.
                eb.distance++;
                if(eb.distance * eb.speed > eb.range) {
                    eb.scale -= 0.01f;
                    if(eb.scale < 0.001) {
                        myEnemyBulletDeleteList.Add(eb);
                    }
                }

                // Each hit queues the bullet for removal, but the loop keeps going. A bullet
                // within reach of two players, or of a player and foliage in the same update,
                // applies every one of those hits and is queued once per hit.
                foreach(Player p in myPlayerList) {
                    if(p.isAlive) {
                        // The hit test uses only the ground plane (X and Z) and ignores height, so
                        // a climbing or sinking type 1 bullet still hits a player it passes over
                        // or under.
                        if(Vector2.Distance(new Vector2(eb.position.X, eb.position.Z), new Vector2(p.position.X, p.position.Z)) < 0.7f) {
                            manager.enemyAttackingTimer = 0;

                            createVibration(0f, 0.9f, 10);

                            damage = new Damage();
                            // Random.Next(-2, 2) returns -2 to 1, so the floating damage number
                            // lands up to two units off the player on each ground axis, a little
                            // more often to the negative side.
                            damage.position.X = p.position.X + randomizer.Next(-2, 2);
                            damage.position.Y = p.position.Y;
                            damage.position.Z = p.position.Z + randomizer.Next(-2, 2);
                            damage.number = eb.damage;
                            myDamageList.Add(damage);

                            // The sound is positioned at the player it hit, relative to the
                            // camera's desired target rather than the camera itself.
                            createPositionalSound(FXbulletHit, camera.desiredTarget, p.position);

                            createPointSprite(eb.position, 1, 0.003f);

                            // The speech line plays only while attackWarning is false, and it sets
                            // the flag. A stream of hits therefore does not replay it for as long
                            // as the flag stays set.
                            if(!p.attackWarning) {
                                SPEECHunitAttack.Play();
                                p.attackWarning = true;
                            }
                            // attackWarningTimer is only compared and reset here, never advanced.
                            // isUnderAttack is raised only when some other part of the program has
                            // pushed the timer past the threshold.
                            if(p.attackWarningTimer > p.attackWarningThreshold) {
                                p.attackWarningTimer = 0;
                                p.isUnderAttack = true;
                            }
                            // A player with no target (targetNumber 0) takes the firing bullet's
                            // serial as its target and starts attacking. A player that already has
                            // a target keeps it.
                            if(p.targetNumber == 0) {
                                p.targetNumber = eb.serial;
                                p.isAttacking = true;
                            }

                            // Type 3 hits take the difficulty-indexed weapon3damage value off
                            // timeUnits and add the same amount to shockDamage. They never touch
                            // health, and eb.damage only sets the displayed number.
                            if(eb.type == 3) {
                                p.timeUnits -= weapon.weapon3damage[saveData.gameDifficulty];
                                p.shockDamage += weapon.weapon3damage[saveData.gameDifficulty];
                            }
                            // Every other type subtracts eb.damage from the saved health slot
                            // matching the player's serial. A serial outside 1–4 loses no health,
                            // though the number, sound and sprite are still shown.
                            if(eb.type != 3) {
                                if(p.serial == 1) saveData.player1health -= eb.damage;
                                if(p.serial == 2) saveData.player2health -= eb.damage;
                                if(p.serial == 3) saveData.player3health -= eb.damage;
                                if(p.serial == 4) saveData.player4health -= eb.damage;
                            }

                            myEnemyBulletDeleteList.Add(eb);
                        }
                    }
                }
                // Foliage blocks a bullet when the ground-plane distance is inside that item's
                // boundingSize. The hit sound plays at the bullet's position, and its sprite is
                // slightly larger than the one for a player hit.
                foreach(Foliage f in myFoliageList) {
                    if(Vector2.Distance(new Vector2(eb.position.X, eb.position.Z), new Vector2(f.position.X, f.position.Z)) < f.boundingSize) {

                        createPositionalSound(FXbulletHit, camera.desiredTarget, eb.position);

                        createPointSprite(eb.position, 1, 0.004f);

                        myEnemyBulletDeleteList.Add(eb);
                    }
                }
            }

            // Removal waits until after the loop because changing myEnemyBulletList while the
            // foreach above enumerates it would break the iteration. Clearing the delete list
            // afterwards stops old entries carrying over into the next update.
            foreach(EnemyBullet eb in myEnemyBulletDeleteList) {
                myEnemyBulletList.Remove(eb);
            }
            myEnemyBulletDeleteList.Clear();
        }

        /// <summary>
        /// Adds one impact sprite at a copy of the given position, with a 100-pixel origin and
        /// white color. Types 1 and 2 differ only in their starting frame (2 and 1). Any other type
        /// value adds nothing. The shared pointSprite field holds the newest sprite after each
        /// call.
        /// </summary>
        public void createPointSprite(Vector3 position, int type, float scale) {
            if(type == 1) {
                pointSprite = new PointSprite();
                pointSprite.position.X = position.X;
                pointSprite.position.Y = position.Y;
                pointSprite.position.Z = position.Z;
                pointSprite.scale = scale;
                pointSprite.color = Color.White;
                pointSprite.origin = new Vector2(100, 100);
                pointSprite.type = type;
                pointSprite.frame = 2;
                myPointSpriteList.Add(pointSprite);
            }
            if(type == 2) {
                pointSprite = new PointSprite();
                pointSprite.position.X = position.X;
                pointSprite.position.Y = position.Y;
                pointSprite.position.Z = position.Z;
                pointSprite.scale = scale;
                pointSprite.color = Color.White;
                pointSprite.origin = new Vector2(100, 100);
                pointSprite.type = type;
                pointSprite.frame = 1;
                myPointSpriteList.Add(pointSprite);
            }
        }

        /// <summary>
        /// Advances every point sprite's animation frame by its type and queues sprites whose
        /// animation has ended. Inside the loop, the name pointSprite refers to the loop variable,
        /// not the field that createPointSprite fills.
        /// </summary>
        public void updatePointSprites() {
            foreach(PointSprite pointSprite in myPointSpriteList) {
                if(pointSprite.type == 1) {
                    // Type 1 counts up while direction is 1, and flips to direction 2 once the
                    // frame passes 29. The two checks are separate ifs, so the update that flips
                    // at frame 30 also steps back to 29 at once. The sprite is then queued when
                    // the frame drops below 3. Starting from frame 2, that takes about 55 updates.
                    if(pointSprite.direction == 1) {
                        pointSprite.frame += 1;
                        if(pointSprite.frame > 29) pointSprite.direction = 2;
                    }
                    if(pointSprite.direction == 2) {
                        pointSprite.frame -= 1;
                        if(pointSprite.frame < 3) myPointSpriteDeleteList.Add(pointSprite);
                    }
                }
                // Type 2 starts at frame 1. It shows frame 2 on its first update and is queued on
                // the second, when the frame reaches 3.
                if(pointSprite.type == 2) {
                    pointSprite.frame += 1;
                    if(pointSprite.frame > 2) myPointSpriteDeleteList.Add(pointSprite);
                }
                // Type 10 loops frames 1 to 29 while spinning and slowly growing. It has no end
                // condition here, so it stays in the list until something else removes it.
                if(pointSprite.type == 10) {
                    pointSprite.rotation += 0.05f;
                    pointSprite.scale += 0.001f;
                    pointSprite.frame += 1;
                    if(pointSprite.frame > 29) pointSprite.frame = 1;
                }
            }
            // As with bullets, removal is deferred until the enumeration above has finished.
            foreach(PointSprite pointSprite in myPointSpriteDeleteList) {
                myPointSpriteList.Remove(pointSprite);
            }
            myPointSpriteDeleteList.Clear();
        }

        /// <summary>
        /// Fades every trail entry of types 1–6 by one alpha step per update and removes it once
        /// fully transparent. Its lifetime in updates therefore equals its starting alpha, for
        /// example 80 for types 1, 4 and 5, 40 for type 2 and 120 for type 3. Entries of any other
        /// type neither fade nor leave the list here.
        /// </summary>
        public void updateAfterEffect() {
            foreach(AfterEffect aftereffect in myAfterEffectList) {
                if(aftereffect.type == 1) {
                    // Alpha is a byte, so the "<= 0" test fires exactly when it reaches zero.
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }

                if(aftereffect.type == 2) {
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }

                if(aftereffect.type == 3) {
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }

                if(aftereffect.type == 4) {
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }

                // Type 5 entries also jitter their rotation every update. The division here is
                // between integers, so each step is a whole number from -10 to 9, unlike the
                // tenths used when the entry is created.
                if(aftereffect.type == 5) {
                    aftereffect.rotation += randomizer.Next(-100, 100) / 10;
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }
                // Type 6 fades like the others, but updateEnemyBullets never creates it; it only
                // arrives from elsewhere.
                if(aftereffect.type == 6) {
                    aftereffect.color.A -= 1;
                    if(aftereffect.color.A <= 0) {
                        myAfterEffectDeleteList.Add(aftereffect);
                    }
                }
            }

            // Queued entries are removed only after the loop, for the same enumeration reason as
            // the other lists.
            foreach(AfterEffect aftereffect in myAfterEffectDeleteList) {
                myAfterEffectList.Remove(aftereffect);
            }
            myAfterEffectDeleteList.Clear();
        }
        /// <summary>
        /// Draws the sky box scaled by 6 and turned by manager.skyboxRotation about Y. It is
        /// translated to the camera position, so it moves with the camera and the viewer can never
        /// reach its walls.
        /// </summary>
        public void drawSkyBox() {
            // Sets opaque blending, the default depth buffer and wrapped linear sampling
            // explicitly, so that whatever state earlier drawing left on the device does not
            // affect this mesh.
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;

            // The bone transforms go into the SkyBoxMatrix field each call, so that array must
            // already hold at least as many entries as SkyBox has bones.
            SkyBox.CopyAbsoluteBoneTransformsTo(SkyBoxMatrix);
            foreach(ModelMesh mesh in SkyBox.Meshes) {
                foreach(BasicEffect effect in mesh.Effects) {
                    effect.DirectionalLight0.Enabled = true;
                    // XNA multiplies row vectors, so this product is applied left to right: the
                    // bone pose first, then the scale, the rotation, and last the move to the
                    // camera.
                    effect.World = SkyBoxMatrix[mesh.ParentBone.Index] * Matrix.CreateScale(6) * Matrix.CreateRotationY(manager.skyboxRotation) * Matrix.CreateTranslation(camera.position);
                    effect.View = camera.viewMatrix;
                    effect.Projection = camera.projectionMatrix;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws a lit model at an arbitrary position, rotation and uniform scale, with optional
        /// distance fog. A fresh bone-transform array sized to the model is allocated on each call.
        /// </summary>
        public void DrawStandardModel(Model model, Vector3 position, float rotationX, float rotationY, float rotationZ, float scale, Boolean fogEnabled) {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            foreach(ModelMesh mesh in model.Meshes) {
                foreach(BasicEffect effect in mesh.Effects) {
                    // EnableDefaultLighting switches on the three standard BasicEffect lights with
                    // per-pixel shading. Its settings are written into the model's own effects, so
                    // they persist on that model after the call.
                    effect.EnableDefaultLighting();
                    effect.DirectionalLight0.Enabled = true;
                    effect.PreferPerPixelLighting = true;
                    // Fog is linear: none before 10 units from the camera, blending to full
                    // manager.fogColor at 45 units and beyond.
                    effect.FogEnabled = fogEnabled;
                    effect.FogColor = manager.fogColor;
                    effect.FogStart = 10f;
                    effect.FogEnd = 45f;
                    // Applied left to right: bone pose, then scale, then rotation about Z, then Y,
                    // then X, and finally translation. Reordering the rotations changes the final
                    // orientation whenever more than one angle is non-zero.
                    effect.World = transforms[mesh.ParentBone.Index]
                                                                                    * Matrix.CreateScale(scale)
                                                                                    * Matrix.CreateRotationZ(rotationZ)
                                                                                    * Matrix.CreateRotationY(rotationY)
                                                                                    * Matrix.CreateRotationX(rotationX)
                                                                                    * Matrix.CreateTranslation(position);
                    effect.View = camera.viewMatrix;
                    effect.Projection = camera.projectionMatrix;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws a model attached to one player's world matrix, with its own scale and spin about Y
        /// applied first, and always with fog.
        /// </summary>
        public void drawFollowModel(Model model, float rotation, float scale, int selectedPlayer) {
            Matrix[] transforms = new Matrix[model.Bones.Count];
            model.CopyAbsoluteBoneTransformsTo(transforms);
            GraphicsDevice.BlendState = BlendState.Opaque;
            GraphicsDevice.DepthStencilState = DepthStencilState.Default;
            GraphicsDevice.SamplerStates[0] = SamplerState.LinearWrap;
            foreach(ModelMesh mesh in model.Meshes) {
                foreach(BasicEffect effect in mesh.Effects) {
                    effect.EnableDefaultLighting();
                    effect.DirectionalLight0.Enabled = true;
                    effect.PreferPerPixelLighting = true;
                    effect.FogEnabled = true;
                    effect.FogColor = manager.fogColor;
                    effect.FogStart = 10f;
                    effect.FogEnd = 45f;
                    // Only selectedPlayer values 1–4 assign World. Any other value leaves each
                    // effect with whatever World it held from its last draw.
                    if(selectedPlayer == 1) effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * Matrix.CreateRotationY(rotation) * player1World;
                    if(selectedPlayer == 2) effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * Matrix.CreateRotationY(rotation) * player2World;
                    if(selectedPlayer == 3) effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * Matrix.CreateRotationY(rotation) * player3World;
                    if(selectedPlayer == 4) effect.World = transforms[mesh.ParentBone.Index] * Matrix.CreateScale(scale) * Matrix.CreateRotationY(rotation) * player4World;
                    effect.View = camera.viewMatrix;
                    effect.Projection = camera.projectionMatrix;
                }
                mesh.Draw();
            }
        }

        /// <summary>
        /// Draws each player bullet as a 2D sprite at its camera-space position. Some types get
        /// extra translucent, enlarged copies layered on top to form a glow. Any type outside 1–6
        /// is not drawn.
        /// </summary>
        public void drawPlayerBullets() {

            // Flips Y so that camera-space "up" matches the downward-growing Y of sprite
            // coordinates.
            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);
            foreach(PlayerBullet pb in myPlayerBulletList) {
                // The bullet position is moved into view space through the Y flip and stored on
                // the bullet. X and Y become the sprite position, and Z becomes the sprite layer
                // depth.
                pb.convertedPosition = Vector3.Transform(pb.position, camera.viewMatrix * scaleMatrix);
                // basicEffect gets the flip as its world matrix and an identity view, because the
                // sprite positions are already in view space and only the camera projection is
                // still needed.
                basicEffect.World = scaleMatrix;
                basicEffect.View = Matrix.Identity;
                basicEffect.Projection = camera.projectionMatrix;
                // Type 1 draws a full-color core plus a ten-times-larger copy at alpha 10, which
                // shows as a faint halo.
                if(pb.type == 1) {
                    // Bullets are not drawn until distance exceeds 2, so nothing appears right at
                    // the muzzle for the first few updates.
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        pb.color,
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        new Color(pb.color.R, pb.color.G, pb.color.B, (byte)10),
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale * 10,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
                // Type 2 draws only a soft, five-times-enlarged copy at alpha 30, with no solid
                // core.
                if(pb.type == 2) {
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        new Color(pb.color.R, pb.color.G, pb.color.B, (byte)30),
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale * 5,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
                // Type 3 pairs the core with a very wide, thirty-times halo at alpha 10.
                if(pb.type == 3) {
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        pb.color,
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        new Color(pb.color.R, pb.color.G, pb.color.B, (byte)10),
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale * 30,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
                // Type 4 stacks a 1.5-times copy at alpha 60 under a 3-times copy at alpha 30,
                // giving a glow that fades outward without a full-alpha core.
                if(pb.type == 4) {
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        new Color(pb.color.R, pb.color.G, pb.color.B, (byte)60),
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale * 1.5f,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        new Color(pb.color.R, pb.color.G, pb.color.B, (byte)30),
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale * 3,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
                // Types 5 and 6 draw one plain sprite in the bullet's own color and scale.
                if(pb.type == 5) {
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        pb.color,
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
                if(pb.type == 6) {
                    if(pb.distance > 2) {
                        spriteBatch.Draw(pb.texture,
                                                        new Vector2(pb.convertedPosition.X,
                                                                                pb.convertedPosition.Y),
                                                        null,
                                                        pb.color,
                                                        pb.rotation,
                                                        pb.origin,
                                                        pb.scale,
                                                        SpriteEffects.None, pb.convertedPosition.Z);
                    }
                }
            }
        }
        /// <summary>
        /// Draws enemy bullets with the same camera-space projection and per-type layering used for
        /// player bullets. The distance field that gates drawing is the same counter that
        /// updateEnemyBullets advances once per update.
        /// </summary>
        public void drawEnemyBullets() {

            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);
            foreach(EnemyBullet eb in myEnemyBulletList) {
                // The view-space position is stored on the bullet, and only its X and Y place the
                // sprite; Z becomes the layer depth.
                eb.convertedPosition = Vector3.Transform(eb.position, camera.viewMatrix * scaleMatrix);
                basicEffect.World = scaleMatrix;
                basicEffect.View = Matrix.Identity;
                basicEffect.Projection = camera.projectionMatrix;
                // Type 1: core sprite plus a ten-times halo at alpha 10. Because
                // updateEnemyBullets shrinks the scale once the bullet is slow, the halo shrinks
                // with it.
                if(eb.type == 1) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        eb.color,
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        new Color(eb.color.R, eb.color.G, eb.color.B, (byte)10),
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale * 10,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
                // Type 2: a single soft copy at five times scale and alpha 30.
                if(eb.type == 2) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        new Color(eb.color.R, eb.color.G, eb.color.B, (byte)30),
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale * 5,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
                // Type 3: core plus a thirty-times halo at alpha 10. The core uses the bullet's
                // own alpha, which updateEnemyBullets lowers by one each update.
                if(eb.type == 3) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        eb.color,
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        new Color(eb.color.R, eb.color.G, eb.color.B, (byte)10),
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale * 30,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
                // Type 4: two translucent layers at 1.5 and 3 times scale, with alphas 60 and 30.
                if(eb.type == 4) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        new Color(eb.color.R, eb.color.G, eb.color.B, (byte)60),
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale * 1.5f,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        new Color(eb.color.R, eb.color.G, eb.color.B, (byte)30),
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale * 3,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
                // Types 5 and 6 draw a single sprite in the bullet's own color. Any type outside
                // 1–6 is skipped.
                if(eb.type == 5) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        eb.color,
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
                if(eb.type == 6) {
                    if(eb.distance > 2) {
                        spriteBatch.Draw(eb.texture,
                                                        new Vector2(eb.convertedPosition.X,
                                                                                eb.convertedPosition.Y),
                                                        null,
                                                        eb.color,
                                                        eb.rotation,
                                                        eb.origin,
                                                        eb.scale,
                                                        SpriteEffects.None, eb.convertedPosition.Z);
                    }
                }
            }
        }
    }
}
