/*
 * Drives player auto-combat frame by frame. Idle living players send out scan rings. A ring that
 * reaches a living enemy locks its owner onto that enemy, and a locked player fires while the
 * target stays in range and ammunition and time units last. updatePlayerScan runs that cycle and
 * calls createPlayerBullet, which charges time units, plays effects and fills myPlayerBulletList.
 * updatePlayerBullets then moves the bullets, leaves trail sprites, applies hits and drops spent
 * bullets. Players are reached both through myPlayerList and through the player1 to player4
 * fields, matched by serial 1 to 4.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using System.Xml.Serialization;

namespace ParticleEngine
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Runs once per update in three stages. First, while manager.gameTurn is 1, it spawns scan
        /// rings from idle living players. Next it advances every ring and turns a ring's contact
        /// with a living enemy into a target lock for the ring's owner. Last it counts each
        /// player's lock timeout and fire delay and fires at the locked enemy. fireTimer resets
        /// only when a shot is attempted, so after a quiet spell it is already past fireThreshold,
        /// and a fresh lock fires within the same call that set it.
        /// </summary>
        public void updatePlayerScan()
        {
            //Generates scan rings periodically
            if (manager.gameTurn  == 1)
            {
                foreach (Player player in myPlayerList)
                {

                    // Dead players neither emit rings nor have their lock cleared here; the
                    // timeout and fire stages still run for them.
                    if (player.isAlive == true)
                    {
                        if (player.isMoving == true)
                        {
                            // Moving drops the lock: targetNumber 0 is the value this code writes
                            // whenever a target is cleared, and isAttacking false keeps the fire
                            // stage from shooting.
                            player.targetNumber = 0;
                            player.isAttacking = false;
                        }

                        if (player.isMoving == false)
                        {
                            // scanTimer counts idle frames only and is not reset by moving, so a
                            // player that stops again resumes from the count it had.
                            player.scanTimer++;

                            // With scanThreshold 30 a ring is emitted on every 30th idle frame:
                            // the counter reaches 30, a ring spawns and the counter returns to 0.
                            if (player.scanTimer >= player.scanThreshold)
                            {
                                player.scanTimer = 0;
                                // playerScan here is the Game1 field, which is left pointing at
                                // the newest ring.
                                playerScan = new PlayerScan();
                                playerScan.serial = player.serial;
                                playerScan.range = player.attackRange;                                                                
                                playerScan.position = player.position;
                                // The ring travels along the ground line from the player's
                                // lastCameraPosition through the player and onward. Atan2 takes
                                // (X, Z) in that order so that Sin and Cos of the angle give the X
                                // and Z parts of that unit direction in the ring update; a
                                // relation of (0, 5) gives angle 0, so the ring moves only along
                                // +Z.
                                Vector2 spriteRelation = new Vector2(player.position.X, player.position.Z) - new Vector2(player.lastCameraPosition.X, player.lastCameraPosition.Z);
                                float direction = (float)Math.Atan2(spriteRelation.X, spriteRelation.Y);
                                playerScan.direction = direction;
                                myPlayerScanList.Add(playerScan);
                            }
                        }
                    }
                }
            }

            //update individual rings
            foreach (PlayerScan playerScan in myPlayerScanList)
            {
                // Each frame the ring moves speed units along its direction, while size (its hit
                // radius against enemies) and distance each grow by 1 whatever the speed.
                playerScan.position.X += (float)Math.Sin(playerScan.direction) * playerScan.speed;
                playerScan.position.Z += (float)Math.Cos(playerScan.direction) * playerScan.speed;
                playerScan.size++;
                playerScan.distance++;
                                
                //delete rings that are larger than range
                if (playerScan.distance > playerScan.range)
                {
                    myPlayerScanDeleteList.Add(playerScan);                    
                }



                //delete rings that hit foliage
                foreach (Foliage foliage in myFoliageList)
                {
                    if (Vector2.Distance(new Vector2(foliage.position.X, foliage.position.Z), new Vector2(playerScan.position.X, playerScan.position.Z)) < foliage.boundingSize)
                    {
                        myPlayerScanDeleteList.Add(playerScan);
                    }
                }


                //targetting
                foreach (EnemyUnit enemyUnit in myEnemyUnitList)
                {

                    // A hit needs the enemy's ground distance to be under the ring's current size,
                    // so the reach widens one unit per frame as the ring travels.
                    if (Vector2.Distance(new Vector2(playerScan.position.X, playerScan.position.Z), new Vector2(enemyUnit.position.X, enemyUnit.position.Z)) < playerScan.size)
                    {
                        if (enemyUnit.isAlive == true)
                        {          
                            //check which ship hit it
                            foreach (Player player in myPlayerList)
                            {
                                // The ring carries only its owner's serial, so the owner is found
                                // by scanning myPlayerList; an owner in state "Inactive" gets no
                                // lock and the ring keeps travelling.
                                if (player.serial == playerScan.serial && player.state != "Inactive")
                                {
                                    //target activated
                                    player.state = "Engaged";
                                    // Resetting timeOutTimer keeps the lock for another
                                    // timeOutThreshold frames. If one ring touches several living
                                    // enemies in a frame, each overwrites targetNumber and the
                                    // last one in myEnemyUnitList wins.
                                    player.timeOutTimer = 0;
                                    player.targetNumber = enemyUnit.serial;
                                    player.isAttacking = true;
                                    myPlayerScanDeleteList.Add(playerScan);
                                }                                
                            }
                        }
                    }
                }
            }


            //shot timeout and attack
            foreach (Player player in myPlayerList)
            {


                // timeOutTimer counts every frame for every player, alive or not, and only a ring
                // hit resets it, so a lock ends timeOutThreshold frames after the last ring
                // contact unless cleared sooner.
                player.timeOutTimer++;
                //target timed out
                
                if (player.timeOutTimer > player.timeOutThreshold)
                {                    
                    player.isAttacking = false;
                    player.targetNumber = 0;
                }               

                // fireTimer also counts every frame and is reset only when an in-range shot is
                // attempted, whether or not there is ammunition for a bullet.
                player.fireTimer++;
                if (player.fireTimer > player.fireThreshold)
                {
                    // timeUnits must be positive to shoot; createPlayerBullet then subtracts the
                    // weapon's cost, which may leave it at or below zero, after which this check
                    // blocks firing.
                    if (player.isAttacking == true && player.isAlive == true && player.timeUnits > 0)
                    {
                        foreach (EnemyUnit enemyUnit in myEnemyUnitList)
                        {

                            // The locked enemy is found by serial. A dead target is passed over
                            // without clearing the lock, which then ends through the timeout or a
                            // new ring hit.
                            if (player.targetNumber == enemyUnit.serial)
                            {

                                if (enemyUnit.isAlive == true)
                                {
                                    //convert direction for bullet creator and ball mover
                                    if (Vector2.Distance(new Vector2(player.position.X, player.position.Z), new Vector2(enemyUnit.position.X, enemyUnit.position.Z)) < player.attackRange)
                                    {
                                        // The relation points from the enemy to the player, and
                                        // its distance has already been checked against
                                        // attackRange above.
                                        Vector2 spriteRelation = new Vector2(player.position.X, player.position.Z) - new Vector2(enemyUnit.position.X, enemyUnit.position.Z);
                                        // Atan2(Z, X) combined with the -direction - 1.57f
                                        // conversion gives an angle whose Sin and Cos move toward
                                        // the enemy: an enemy straight along +X gives relation
                                        // (-d, 0), Atan2 of 3.14, a passed angle of -4.71, and
                                        // Sin/Cos of about (1, 0), so bullets move along +X.
                                        float direction = (float)Math.Atan2(spriteRelation.Y, spriteRelation.X);    
                                        
                                        //calculate axis rotation and rotation matrixes                                                        
                                        //rotate ship towards target                                    
                                        if (player.serial == 1)
                                            player1World = Matrix.CreateRotationY(-direction - 1.57f) * Matrix.CreateTranslation(player1.position);
                                        if (player.serial == 2)
                                            player2World = Matrix.CreateRotationY(-direction - 1.57f) * Matrix.CreateTranslation(player2.position);
                                        if (player.serial == 3)
                                            player3World = Matrix.CreateRotationY(-direction - 1.57f) * Matrix.CreateTranslation(player3.position);
                                        if (player.serial == 4)
                                            player4World = Matrix.CreateRotationY(-direction - 1.57f) * Matrix.CreateTranslation(player4.position);

                                        // With fireThreshold 20 the next shot waits until
                                        // fireTimer reaches 21, so a held lock fires on every 21st
                                        // frame.
                                        player.fireTimer = 0;

                                        //create weaponfire                                                                
                                        if (player.weapon == 1)
                                        {
                                            // Weapon 1 spends 10 rounds per burst from the
                                            // player.weapon slot of the matching player's ammo
                                            // array and needs at least 10; 25 rounds give two
                                            // bursts and leave 5 that this branch cannot spend.
                                            if (player.serial == 1 && saveData.player1ammo[player.weapon] >= 10)
                                            {
                                                saveData.player1ammo[player.weapon] -= 10;    
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 2 && saveData.player2ammo[player.weapon] >= 10)
                                            {            
                                                saveData.player2ammo[player.weapon] -= 10;    
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 3 && saveData.player3ammo[player.weapon] >= 10)
                                            {           
                                                saveData.player3ammo[player.weapon] -= 10;   
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 4 && saveData.player4ammo[player.weapon] >= 10)
                                            {           
                                                saveData.player4ammo[player.weapon] -= 10;   
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                        }
                                        else
                                        {
                                            // Every other weapon spends 1 round per shot and fires
                                            // while at least 1 remains.
                                            if (player.serial == 1 && saveData.player1ammo[player.weapon] >= 1)
                                            {
                                                saveData.player1ammo[player.weapon] -= 1;  
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 2 && saveData.player2ammo[player.weapon] >= 1)
                                            {
                                                saveData.player2ammo[player.weapon] -= 1;  
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 3 && saveData.player3ammo[player.weapon] >= 1)
                                            {
                                                saveData.player3ammo[player.weapon] -= 1;  
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                            if (player.serial == 4 && saveData.player4ammo[player.weapon] >= 1)
                                            {
                                                saveData.player4ammo[player.weapon] -= 1;  
                                                createPlayerBullet(player.weapon, -direction - 1.57f, player.serial); //launch mechanic
                                            }
                                        }
                                    }
                                    else if (Vector2.Distance(new Vector2(player.position.X, player.position.Z), new Vector2(enemyUnit.position.X, enemyUnit.position.Z)) >= player.attackRange)
                                    {
                                        // The lock drops as soon as the target is at or beyond
                                        // attackRange; a new ring hit is needed to lock again.
                                        player.isAttacking = false;
                                        player.targetNumber = 0;
                                    }
                                }                                
                            }
                        }
                    }
                }
            }

            // Rings are removed only after every loop over myPlayerScanList has finished, because
            // changing a List<T> inside a foreach over it throws.
            foreach (PlayerScan playerScan in myPlayerScanDeleteList)
            {
                myPlayerScanList.Remove(playerScan);
            }
            // Clearing the queue keeps these rings from being removed again next frame.
            myPlayerScanDeleteList.Clear();
        }



        /// <summary>
        /// Fires one shot of weaponType for the player whose serial is sourcePlayer. It vibrates,
        /// plays the weapon sound at that player, puts a sprite above the player, charges the
        /// weapon's time-unit cost once, and adds projectiles to myPlayerBulletList. Weapon 1 adds
        /// a bundle of pellets with random speed and vertical drift; weapons 2 to 5 add one bullet
        /// each. direction is read by updatePlayerBullets through Sin for X and Cos for Z. Range,
        /// damage and accuracy come from per-weapon tables indexed by the upgrade levels stored in
        /// saveData.
        /// </summary>
        public void createPlayerBullet(int weaponType, float direction, int sourcePlayer)
        {
            createVibration(0.6f, 0f, 10);
            // The sound is placed at the position of the player field whose serial matches
            // sourcePlayer.
            if (sourcePlayer == 1)
                createPositionalSound(FXweapon[weaponType], camera.desiredTarget, player1.position);
            if (sourcePlayer == 2)
                createPositionalSound(FXweapon[weaponType], camera.desiredTarget, player2.position);
            if (sourcePlayer == 3)
                createPositionalSound(FXweapon[weaponType], camera.desiredTarget, player3.position);
            if (sourcePlayer == 4)
                createPositionalSound(FXweapon[weaponType], camera.desiredTarget, player4.position);

            foreach (Player thisPlayer in myPlayerList)
            {
                if (sourcePlayer == thisPlayer.serial)
                {
                    // The sprite sits at a fixed height of 1.5 rather than at the player's own Y.
                    createPointSprite(new Vector3(thisPlayer.position.X, 1.5f, thisPlayer.position.Z), 2, 0.01f);
                    // Time units are charged once per call, so weapon 1's whole bundle costs a
                    // single weapon1timeUnitCost.
                    if (weaponType == 1)
                        thisPlayer.timeUnits -= weapon.weapon1timeUnitCost;
                    if (weaponType == 2)
                        thisPlayer.timeUnits -= weapon.weapon2timeUnitCost;
                    if (weaponType == 3)
                        thisPlayer.timeUnits -= weapon.weapon3timeUnitCost;
                    if (weaponType == 4)
                        thisPlayer.timeUnits -= weapon.weapon4timeUnitCost;
                    if (weaponType == 5)
                        thisPlayer.timeUnits -= weapon.weapon5timeUnitCost;
                }
            }

            if (weaponType == 1)
            {
                //create a bundle of 19 bullets
                for (int i = 1; i < 20; i++)
                {
                    playerBullet = new PlayerBullet();
                    playerBullet.serial = sourcePlayer;
                    // Next(0, 3) yields 0, 1 or 2: updatePlayerBullets raises pitch 1 pellets by
                    // pitchAmount each frame, lowers pitch 2 and leaves 0 level. pitchAmount runs
                    // from -0.05 to 0.04 because Next's upper bound is exclusive, and a negative
                    // amount reverses the drift.
                    playerBullet.pitch = randomizer.Next(0, 3);
                    playerBullet.pitchAmount = randomizer.Next(-5, 5)/100f;
                    playerBullet.color = Color.White;
                    playerBullet.type = weaponType;
                    playerBullet.texture = TEXweapon[weaponType];
                    // The spread is a whole number in [-a, a) divided by 100 radians, where a is
                    // the accuracy entry at the stored upgrade level; a of 10 gives offsets from
                    // -0.10 to 0.09, and a larger entry means a wider cone.
                    playerBullet.direction = direction + randomizer.Next(-weapon.weapon1accuracy[saveData.weapon1Accuracylevel], weapon.weapon1accuracy[saveData.weapon1Accuracylevel]) / 100f;
                    playerBullet.scale = weapon.weapon1scale;
                    playerBullet.range = weapon.weapon1range[saveData.weapon1Rangelevel];
                    playerBullet.damage = weapon.weapon1damage[saveData.weapon1Damagelevel];
                    // Each pellet's speed varies by -0.25 to 0.24, so the bundle stretches along
                    // its path as well as sideways.
                    playerBullet.speed = weapon.weapon1speed  + randomizer.Next(-25, 25)/100f;
                    playerBullet.origin = weapon.weapon1origin;
                    // Spawn point is the firing player's field position raised 1.5 units; for a
                    // sourcePlayer outside 1 to 4 no position is written.
                    if (sourcePlayer == 1)
                    {
                        playerBullet.position.X = player1.position.X;
                        playerBullet.position.Y = player1.position.Y + 1.5f;
                        playerBullet.position.Z = player1.position.Z;
                    }
                    if (sourcePlayer == 2)
                    {
                        playerBullet.position.X = player2.position.X;
                        playerBullet.position.Y = player2.position.Y + 1.5f;
                        playerBullet.position.Z = player2.position.Z;
                    }
                    if (sourcePlayer == 3)
                    {
                        playerBullet.position.X = player3.position.X;
                        playerBullet.position.Y = player3.position.Y + 1.5f;
                        playerBullet.position.Z = player3.position.Z;
                    }
                    if (sourcePlayer == 4)
                    {
                        playerBullet.position.X = player4.position.X;
                        playerBullet.position.Y = player4.position.Y + 1.5f;
                        playerBullet.position.Z = player4.position.Z;
                    }
                    myPlayerBulletList.Add(playerBullet);
                }
            }


            if (weaponType == 2)
            {
                playerBullet = new PlayerBullet();
                playerBullet.serial = sourcePlayer;
                // Weapon 2 gets a fixed (150, 255, 0) tint and spawns 1.3 above the player; its
                // speed has no random part.
                playerBullet.color = new Color(150, 255, 0, 255);
                playerBullet.type = weaponType;
                playerBullet.texture = TEXweapon[weaponType];                
                playerBullet.direction = direction + randomizer.Next(-weapon.weapon2accuracy[saveData.weapon2Accuracylevel], weapon.weapon2accuracy[saveData.weapon2Accuracylevel]) / 100f;
                playerBullet.scale = weapon.weapon2scale;
                playerBullet.range = weapon.weapon2range[saveData.weapon2Rangelevel];
                playerBullet.damage = weapon.weapon2damage[saveData.weapon2Damagelevel];
                playerBullet.speed = weapon.weapon2speed;
                playerBullet.origin = weapon.weapon2origin;
                if (sourcePlayer == 1)
                {
                    playerBullet.position.X = player1.position.X;
                    playerBullet.position.Y = player1.position.Y + 1.3f;
                    playerBullet.position.Z = player1.position.Z;
                }
                if (sourcePlayer == 2)
                {
                    playerBullet.position.X = player2.position.X;
                    playerBullet.position.Y = player2.position.Y + 1.3f;
                    playerBullet.position.Z = player2.position.Z;
                }
                if (sourcePlayer == 3)
                {
                    playerBullet.position.X = player3.position.X;
                    playerBullet.position.Y = player3.position.Y + 1.3f;
                    playerBullet.position.Z = player3.position.Z;
                }
                if (sourcePlayer == 4)
                {
                    playerBullet.position.X = player4.position.X;
                    playerBullet.position.Y = player4.position.Y + 1.3f;
                    playerBullet.position.Z = player4.position.Z;
                }
                myPlayerBulletList.Add(playerBullet);

            }

            if (weaponType == 3)
            {
                // Weapon 3 is built like the others here; updatePlayerBullets later spins it and
                // leaves a trail only every fourth frame.
                playerBullet = new PlayerBullet();
                playerBullet.serial = sourcePlayer;
                playerBullet.color = Color.White;
                playerBullet.type = weaponType;
                playerBullet.texture = TEXweapon[weaponType];
                playerBullet.direction = direction + randomizer.Next(-weapon.weapon3accuracy[saveData.weapon3Accuracylevel], weapon.weapon3accuracy[saveData.weapon3Accuracylevel]) / 100f;
                playerBullet.scale = weapon.weapon3scale;
                playerBullet.range = weapon.weapon3range[saveData.weapon3Rangelevel];
                playerBullet.damage = weapon.weapon3damage[saveData.weapon3Damagelevel];
                playerBullet.speed = weapon.weapon3speed;
                playerBullet.origin = weapon.weapon3origin;
                if (sourcePlayer == 1)
                {
                    playerBullet.position.X = player1.position.X;
                    playerBullet.position.Y = player1.position.Y + 1.5f;
                    playerBullet.position.Z = player1.position.Z;
                }
                if (sourcePlayer == 2)
                {
                    playerBullet.position.X = player2.position.X;
                    playerBullet.position.Y = player2.position.Y + 1.5f;
                    playerBullet.position.Z = player2.position.Z;
                }
                if (sourcePlayer == 3)
                {
                    playerBullet.position.X = player3.position.X;
                    playerBullet.position.Y = player3.position.Y + 1.5f;
                    playerBullet.position.Z = player3.position.Z;
                }
                if (sourcePlayer == 4)
                {
                    playerBullet.position.X = player4.position.X;
                    playerBullet.position.Y = player4.position.Y + 1.5f;
                    playerBullet.position.Z = player4.position.Z;
                }
                myPlayerBulletList.Add(playerBullet);

            }

            if (weaponType == 4)
            {
                playerBullet = new PlayerBullet();
                playerBullet.serial = sourcePlayer;
                playerBullet.color = Color.White;
                playerBullet.type = weaponType;
                playerBullet.texture = TEXweapon[weaponType];
                playerBullet.direction = direction + randomizer.Next(-weapon.weapon4accuracy[saveData.weapon4Accuracylevel], weapon.weapon4accuracy[saveData.weapon4Accuracylevel]) / 100f;
                playerBullet.scale = weapon.weapon4scale;
                playerBullet.range = weapon.weapon4range[saveData.weapon4Rangelevel];
                playerBullet.damage = weapon.weapon4damage[saveData.weapon4Damagelevel];
                playerBullet.speed = weapon.weapon4speed;
                playerBullet.origin = weapon.weapon4origin;
                if (sourcePlayer == 1)
                {
                    playerBullet.position.X = player1.position.X;
                    // Weapon 4 spawns 0.3 below the player's Y, unlike the raised spawn of the
                    // other types.
                    playerBullet.position.Y = player1.position.Y - 0.3f;
                    playerBullet.position.Z = player1.position.Z;
                }
                if (sourcePlayer == 2)
                {
                    playerBullet.position.X = player2.position.X;
                    playerBullet.position.Y = player2.position.Y - 0.3f;
                    playerBullet.position.Z = player2.position.Z;
                }
                if (sourcePlayer == 3)
                {
                    playerBullet.position.X = player3.position.X;
                    playerBullet.position.Y = player3.position.Y - 0.3f;
                    playerBullet.position.Z = player3.position.Z;
                }
                if (sourcePlayer == 4)
                {
                    playerBullet.position.X = player4.position.X;
                    playerBullet.position.Y = player4.position.Y - 0.3f;
                    playerBullet.position.Z = player4.position.Z;
                }
                myPlayerBulletList.Add(playerBullet);

            }

            if (weaponType == 5)
            {
                playerBullet = new PlayerBullet();
                playerBullet.serial = sourcePlayer;
                playerBullet.color = Color.White;
                playerBullet.type = weaponType;
                // Weapon 5 takes its texture from TEXplasma rather than TEXweapon.
                playerBullet.texture = TEXplasma[1];
                playerBullet.direction = direction + randomizer.Next(-weapon.weapon5accuracy[saveData.weapon5Accuracylevel], weapon.weapon5accuracy[saveData.weapon5Accuracylevel]) / 100f;
                playerBullet.scale = weapon.weapon5scale;
                playerBullet.range = weapon.weapon5range[saveData.weapon5Rangelevel];
                playerBullet.damage = weapon.weapon5damage[saveData.weapon5Damagelevel];
                playerBullet.speed = weapon.weapon5speed;
                playerBullet.origin = weapon.weapon5origin;
                if (sourcePlayer == 1)
                {
                    playerBullet.position.X = player1.position.X;
                    playerBullet.position.Y = player1.position.Y + 1.5f;
                    playerBullet.position.Z = player1.position.Z;
                }
                if (sourcePlayer == 2)
                {
                    playerBullet.position.X = player2.position.X;
                    playerBullet.position.Y = player2.position.Y + 1.5f;
                    playerBullet.position.Z = player2.position.Z;
                }
                if (sourcePlayer == 3)
                {
                    playerBullet.position.X = player3.position.X;
                    playerBullet.position.Y = player3.position.Y + 1.5f;
                    playerBullet.position.Z = player3.position.Z;
                }
                if (sourcePlayer == 4)
                {
                    playerBullet.position.X = player4.position.X;
                    playerBullet.position.Y = player4.position.Y + 1.5f;
                    playerBullet.position.Z = player4.position.Z;
                }
                myPlayerBulletList.Add(playerBullet);

            }
        }

        /// <summary>
        /// Advances every player bullet by one frame. It moves the bullet along direction by speed
        /// and leaves trail sprites in myAfterEffectList in a style chosen by type. It fades the
        /// bullet once frame count times speed passes range, and checks it against enemies and
        /// foliage on the ground plane. An enemy hit applies damage, or for type 3 a time-unit
        /// shock, may switch the enemy to chase the shooter, spawns a floating damage number and
        /// credits the shooter's damageDealt. Y plays no part in any hit test, so pitch drift
        /// changes only how a bullet looks.
        /// </summary>
        public void updatePlayerBullets()
        {
            foreach (PlayerBullet playerBullet in myPlayerBulletList)
            {

                //update trajectory
                if (playerBullet.type == 1)
                {
                    playerBullet.position.X += (float)Math.Sin(playerBullet.direction) * playerBullet.speed;
                    playerBullet.position.Z += (float)Math.Cos(playerBullet.direction) * playerBullet.speed;
                    // Weapon 1 pellets slow by 0.002 per frame and, once under 0.2, also shrink by
                    // 0.001 per frame; a pellet starting at 0.5 falls under 0.2 after about 150
                    // frames.
                    playerBullet.speed -= 0.002f;

                    if (playerBullet.speed < 0.2)
                    {
                        playerBullet.scale -= 0.001f;
                    }
                    
                    if (playerBullet.pitch == 1)
                    {
                        playerBullet.position.Y += playerBullet.pitchAmount;
                    }
                    if (playerBullet.pitch == 2)
                    {
                        playerBullet.position.Y -= playerBullet.pitchAmount;
                    }

                    // A trail copy is left every frame at alpha 80; Vector3 and Color are value
                    // types, so the trail keeps this frame's position and tint while the bullet
                    // moves on.
                    aftereffect = new AfterEffect();
                    aftereffect.position = playerBullet.position;
                    aftereffect.direction = playerBullet.direction;
                    aftereffect.origin = playerBullet.origin;
                    aftereffect.pitch = playerBullet.pitch;
                    aftereffect.pitchAmount = playerBullet.pitchAmount;
                    aftereffect.rotation = playerBullet.rotation;
                    aftereffect.scale = playerBullet.scale;
                    aftereffect.serial = playerBullet.serial;
                    aftereffect.texture = playerBullet.texture;
                    aftereffect.color = playerBullet.color;                    
                    aftereffect.color.A = 80;
                    aftereffect.type = playerBullet.type;
                    myAfterEffectList.Add(aftereffect);
                }

                if (playerBullet.type == 2)
                {
                    playerBullet.position.X += (float)Math.Sin(playerBullet.direction) * playerBullet.speed;
                    playerBullet.position.Z += (float)Math.Cos(playerBullet.direction) * playerBullet.speed;

                    // Weapon 2's trail borrows the weapon 1 texture at double scale with origin
                    // (25, 25) and alpha 40.
                    aftereffect = new AfterEffect();
                    aftereffect.position = playerBullet.position;
                    aftereffect.direction = playerBullet.direction;
                    aftereffect.origin = new Vector2(25f, 25f);
                    aftereffect.pitch = playerBullet.pitch;
                    aftereffect.pitchAmount = playerBullet.pitchAmount;
                    aftereffect.rotation = playerBullet.rotation;
                    aftereffect.scale = playerBullet.scale * 2;
                    aftereffect.serial = playerBullet.serial;
                    aftereffect.texture = TEXweapon[1];                    
                    aftereffect.color = playerBullet.color;
                    aftereffect.color.A = 40;
                    aftereffect.type = playerBullet.type;
                    myAfterEffectList.Add(aftereffect);
                }

                if (playerBullet.type == 3)
                {
                    // Weapon 3 spins 0.1 radians per frame, and its own alpha drops by 1 each
                    // frame.
                    playerBullet.rotation += 0.1f;

                    playerBullet.position.X += (float)Math.Sin(playerBullet.direction) * playerBullet.speed;
                    playerBullet.position.Z += (float)Math.Cos(playerBullet.direction) * playerBullet.speed;
                    playerBullet.color.A -= 1;
                    playerBullet.afterEffectTimer++;

                    // afterEffectTimer runs 1, 2, 3, 4 and emits on 4, so weapon 3 leaves a trail
                    // every fourth frame, at alpha 120.
                    if (playerBullet.afterEffectTimer > 3)
                    {
                        playerBullet.afterEffectTimer = 0;
                        aftereffect = new AfterEffect();
                        aftereffect.position = playerBullet.position;
                        aftereffect.direction = playerBullet.direction;
                        aftereffect.origin = playerBullet.origin;
                        aftereffect.pitch = playerBullet.pitch;
                        aftereffect.pitchAmount = playerBullet.pitchAmount;
                        aftereffect.rotation = playerBullet.rotation;
                        aftereffect.scale = playerBullet.scale;
                        aftereffect.serial = playerBullet.serial;
                        aftereffect.texture = playerBullet.texture;
                        aftereffect.color = playerBullet.color;
                        aftereffect.color.A = 120;
                        aftereffect.type = playerBullet.type;
                        myAfterEffectList.Add(aftereffect);
                    }
                }

                if (playerBullet.type == 4)
                {
                    playerBullet.position.X += (float)Math.Sin(playerBullet.direction) * playerBullet.speed;
                    playerBullet.position.Z += (float)Math.Cos(playerBullet.direction) * playerBullet.speed;
                    
                    // Weapon 4's trail is drawn green with the weapon 1 texture, double scale and
                    // origin (25, 100).
                    aftereffect = new AfterEffect();
                    aftereffect.position = playerBullet.position;
                    aftereffect.direction = playerBullet.direction;
                    aftereffect.origin = new Vector2(25f, 100f);
                    aftereffect.pitch = playerBullet.pitch;
                    aftereffect.pitchAmount = playerBullet.pitchAmount;
                    aftereffect.rotation = playerBullet.rotation;
                    aftereffect.scale = playerBullet.scale * 2;
                    aftereffect.serial = playerBullet.serial;
                    aftereffect.texture = TEXweapon[1];
                    aftereffect.color = Color.Green;
                    aftereffect.color.A = 80;
                    aftereffect.type = playerBullet.type;
                    myAfterEffectList.Add(aftereffect);
                }
                
                if (playerBullet.type == 5)
                {
                    playerBullet.position.X += (float)Math.Sin(playerBullet.direction) * playerBullet.speed;
                    playerBullet.position.Z += (float)Math.Cos(playerBullet.direction) * playerBullet.speed;

                    aftereffect = new AfterEffect();
                    aftereffect.position = playerBullet.position;
                    aftereffect.direction = playerBullet.direction;
                    aftereffect.origin = playerBullet.origin;
                    aftereffect.pitch = playerBullet.pitch;
                    aftereffect.pitchAmount = playerBullet.pitchAmount;
                    // Trail rotation is random each frame, from -10.0 to 9.9, unrelated to the
                    // bullet's own rotation.
                    aftereffect.rotation = randomizer.Next(-100, 100) / 10f;
                    aftereffect.scale = playerBullet.scale;
                    aftereffect.serial = playerBullet.serial;
                    aftereffect.texture = playerBullet.texture;
                    aftereffect.color = playerBullet.color;
                    aftereffect.color.A = 80;
                    aftereffect.type = playerBullet.type;
                    myAfterEffectList.Add(aftereffect);
                }

                // distance counts frames, so distance * speed estimates travel, using the current,
                // reduced speed for weapon 1. At speed 0.5 and range 10, fading starts on frame
                // 21, and from scale 1 the bullet is queued about 100 frames later; it keeps
                // moving and can still hit while fading.
                playerBullet.distance++;
                if (playerBullet.distance * playerBullet.speed > playerBullet.range)
                {
                    playerBullet.scale -= 0.01f;
                    if (playerBullet.scale < 0.001)
                    {
                        myPlayerBulletDeleteList.Add(playerBullet);
                    }
                }
                    

                //check for enemy collision
                foreach (EnemyUnit thisEnemyUnit in myEnemyUnitList)
                {
                    // Hit radius is a fixed 0.7 on the ground plane. The loop does not stop at the
                    // first hit, so a bullet overlapping several living enemies damages each of
                    // them in the same frame.
                    if (Vector2.Distance(new Vector2(playerBullet.position.X, playerBullet.position.Z), new Vector2(thisEnemyUnit.position.X, thisEnemyUnit.position.Z)) < 0.7f)
                    {
                        if (thisEnemyUnit.isAlive == true)
                        {
                            // Enemies with AI 1, 2 or 3 switch to AI 3 aimed at the shooter's
                            // serial; any other AI value is left as it is.
                            if (thisEnemyUnit.AI == 1 || thisEnemyUnit.AI == 2 || thisEnemyUnit.AI == 3)
                            {
                                thisEnemyUnit.AI = 3;
                                thisEnemyUnit.targetPlayer = playerBullet.serial; //chase player
                            }

                            //turn on attack timer
                            if (manager.gameTurn == 2)
                                manager.enemyAttackingTimer = 0;

                            // Weapon 3 takes its table damage at the current upgrade level from
                            // the enemy's timeUnits and adds it to shockDamage, leaving health
                            // untouched; other types subtract the damage stored in the bullet when
                            // it was made.
                            if (playerBullet.type == 3)
                            {
                                thisEnemyUnit.timeUnits -= weapon.weapon3damage[saveData.weapon3Damagelevel]; //shock damage
                                thisEnemyUnit.shockDamage += weapon.weapon3damage[saveData.weapon3Damagelevel];
                            }
                            if (playerBullet.type != 3)
                            {
                                thisEnemyUnit.health -= playerBullet.damage;
                            }

                            //create damage number
                            damage = new Damage();
                            // The number is scattered by a whole-number offset from -2 to 1 on X
                            // and Z, and shows the bullet's stored damage for every type.
                            damage.position.X = thisEnemyUnit.position.X + randomizer.Next(-2, 2);
                            damage.position.Y = thisEnemyUnit.position.Y;
                            damage.position.Z = thisEnemyUnit.position.Z + randomizer.Next(-2, 2);
                            damage.number = playerBullet.damage;
                            myDamageList.Add(damage);

                            // The shooter's running total is credited through the player field
                            // whose serial matches the bullet's.
                            if (playerBullet.serial == 1)
                                player1.damageDealt += playerBullet.damage;
                            if (playerBullet.serial == 2)
                                player2.damageDealt += playerBullet.damage;
                            if (playerBullet.serial == 3)
                                player3.damageDealt += playerBullet.damage;
                            if (playerBullet.serial == 4)
                                player4.damageDealt += playerBullet.damage;

                            createPositionalSound(FXbulletHit, camera.desiredTarget, thisEnemyUnit.position);
                            createPointSprite(playerBullet.position, 1, 0.003f);
                            
                            // The bullet is queued rather than removed because myPlayerBulletList
                            // is still being iterated.
                            myPlayerBulletDeleteList.Add(playerBullet);
                        }
                    }
                }

                //check for collision with trees
                foreach (Foliage thisFoliage in myFoliageList)
                {
                    // Foliage stops bullets with the same ground-distance test used for scan
                    // rings, playing the hit sound at the bullet and passing a different sprite
                    // argument than an enemy hit.
                    if (Vector2.Distance(new Vector2(thisFoliage.position.X, thisFoliage.position.Z), new Vector2(playerBullet.position.X, playerBullet.position.Z)) < thisFoliage.boundingSize)
                    {
                        createPositionalSound(FXbulletHit, camera.desiredTarget, playerBullet.position);
                        createPointSprite(playerBullet.position, 1, 0.004f);

                        myPlayerBulletDeleteList.Add(playerBullet);
                    }
                }
                
            }

            //remove bullets
            foreach (PlayerBullet playerBullet in myPlayerBulletDeleteList)
            {
                // A bullet queued more than once, such as one hitting an enemy and foliage in the
                // same frame, leaves on the first Remove; the later calls return false.
                myPlayerBulletList.Remove(playerBullet);
            }
            // Emptying the queue so the next frame starts with no pending removals.
            myPlayerBulletDeleteList.Clear();

        }

    }
}
