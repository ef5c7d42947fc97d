/*
 * Drives the enemy side of the turn-based game one tick per call. updateEnemyUnits runs each enemy
 * through an integer AI state held in EnemyUnit.AI: 1 idles, 2 travels, 3 chases, 4 fights, 6
 * steers away after a collision. The states spend time units, move and turn the unit, play sounds
 * and spawn bullets into myEnemyBulletList. Afterwards the method clamps units to the map, handles
 * the death animation and removes finished units. Enemies find players only through EnemyScan
 * objects: moving units emit them into myEnemyScanList, and updateEnemyScan moves and grows them.
 * On the enemy turn (gameTurn 2), a scan that reaches a live player switches its owner into
 * chasing. Both methods queue finished items in a delete list and remove them after the loop.
 */
#region Using Statements
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

#endregion

namespace ParticleEngine
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Advances every enemy unit by one tick. The state machine below runs only for a unit that
        /// is alive, not shocked and has time units, and only on gameTurn 2. Map clamping, death
        /// handling, disengaging and dead-target checks then run for each unit. Units whose death
        /// sequence has finished go into myEnemyUnitDeleteList and are removed after the loop,
        /// because removing from myEnemyUnitList while it is being enumerated would throw.
        /// </summary>
        public void updateEnemyUnits()
        {

            foreach (EnemyUnit enemyUnit in myEnemyUnitList)
            {
                // A unit with shockDamage above zero is frozen here. gameTurn 2 is the enemy turn,
                // as the disengage check further down also notes.
                if (enemyUnit.isAlive && manager.gameTurn == 2 && enemyUnit.shockDamage <= 0)
                {
                    //player still alive and their turn
                    if (enemyUnit.timeUnits > 0)
                    {
                        // frameTimer is advanced here in every state, but only states 2, 3 and 6
                        // compare it and reset it. In states 1 and 4 it keeps growing, so the
                        // first call after switching to a walking state advances the walk frame at
                        // once.
                        enemyUnit.frameTimer ++;
                        //waiting for something to come up
                        if (enemyUnit.AI == 1)
                        {
                            // Idling drains one time unit every timeUnitsThreshold * 5 calls. With
                            // a threshold of 10 that is one unit per 50 calls, the slowest rate of
                            // any state.
                            enemyUnit.timeUnitsTimer ++;
                            if (enemyUnit.timeUnitsTimer >= enemyUnit.timeUnitsThreshold * 5)
                            {
                                enemyUnit.timeUnitsTimer = 0;
                                enemyUnit.timeUnits --;
                            }
                            // A unit in state 1 never keeps a target player.
                            enemyUnit.targetPlayer = 0;

                            //change our path after some delay to move into some direction
                            int targetMove = randomizer.Next(1, 50);
                            // Next(1, 50) returns 1 to 49, so this picks a new point in the
                            // -50..49 square about once in 49 calls. State 1 never moves the unit,
                            // so the new point only changes where it faces.
                            if (targetMove == 10)
                            {
                                enemyUnit.targetLocation.X = randomizer.Next(-50, 50);
                                enemyUnit.targetLocation.Z = randomizer.Next(-50, 50);
                            }

                            //scan area randomly after another delay
                            targetMove = randomizer.Next(1, 100);
                            // Next(1, 100) gives a 1 in 99 chance per call to pick a point within
                            // -40..39 of the unit on X and Z and switch to state 2, which walks
                            // there.
                            if (targetMove == 50)
                            {
                                enemyUnit.targetLocation.X = randomizer.Next((int)enemyUnit.position.X - 40, (int)enemyUnit.position.X + 40);
                                enemyUnit.targetLocation.Z = randomizer.Next((int)enemyUnit.position.Z - 40, (int)enemyUnit.position.Z + 40);
                                enemyUnit.AI = 2;
                            }

                            //get new rotation
                            Vector2 toTarget2 = new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z) -
                                                                     new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                            // Atan2 takes (X, Z) rather than (Z, X), so the bearing is measured
                            // from +Z towards +X. This matches the movement code, which adds
                            // Sin(rotation) to X and Cos(rotation) to Z.
                            float desiredAngle2 = (float)Math.Atan2(toTarget2.X, toTarget2.Y);
                            // WrapAngle keeps the error in [-π, π] so the unit turns the short
                            // way. Scaling by turnSpeed eases the turn: an error of 1 radian with
                            // turnSpeed 0.1 turns the unit 0.1 radians this call.
                            float difference2 = MathHelper.WrapAngle(desiredAngle2 - enemyUnit.rotation) * enemyUnit.turnSpeed;

                            enemyUnit.rotation += difference2;

                            //scanning
                            enemyUnit.scanTimer ++;
                            // A scan is emitted every scanFrequency * 2 calls. It carries the
                            // unit's serial so updateEnemyScan can find its owner. Its range is
                            // the unit's attackRange, which updateEnemyScan uses as a lifetime in
                            // calls.
                            if (enemyUnit.scanTimer >= enemyUnit.scanFrequency * 2)
                            {
                                enemyUnit.scanTimer = 0;
                                // enemyScan is a Game1 field used here only as a temporary, and a
                                // new object is allocated for each emission. position is a Vector3
                                // struct, so the scan keeps a copy of where the unit stood.
                                enemyScan = new EnemyScan();
                                enemyScan.size = enemyUnit.scanSize;
                                enemyScan.range = enemyUnit.attackRange;
                                enemyScan.serial = enemyUnit.serial;
                                enemyScan.position = enemyUnit.position;
                                enemyScan.direction = enemyUnit.rotation;
                                myEnemyScanList.Add(enemyScan);
                            }
                        }

                        //travelling towards a random location
                        if (enemyUnit.AI == 2)
                        {
                            // Travelling drains one time unit every timeUnitsThreshold calls, five
                            // times faster than idling.
                            enemyUnit.timeUnitsTimer++;
                            if (enemyUnit.timeUnitsTimer >= enemyUnit.timeUnitsThreshold)
                            {
                                enemyUnit.timeUnitsTimer = 0;
                                enemyUnit.timeUnits--;
                            }
                            enemyUnit.targetPlayer = 0;

                            //arrived at destination, back to random AI
                            if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z), 
                                                 new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z)) < 5)
                            {
                                // Arrival is measured on the X/Z plane within 5 units, before this
                                // call's step. The unit still takes the step below and acts in
                                // state 1 from the next call.
                                enemyUnit.AI = 1;
                                enemyUnit.targetPlayer = 0;
                            }

                            // The unit steps speed units along its heading before the heading is
                            // corrected, so each step uses the rotation from the previous call.
                            enemyUnit.position.X += (float)Math.Sin(enemyUnit.rotation) * enemyUnit.speed;
                            enemyUnit.position.Z += (float)Math.Cos(enemyUnit.rotation) * enemyUnit.speed;

                            //get new rotation
                            Vector2 toTarget2 = new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z) - 
                                                                     new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                            float desiredAngle2 = (float)Math.Atan2(toTarget2.X, toTarget2.Y);
                            float difference2 = MathHelper.WrapAngle(desiredAngle2 - enemyUnit.rotation) * enemyUnit.turnSpeed;

                            enemyUnit.rotation += difference2;

                            //walk animation
                            if (enemyUnit.frameTimer > enemyUnit.frameThreshold)
                            {
                                if (enemyUnit.frameTimer > 0)
                                {
                                    // The walk cycle has 30 frames, 0 to 29. A footstep plays on
                                    // frames 1 and 14, twice per cycle, using a random clip from
                                    // FXfootSteps indices 1 to 14.
                                    if (enemyUnit.frame == 1)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);

                                    if (enemyUnit.frame == 14)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);
                                }

                                enemyUnit.frameTimer = 0;
                                enemyUnit.frame++;
                                // After frame 29 the cycle wraps to 0. Frames 97 and up are used
                                // only by the death sequence below.
                                if (enemyUnit.frame > 29) enemyUnit.frame = 0;
                            }

                            //scanning
                            enemyUnit.scanTimer++;
                            if (enemyUnit.scanTimer >= enemyUnit.scanFrequency * 2)
                            {
                                enemyUnit.scanTimer = 0;
                                enemyScan = new EnemyScan();
                                enemyScan.size = enemyUnit.scanSize;
                                enemyScan.range = enemyUnit.attackRange;
                                enemyScan.serial = enemyUnit.serial;
                                enemyScan.position = enemyUnit.position;
                                enemyScan.direction = enemyUnit.rotation;
                                myEnemyScanList.Add(enemyScan);
                            }
                        }

                        //target seen, run to location
                        if (enemyUnit.AI == 3)
                        {
                            // Chasing drains one time unit every timeUnitsThreshold * 2 calls.
                            enemyUnit.timeUnitsTimer++;
                            if (enemyUnit.timeUnitsTimer >= enemyUnit.timeUnitsThreshold * 2)
                            {
                                enemyUnit.timeUnitsTimer = 0;
                                enemyUnit.timeUnits--;
                            }

                            // targetPlayer values 1 to 4 map to the player1..player4 fields; for
                            // any other value targetLocation stays as it was. The target is
                            // refreshed every call, so the chase follows a moving player, copying
                            // its full position including Y.
                            if (enemyUnit.targetPlayer == 1)
                            enemyUnit.targetLocation = player1.position;
                            if (enemyUnit.targetPlayer == 2)
                            enemyUnit.targetLocation = player2.position;
                            if (enemyUnit.targetPlayer == 3)
                            enemyUnit.targetLocation = player3.position;
                            if (enemyUnit.targetPlayer == 4)
                            enemyUnit.targetLocation = player4.position;

                            // Here the step comes before the walk animation and before the turn.
                            enemyUnit.position.X += (float)Math.Sin(enemyUnit.rotation) * enemyUnit.speed;
                            enemyUnit.position.Z += (float)Math.Cos(enemyUnit.rotation) * enemyUnit.speed;

                            //walk animation
                            if (enemyUnit.frameTimer > enemyUnit.frameThreshold)
                            {
                                if (enemyUnit.frameTimer > 0)
                                {
                                    if (enemyUnit.frame == 1)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);

                                    if (enemyUnit.frame == 14)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);
                                }

                                enemyUnit.frameTimer = 0;
                                enemyUnit.frame++;
                                if (enemyUnit.frame > 29) enemyUnit.frame = 0;
                            }

                            //get new rotation
                            Vector2 toTarget2 = new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z) -
                                                                     new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                            float desiredAngle2 = (float)Math.Atan2(toTarget2.X, toTarget2.Y);
                            float difference2 = MathHelper.WrapAngle(desiredAngle2 - enemyUnit.rotation) * enemyUnit.turnSpeed;

                            enemyUnit.rotation += difference2;

                            //arrived at destination, send enemy engages
                            if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z),
                                                 new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z)) < enemyUnit.attackRange)
                            {
                                // The unit switches to fighting once it is within attackRange of
                                // the target, measured after this call's step.
                                enemyUnit.AI = 4;
                            }

                            if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z),
                                                 new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z)) > enemyUnit.attackRange + 5)
                            {
                                // disengageTimer is zeroed while the target is more than
                                // attackRange + 5 away. During a chase, the disengage countdown at
                                // the end of the loop only builds up while the unit is within that
                                // distance.
                                enemyUnit.disengageTimer = 0;
                            }
                        }

                        //fight base on located player
                        if (enemyUnit.AI == 4)
                        {
                            //find this enemys target
                            foreach (Player player in myPlayerList)
                            {
                                // The target is matched by Player.serial, whereas state 3 uses the
                                // player1..player4 fields. If no player in myPlayerList has that
                                // serial, the unit neither turns nor leaves this state, but it
                                // still scans and fires below.
                                if (player.serial == enemyUnit.targetPlayer)
                                {
                                    //get new rotation
                                    Vector2 toTarget2 = new Vector2(player.position.X, player.position.Z) - 
                                                                             new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                                    float desiredAngle2 = (float)Math.Atan2(toTarget2.X, toTarget2.Y);
                                    float difference2 = MathHelper.WrapAngle(desiredAngle2 - enemyUnit.rotation) * enemyUnit.turnSpeed;

                                    enemyUnit.rotation += difference2;

                                    //player moved out of range, chase
                                    if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z),
                                                         new Vector2(player.position.X, player.position.Z)) > enemyUnit.attackRange)
                                    {
                                        // There are two distance thresholds, checked in order.
                                        // Beyond attackRange the unit goes back to chasing. Beyond
                                        // attackRange + 10 the second check overrides that, sends
                                        // it to idling and drops the target. With attackRange 20,
                                        // a player 25 away is chased and one 31 away is given up.
                                        enemyUnit.AI = 3;
                                    }

                                    //player ran away
                                    if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z),
                                                 new Vector2(player.position.X, player.position.Z)) > enemyUnit.attackRange + 10)
                                    {
                                        enemyUnit.AI = 1;
                                        enemyUnit.targetPlayer = 0;
                                    }
                                }
                            }

                            //scanning
                            enemyUnit.scanTimer++;
                            // Scans keep going while fighting. updateEnemyScan does not retarget a
                            // unit in state 4, but a hit still resets its disengageTimer.
                            if (enemyUnit.scanTimer >= enemyUnit.scanFrequency * 2)
                            {
                                enemyUnit.scanTimer = 0;
                                enemyScan = new EnemyScan();
                                enemyScan.size = enemyUnit.scanSize;
                                enemyScan.range = enemyUnit.attackRange;
                                enemyScan.serial = enemyUnit.serial;
                                enemyScan.position = enemyUnit.position;
                                enemyScan.direction = enemyUnit.rotation;
                                myEnemyScanList.Add(enemyScan);
                            }

                            //firing
                            enemyUnit.fireTimer++;
                            // Counting from a reset, a shot happens every fireRate + 1 calls,
                            // independent of the time-unit drain. The weapon cost is subtracted
                            // directly and can take timeUnits to zero or below. That stops the
                            // whole timeUnits > 0 block on later calls.
                            if (enemyUnit.fireTimer > enemyUnit.fireRate)
                            {
                                enemyUnit.fireTimer = 0;
                                // FXweapon and TEXweapon are indexed directly by the weapon
                                // number. Weapons 1 to 5 each have their own cost and bullet
                                // setup; a number outside that range gets no cost deduction and no
                                // bullet.
                                createPositionalSound(FXweapon[enemyUnit.weapon], camera.desiredTarget, enemyUnit.position);

                                if (enemyUnit.weapon == 1) enemyUnit.timeUnits -= weapon.weapon1timeUnitCost;
                                if (enemyUnit.weapon == 2) enemyUnit.timeUnits -= weapon.weapon2timeUnitCost;
                                if (enemyUnit.weapon == 3) enemyUnit.timeUnits -= weapon.weapon3timeUnitCost;
                                if (enemyUnit.weapon == 4) enemyUnit.timeUnits -= weapon.weapon4timeUnitCost;
                                if (enemyUnit.weapon == 5) enemyUnit.timeUnits -= weapon.weapon5timeUnitCost;

                                // createPointSprite is called once per shot for every weapon. It
                                // uses the unit's X/Z with a fixed Y of 1.5, not the unit's own
                                // height.
                                createPointSprite(new Vector3(enemyUnit.position.X, 1.5f, enemyUnit.position.Z), 2, 0.01f);

                                if (enemyUnit.weapon == 1)
                                {
                                    //firing shotgun towards player, we make 19 bullets in one blast
                                    for (int i = 1; i < 20; i++)
                                    {
                                        // The loop runs i from 1 to 19, giving 19 pellets. Each
                                        // pellet's heading is offset by Next(-a, a) / 100 radians,
                                        // where a is weapon1accuracy for the current difficulty;
                                        // with a = 10 the spread is -0.10 to 0.09. Speed varies by
                                        // -0.25 to +0.24 around weapon1speed.
                                        enemyBullet = new EnemyBullet();
                                        enemyBullet.serial = enemyUnit.serial;
                                        // pitch is 0, 1 or 2 and pitchAmount is -0.05 to 0.04.
                                        // Only this weapon sets them.
                                        enemyBullet.pitch = randomizer.Next(0, 3);
                                        enemyBullet.pitchAmount = randomizer.Next(-5, 5) / 100.0f;
                                        enemyBullet.color = Color.White;
                                        enemyBullet.type = enemyUnit.weapon;
                                        enemyBullet.texture = TEXweapon[enemyUnit.weapon];
                                        enemyBullet.direction = enemyUnit.rotation + randomizer.Next(-weapon.weapon1accuracy[saveData.gameDifficulty], weapon.weapon1accuracy[saveData.gameDifficulty]) / 100.0f;
                                        enemyBullet.scale = weapon.weapon1scale;
                                        // range and damage, like the accuracy values, are
                                        // per-difficulty arrays indexed by
                                        // saveData.gameDifficulty. scale, speed and origin are
                                        // single values for each weapon.
                                        enemyBullet.range = weapon.weapon1range[saveData.gameDifficulty];
                                        enemyBullet.damage = weapon.weapon1damage[saveData.gameDifficulty];
                                        enemyBullet.speed = weapon.weapon1speed + randomizer.Next(-25, 25) / 100.0f;
                                        enemyBullet.origin = weapon.weapon1origin;
                                        // Bullets start at the unit's X/Z. The height offset
                                        // depends on the weapon: +1.5 for weapons 1, 3 and 5, +1.3
                                        // for weapon 2 and -0.3 for weapon 4.
                                        enemyBullet.position.X = enemyUnit.position.X;
                                        enemyBullet.position.Y = enemyUnit.position.Y + 1.5f;
                                        enemyBullet.position.Z = enemyUnit.position.Z;
                                        myEnemyBulletList.Add(enemyBullet);
                                    }
                                }
                                //firing assault rifle towards player
                                else if (enemyUnit.weapon == 2)
                                {
                                    enemyBullet = new EnemyBullet();
                                    enemyBullet.serial = enemyUnit.serial;
                                    // Weapon 2 is the only one with a tint other than white, at
                                    // full alpha.
                                    enemyBullet.color = new Color(150, 255, 0, 255);
                                    enemyBullet.type = enemyUnit.weapon;
                                    enemyBullet.texture = TEXweapon[enemyUnit.weapon];
                                    // The single-shot weapons 2 to 5 use the same accuracy spread
                                    // as the shotgun pellets, without the speed jitter.
                                    enemyBullet.direction = enemyUnit.rotation + randomizer.Next(-weapon.weapon2accuracy[saveData.gameDifficulty], weapon.weapon2accuracy[saveData.gameDifficulty]) / 100.0f;
                                    enemyBullet.scale = weapon.weapon2scale;
                                    enemyBullet.range = weapon.weapon2range[saveData.gameDifficulty];
                                    enemyBullet.damage = weapon.weapon2damage[saveData.gameDifficulty];
                                    enemyBullet.speed = weapon.weapon2speed;
                                    enemyBullet.origin = weapon.weapon2origin;
                                    enemyBullet.position.X = enemyUnit.position.X;
                                    enemyBullet.position.Y = enemyUnit.position.Y + 1.3f;
                                    enemyBullet.position.Z = enemyUnit.position.Z;
                                    myEnemyBulletList.Add(enemyBullet);
                                }
                                //firing shock gun towards player
                                else if (enemyUnit.weapon == 3)
                                {
                                    enemyBullet = new EnemyBullet();
                                    enemyBullet.serial = enemyUnit.serial;
                                    enemyBullet.color = Color.White;
                                    enemyBullet.type = enemyUnit.weapon;
                                    enemyBullet.texture = TEXweapon[enemyUnit.weapon];
                                    enemyBullet.direction = enemyUnit.rotation + randomizer.Next(-weapon.weapon3accuracy[saveData.gameDifficulty], weapon.weapon3accuracy[saveData.gameDifficulty]) / 100.0f;
                                    enemyBullet.scale = weapon.weapon3scale;
                                    enemyBullet.range = weapon.weapon3range[saveData.gameDifficulty];
                                    enemyBullet.damage = weapon.weapon3damage[saveData.gameDifficulty];
                                    enemyBullet.speed = weapon.weapon3speed;
                                    enemyBullet.origin = weapon.weapon3origin;
                                    enemyBullet.position.X = enemyUnit.position.X;
                                    enemyBullet.position.Y = enemyUnit.position.Y + 1.5f;
                                    enemyBullet.position.Z = enemyUnit.position.Z;
                                    myEnemyBulletList.Add(enemyBullet);
                                }
                                //firing laser towards player
                                else if (enemyUnit.weapon == 4)
                                {
                                    enemyBullet = new EnemyBullet();
                                    enemyBullet.serial = enemyUnit.serial;
                                    enemyBullet.color = Color.White;
                                    enemyBullet.type = enemyUnit.weapon;
                                    enemyBullet.texture = TEXweapon[enemyUnit.weapon];
                                    enemyBullet.direction = enemyUnit.rotation + randomizer.Next(-weapon.weapon4accuracy[saveData.gameDifficulty], weapon.weapon4accuracy[saveData.gameDifficulty]) / 100.0f;
                                    enemyBullet.scale = weapon.weapon4scale;
                                    enemyBullet.range = weapon.weapon4range[saveData.gameDifficulty];
                                    enemyBullet.damage = weapon.weapon4damage[saveData.gameDifficulty];
                                    enemyBullet.speed = weapon.weapon4speed;
                                    enemyBullet.origin = weapon.weapon4origin;
                                    enemyBullet.position.X = enemyUnit.position.X;
                                    enemyBullet.position.Y = enemyUnit.position.Y - 0.3f;
                                    enemyBullet.position.Z = enemyUnit.position.Z;
                                    myEnemyBulletList.Add(enemyBullet);
                                }
                                else if (enemyUnit.weapon == 5)
                                {
                                    enemyBullet = new EnemyBullet();
                                    enemyBullet.serial = enemyUnit.serial;
                                    enemyBullet.color = Color.White;
                                    enemyBullet.type = enemyUnit.weapon;
                                    // Weapon 5 takes its texture from TEXplasma[1] rather than
                                    // TEXweapon.
                                    enemyBullet.texture = TEXplasma[1];
                                    enemyBullet.direction = enemyUnit.rotation + randomizer.Next(-weapon.weapon5accuracy[saveData.gameDifficulty], weapon.weapon5accuracy[saveData.gameDifficulty]) / 100.0f;
                                    enemyBullet.scale = weapon.weapon5scale;
                                    enemyBullet.range = weapon.weapon5range[saveData.gameDifficulty];
                                    enemyBullet.damage = weapon.weapon5damage[saveData.gameDifficulty];
                                    enemyBullet.speed = weapon.weapon5speed;
                                    enemyBullet.origin = weapon.weapon5origin;
                                    enemyBullet.position.X = enemyUnit.position.X;
                                    enemyBullet.position.Y = enemyUnit.position.Y + 1.5f;
                                    enemyBullet.position.Z = enemyUnit.position.Z;
                                    myEnemyBulletList.Add(enemyBullet);
                                }
                            }
                        }

                        //target seen, retreating
                        if (enemyUnit.AI == 5)
                        {

                        }

                        //avoid something after a collision
                        if (enemyUnit.AI == 6)
                        {
                            // Avoiding drains time units at the same rate as travelling.
                            enemyUnit.timeUnitsTimer ++;
                            if (enemyUnit.timeUnitsTimer >= enemyUnit.timeUnitsThreshold)
                            {
                                enemyUnit.timeUnitsTimer = 0;
                                enemyUnit.timeUnits --;
                            }

                            //arrived at destination, back to whatever AI this unit is
                            if (Vector2.Distance(new Vector2(enemyUnit.position.X, enemyUnit.position.Z),
                                                 new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z)) < 1)
                            {

                                // Once within 1 unit of the avoidance point, the unit resumes
                                // chasing if it still has a target and otherwise idles. The
                                // foliage handler clears targetPlayer before entering this state,
                                // but the map-limit handler does not, so a unit pushed back from
                                // the map edge during a chase can return to state 3.
                                if (enemyUnit.targetPlayer != 0)
                                {
                                    enemyUnit.AI = 3;
                                }

                                if (enemyUnit.targetPlayer == 0)
                                {
                                    enemyUnit.AI = 1;
                                    enemyUnit.targetPlayer = 0;
                                }
                                
                            }

                            //walk animation
                            if (enemyUnit.frameTimer > enemyUnit.frameThreshold)
                            {
                                if (enemyUnit.frameTimer > 0)
                                {
                                    if (enemyUnit.frame == 1)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);

                                    if (enemyUnit.frame == 14)
                                        createPositionalSound(FXfootSteps[randomizer.Next(1, 15)], camera.desiredTarget, enemyUnit.position);
                                }

                                enemyUnit.frameTimer = 0;
                                enemyUnit.frame++;
                                if (enemyUnit.frame > 29) enemyUnit.frame = 0;
                            }

                            // The step comes after the animation and before the turn, as in state
                            // 3.
                            enemyUnit.position.X += (float)Math.Sin(enemyUnit.rotation) * enemyUnit.speed;
                            enemyUnit.position.Z += (float)Math.Cos(enemyUnit.rotation) * enemyUnit.speed;

                            //get new rotation
                            Vector2 toTarget2 = new Vector2(enemyUnit.targetLocation.X, enemyUnit.targetLocation.Z) - 
                                                                     new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                            float desiredAngle2 = (float)Math.Atan2(toTarget2.X, toTarget2.Y);
                            // The extra -0.2 lowers the desired heading by 0.2 radians. The unit
                            // therefore steers to one side of the avoidance point instead of
                            // straight at it.
                            float difference2 = MathHelper.WrapAngle(desiredAngle2 - enemyUnit.rotation - 0.2f) * enemyUnit.turnSpeed;

                            enemyUnit.rotation += difference2;

                        }


                        // Each foliage item is treated as a square of half-width boundingSize
                        // around its X/Z position. Each of the four checks looks for the unit in a
                        // 1-unit strip just outside one face, using strict comparisons. On a hit
                        // it pushes the unit to the strip's outer edge, clears its target and
                        // enters state 6 with a point leading away from that face.
                        foreach (Foliage foliage in myFoliageList)
                        {
                            if (enemyUnit.position.X > foliage.position.X - foliage.boundingSize && 
                                enemyUnit.position.X < foliage.position.X + foliage.boundingSize &&
                                enemyUnit.position.Z > foliage.position.Z - foliage.boundingSize - 1 &&
                                enemyUnit.position.Z < foliage.position.Z - foliage.boundingSize)
                            {
                                enemyUnit.targetPlayer = 0;
                                enemyUnit.AI = 6;
                                enemyUnit.position.Z = foliage.position.Z - foliage.boundingSize - 1;
                                // For the -Z face, the new point has X within -10..+9 of the unit.
                                // Its Z is exactly 5 below the unit, because both bounds of that
                                // Next call are equal and Next(a, a) returns a. Y is fixed at 2.0.
                                enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 10, (int)enemyUnit.position.X + 10), 
                                                                                                              2.0f, randomizer.Next((int)enemyUnit.position.Z - 5, (int)enemyUnit.position.Z - 5));
                            }

                            if (enemyUnit.position.X > foliage.position.X - foliage.boundingSize && 
                                enemyUnit.position.X < foliage.position.X + foliage.boundingSize &&
                                enemyUnit.position.Z < foliage.position.Z + foliage.boundingSize + 1 &&
                                enemyUnit.position.Z > foliage.position.Z + foliage.boundingSize)
                            {
                                enemyUnit.targetPlayer = 0;
                                enemyUnit.AI = 6;
                                enemyUnit.position.Z = foliage.position.Z + foliage.boundingSize + 1;
                                // For the +Z face, Z is exactly 5 above the pushed-out unit and X
                                // is spread as for the -Z face.
                                enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 10, (int)enemyUnit.position.X + 10), 
                                                                                                              2.0f, randomizer.Next((int)enemyUnit.position.Z + 5, (int)enemyUnit.position.Z + 5));
                            }

                            if (enemyUnit.position.X > foliage.position.X + foliage.boundingSize &&
                                enemyUnit.position.X < foliage.position.X + foliage.boundingSize + 1 &&
                                enemyUnit.position.Z > foliage.position.Z - foliage.boundingSize && 
                                enemyUnit.position.Z < foliage.position.Z + foliage.boundingSize)
                            {
                                enemyUnit.targetPlayer = 0;
                                enemyUnit.AI = 6;
                                enemyUnit.position.X = foliage.position.X + foliage.boundingSize + 1;
                                // For the +X face, X is exactly 5 beyond the unit and Z is within
                                // -10..+9 of it.
                                enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X + 5, (int)enemyUnit.position.X + 5), 
                                                                                                              2.0f, randomizer.Next((int)enemyUnit.position.Z - 10, (int)enemyUnit.position.Z + 10));
                            }

                            if (enemyUnit.position.X > foliage.position.X - foliage.boundingSize - 1 &&
                                enemyUnit.position.X < foliage.position.X - foliage.boundingSize &&
                                enemyUnit.position.Z > foliage.position.Z - foliage.boundingSize &&
                                enemyUnit.position.Z < foliage.position.Z + foliage.boundingSize)
                            {
                                enemyUnit.targetPlayer = 0;
                                enemyUnit.AI = 6;
                                enemyUnit.position.X = foliage.position.X - foliage.boundingSize - 1;
                                // For the -X face, X is exactly 5 below the unit and Z is spread
                                // as for the +X face.
                                enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 5, (int)enemyUnit.position.X - 5), 
                                                                                                              2.0f, randomizer.Next((int)enemyUnit.position.Z - 10, (int)enemyUnit.position.Z + 10));
                            }
                        }
                    }//END IF TIMEUNITS

                }//END CAN MOVE

                //map limits
                if (enemyUnit.position.X > 130.0f)
                {
                    // Map limits run for every unit on every call, alive or not and on any turn. X
                    // and Z are clamped to -150..130 and the unit enters state 6 aimed back
                    // inside. For example, X clamped to 130 gives a target X of 120 to 124, with Z
                    // within -5..+4 of the unit; targetPlayer is left unchanged.
                    enemyUnit.position.X = 130.0f;
                    enemyUnit.AI = 6;
                    enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 10, (int)enemyUnit.position.X - 5), 
                                                                                     2.0f, randomizer.Next((int)enemyUnit.position.Z - 5, (int)enemyUnit.position.Z + 5));
                }

                if (enemyUnit.position.X < -150.0f)
                {
                    // At the -150 edge the target X is -145 to -141, because Next excludes its
                    // upper bound.
                    enemyUnit.position.X = -150.0f;
                    enemyUnit.AI = 6;
                    enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X + 5, (int)enemyUnit.position.X + 10), 
                                                                                     2.0f, randomizer.Next((int)enemyUnit.position.Z - 5, (int)enemyUnit.position.Z + 5));
                }

                // The Z edges mirror the X edges: at 130 the target Z is 120 to 124, and at -150
                // it is -145 to -141, with X within -5..+4 of the unit.
                if (enemyUnit.position.Z > 130.0f)
                {
                    enemyUnit.position.Z = 130.0f;
                    enemyUnit.AI = 6;
                    enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 5, (int)enemyUnit.position.X + 5), 
                                                                                     2.0f, randomizer.Next((int)enemyUnit.position.Z - 10, (int)enemyUnit.position.Z - 5));
                }

                if (enemyUnit.position.Z < -150.0f)
                {
                    enemyUnit.position.Z = -150.0f;
                    enemyUnit.AI = 6;
                    enemyUnit.targetLocation = new Vector3(randomizer.Next((int)enemyUnit.position.X - 5, (int)enemyUnit.position.X + 5), 
                                                                                     2.0f, randomizer.Next((int)enemyUnit.position.Z + 5, (int)enemyUnit.position.Z + 10));
                }



                if (enemyUnit.isAlive)
                {
                    // Death is handled once, on the call where health first reaches zero or below.
                    // The call plays a random clip from FXalienDie indices 1 to 4 and jumps to
                    // frame 97. Nothing in this method sets isAlive back to true.
                    if (enemyUnit.health <= 0)
                    {
                        createPositionalSound(FXalienDie[randomizer.Next(1, 5)], camera.desiredPosition, enemyUnit.position);
                        enemyUnit.isAlive = false;
                        enemyUnit.frame = 97;
                    }
                }

                if (!enemyUnit.isAlive)
                {
                    // Dead units advance frameTimer here themselves, because the increment at the
                    // top runs only for living units. Frames step from 97 to 106, one step per
                    // frameThreshold + 1 calls.
                    enemyUnit.frameTimer++;
                    if (enemyUnit.frameTimer > enemyUnit.frameThreshold)
                    {
                        enemyUnit.frameTimer = 0;
                        if (enemyUnit.frame < 106) enemyUnit.frame++;
                        if (enemyUnit.frame >= 106)
                        {
                            // After frame 106 the body sinks 0.005 on each step. From a Y of 2.0,
                            // about 200 steps pass before Y drops below 1 and the unit is queued;
                            // it is removed and counted at the end of this same call.
                            enemyUnit.position.Y -= 0.005f;
                            if (enemyUnit.position.Y < 1) myEnemyUnitDeleteList.Add(enemyUnit);
                        }
                    }
                }

                if (manager.gameTurn == 2)//enemy turn
                {
                    // The disengage countdown runs on every enemy-turn call for every unit,
                    // including frozen, out-of-time or dead ones. Reaching disengageThreshold
                    // sends the unit travelling and drops its target. Scan hits and distant chases
                    // reset the timer.
                    enemyUnit.disengageTimer++;
                    if (enemyUnit.disengageTimer >= enemyUnit.disengageThreshold)//hasn't seen a player in awhile
                    {
                        enemyUnit.disengageTimer = 0;
                        enemyUnit.AI = 2;
                        enemyUnit.targetPlayer = 0;
                    }
                }

                //Player1 dead
                if (enemyUnit.targetPlayer == 1 && !player1.isAlive) {
                    // Targets 1 to 4 are checked against the player1..player4 fields, and a unit
                    // whose target has died goes back to idling. These checks run on every call,
                    // not only on the enemy turn.
                    enemyUnit.targetPlayer = 0;
                    enemyUnit.AI = 1;
                }

                //Player2 dead
                if (enemyUnit.targetPlayer == 2 && !player2.isAlive) {
                    enemyUnit.targetPlayer = 0;
                    enemyUnit.AI = 1;
                }

                //Player3 dead
                if (enemyUnit.targetPlayer == 3 && !player3.isAlive) {
                    enemyUnit.targetPlayer = 0;
                    enemyUnit.AI = 1;
                }

                //Player4 dead
                if (enemyUnit.targetPlayer == 4 && !player4.isAlive) {
                    enemyUnit.targetPlayer = 0;
                    enemyUnit.AI = 1;
                }
            }

            //add enemy unit to kill here
            foreach (EnemyUnit enemyUnit in myEnemyUnitDeleteList)
            {
                // enemiesKilled is incremented when a unit is removed, after its death sequence
                // and sinking finish, not when its health runs out.
                manager.enemiesKilled ++;
                myEnemyUnitList.Remove(enemyUnit);
            }

            // Clearing the queue stops removed units from being counted again on later calls.
            myEnemyUnitDeleteList.Clear();
        }
        /// <summary>
        /// Advances every pending scan by one tick. Each scan moves along its heading and widens
        /// its detection radius. It expires after range calls or on entering foliage. On the enemy
        /// turn it can alert its owning unit when a living player is inside the radius. Finished
        /// scans are queued and removed after the loop, since myEnemyScanList cannot be changed
        /// while enumerated.
        /// </summary>
        public void updateEnemyScan()
        {

            //enemy scan
            foreach (EnemyScan enemyScan in myEnemyScanList)
            {
                // Scans use the same Sin/Cos heading convention as units. speed is not assigned
                // where updateEnemyUnits creates scans, so it keeps whatever value a new EnemyScan
                // has.
                enemyScan.position.X += (float)Math.Sin(enemyScan.direction) * enemyScan.speed;
                enemyScan.position.Z += (float)Math.Cos(enemyScan.direction) * enemyScan.speed;

                // After k calls the radius is the starting scanSize plus k. With scanSize 3, a
                // player 8 units from the scan's centre is first inside after 6 calls, since the
                // test is a strict less-than.
                enemyScan.size++;
                enemyScan.life++;

                // life counts calls, so range (the owner's attackRange) acts as a lifetime. With
                // range 20 the scan is queued on its 21st update. It is still processed for the
                // rest of this call and can still trigger below.
                if (enemyScan.life > enemyScan.range)
                {
                    myEnemyScanDeleteList.Add(enemyScan);
                }

                //foliage blocks the scan
                foreach (Foliage foliage in myFoliageList)
                {
                    // Here foliage is a circle of radius boundingSize, unlike the square used for
                    // unit collisions. A scan queued here can still alert its owner in the same
                    // call.
                    if (Vector2.Distance(new Vector2(enemyScan.position.X, enemyScan.position.Z), new Vector2(foliage.position.X, foliage.position.Z)) < foliage.boundingSize)
                    {
                        myEnemyScanDeleteList.Add(enemyScan);
                    }
                }

                //check for trigger
                if (manager.gameTurn == 2)
                {
                    foreach (EnemyUnit enemyUnit in myEnemyUnitList)
                    {
                        // The owner is found by serial. If that unit is no longer in
                        // myEnemyUnitList, the scan has no effect and simply expires.
                        if (enemyUnit.serial == enemyScan.serial)
                        {
                            foreach (Player player in myPlayerList)
                            {
                                if (Vector2.Distance(new Vector2(enemyScan.position.X, enemyScan.position.Z),
                                                     new Vector2(player.position.X, player.position.Z)) < enemyScan.size &&
                                                     player.isAlive)
                                {
                                    // Any live player inside the radius resets the owner's
                                    // disengageTimer. Only owners not in state 4 or 6 switch to
                                    // chasing; if several players are inside, the last match in
                                    // myPlayerList becomes the target. The same scan can be queued
                                    // more than once, and List.Remove on an item already removed
                                    // just returns false.
                                    enemyUnit.disengageTimer = 0;
                                    if (enemyUnit.AI != 4 && enemyUnit.AI != 6)
                                    {
                                        enemyUnit.AI = 3;
                                        enemyUnit.targetPlayer = player.serial;
                                        myEnemyScanDeleteList.Add(enemyScan);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            foreach (EnemyScan enemyScan in myEnemyScanDeleteList)
            {
                myEnemyScanList.Remove(enemyScan);
            }

            // Clearing the queue means no stale entries carry over to the next call.
            myEnemyScanDeleteList.Clear();
        }
    }
}
