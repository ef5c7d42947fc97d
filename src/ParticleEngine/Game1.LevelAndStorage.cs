/*
 * Builds each mission and runs the screen effects and the save and load steps of the game class.
 * populateLevel fills a flat level array with random terrain codes, then with random enemy codes
 * whose odds and difficulty tier depend on saveData.level, then fixes the four player start codes.
 * It then walks the array over a 50-by-50 grid and passes each code to spawnPlayer, createFoliage
 * or createEnemy. The fog, scratch and noise updates each add items to a list at random, age them,
 * and remove finished ones through a matching delete list. Saving and loading open the storage
 * device selector, whose callbacks write or replace saveData as XML and then switch
 * manager.GameState.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using System.IO;
namespace ParticleEngine
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Sets per-player flags and sense ranges, adds one marker sprite per player, then
        /// generates and places the level. The random passes write into level.levelBase in a fixed
        /// order: terrain, then enemies, then player starts. Each later pass overwrites what an
        /// earlier one put in the same cell. saveData.gameDifficulty is set during the enemy pass,
        /// before the placement pass calls createEnemy, which uses it as an index.
        /// </summary>
        public void populateLevel()
        {
        // Warnings and ammo are reset at the start of every level, so these flags do not carry
        // over from the previous mission.
        player1.attackWarning = false;
            player2.attackWarning = false;
            player3.attackWarning = false;
            player4.attackWarning = false;
            player1.hasAmmo = true;
            player2.hasAmmo = true;
            player3.hasAmmo = true;
            player4.hasAmmo = true;
            // Each sense range is looked up by the player's saved upgrade level. After
            // resetSaveData those levels are 0, so the first entry of each distance table applies.
            player1.hearingDistance = saveData.hearingDistances[saveData.player1hearingRange];
            player2.hearingDistance = saveData.hearingDistances[saveData.player2hearingRange];
            player3.hearingDistance = saveData.hearingDistances[saveData.player3hearingRange];
            player4.hearingDistance = saveData.hearingDistances[saveData.player4hearingRange];
            player1.siteDistance = saveData.siteDistances[saveData.player1siteLevel];
            player2.siteDistance = saveData.siteDistances[saveData.player2siteLevel];
            player3.siteDistance = saveData.siteDistances[saveData.player3siteLevel];
            player4.siteDistance = saveData.siteDistances[saveData.player4siteLevel];

            // Marker sprites get types 21 to 24, one per player in order, with the A, B, Y and X
            // button textures. They take each player's position as it is at this point, before the
            // placement pass below sets start positions. Each call appends four more sprites to
            // myPointSpriteList, and clearLists empties it.
            pointSprite = new PointSprite();
            pointSprite.position = player1.position;
            pointSprite.origin = new Vector2(40, 40);
            pointSprite.texture = TEXbuttonA;
            pointSprite.scale = .008f;
            pointSprite.type = 21;
            myPointSpriteList.Add(pointSprite);

            pointSprite = new PointSprite();
            pointSprite.position = player2.position;
            pointSprite.origin = new Vector2(40, 40);
            pointSprite.texture = TEXbuttonB;
            pointSprite.scale = .008f;
            pointSprite.type = 22;
            myPointSpriteList.Add(pointSprite);

            pointSprite = new PointSprite();
            pointSprite.position = player3.position;
            pointSprite.origin = new Vector2(40, 40);
            pointSprite.texture = TEXbuttonY;
            pointSprite.scale = .008f;
            pointSprite.type = 23;
            myPointSpriteList.Add(pointSprite);

            pointSprite = new PointSprite();
            pointSprite.position = player4.position;
            pointSprite.origin = new Vector2(40, 40);
            pointSprite.texture = TEXbuttonX;
            pointSprite.scale = .008f;
            pointSprite.type = 24;
            myPointSpriteList.Add(pointSprite);


            // currentItem is the read cursor for the placement pass. It must start at 0 so that
            // array index k maps to grid cell k.
            level.currentItem = 0;
            level.levelBase = level.level1;

            for (int i = 0; i < level.levelBase.Length; i++)
            {
                // Next(0, 15) returns 0 to 14. Values 0 and 11 to 14 leave the cell empty (5
                // chances in 15). Values 1 to 5 map to foliage codes 1 to 5, and 6 to 10 map to
                // codes 10 to 14, so each non-empty code has a 1 in 15 chance. Codes 6 to 9 and 15
                // to 17 are never produced here, though the placement pass handles them.
                int tempRange = randomizer.Next(0, 15);
                if (tempRange > 10) level.levelBase[i] = 0;
                    if (tempRange == 0) level.levelBase[i] = 0;
                if (tempRange == 1) level.levelBase[i] = 1;
                if (tempRange == 2) level.levelBase[i] = 2;
                if (tempRange == 3) level.levelBase[i] = 3;
                if (tempRange == 4) level.levelBase[i] = 4;
                if (tempRange == 5) level.levelBase[i] = 5;
                if (tempRange == 6) level.levelBase[i] = 10;
                if (tempRange == 7) level.levelBase[i] = 11;
                if (tempRange == 8) level.levelBase[i] = 12;
                if (tempRange == 9) level.levelBase[i] = 13;
                if (tempRange == 10) level.levelBase[i] = 14;
            }

            for (int i = 0; i < level.levelBase.Length; i++)
            {
                // This first draw is replaced inside whichever level branch matches. For a level
                // outside 1 to 15 no branch runs, so no enemies are placed and gameDifficulty
                // keeps its previous value.
                int EnemyRng = randomizer.Next(1, 200);
                // Each level branch draws from a shrinking range, and only results 1 to 5 place an
                // enemy code (20 to 24), overwriting any terrain in that cell. Next's upper bound
                // is exclusive, so level 1 gives 5 chances in 1999 per cell, about 0.25 percent,
                // and level 15 gives 5 in 99, about 5 percent.
                if (saveData.level == 1)
                {
                    EnemyRng = randomizer.Next(1, 2000);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 20;
                    if (EnemyRng == 3) level.levelBase[i] = 20;
                    if (EnemyRng == 4) level.levelBase[i] = 20;
                    if (EnemyRng == 5) level.levelBase[i] = 20;
                    // Difficulty tiers: levels 1 to 3 give 0, levels 4 to 7 give 1 and levels 8 to
                    // 15 give 2. The same value is rewritten on every cell, and it later indexes
                    // the weapon range and rate tables in createEnemy.
                    saveData.gameDifficulty = 0;
                }
                if (saveData.level == 2)
                {
                    EnemyRng = randomizer.Next(1, 1800);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 20;
                    if (EnemyRng == 3) level.levelBase[i] = 20;
                    if (EnemyRng == 4) level.levelBase[i] = 21;
                    if (EnemyRng == 5) level.levelBase[i] = 21;
                    saveData.gameDifficulty = 0;
                }
                if (saveData.level == 3)
                {
                    EnemyRng = randomizer.Next(1, 1600);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 20;
                    if (EnemyRng == 3) level.levelBase[i] = 21;
                    if (EnemyRng == 4) level.levelBase[i] = 21;
                    if (EnemyRng == 5) level.levelBase[i] = 22;
                    saveData.gameDifficulty = 0;
                }
                if (saveData.level == 4)
                {
                    EnemyRng = randomizer.Next(1, 1400);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 21;
                    if (EnemyRng == 4) level.levelBase[i] = 21;
                    if (EnemyRng == 5) level.levelBase[i] = 22;
                    saveData.gameDifficulty = 1;
                }
                if (saveData.level == 5)
                {
                    EnemyRng = randomizer.Next(1, 1200);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 22;
                    if (EnemyRng == 4) level.levelBase[i] = 21;
                    if (EnemyRng == 5) level.levelBase[i] = 23;
                    saveData.gameDifficulty = 1;
                }
                if (saveData.level == 6)
                {
                    EnemyRng = randomizer.Next(1, 1000);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 22;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 23;
                    saveData.gameDifficulty = 1;
                }
                if (saveData.level == 7)
                {
                    EnemyRng = randomizer.Next(1, 900);
                    if (EnemyRng == 1) level.levelBase[i] = 21;
                    if (EnemyRng == 2) level.levelBase[i] = 22;
                    if (EnemyRng == 3) level.levelBase[i] = 23;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 24;
                    saveData.gameDifficulty = 1;
                }
                if (saveData.level == 8)
                {
                    EnemyRng = randomizer.Next(1, 800);
                    if (EnemyRng == 1) level.levelBase[i] = 22;
                    if (EnemyRng == 2) level.levelBase[i] = 22;
                    if (EnemyRng == 3) level.levelBase[i] = 20;
                    if (EnemyRng == 4) level.levelBase[i] = 22;
                    if (EnemyRng == 5) level.levelBase[i] = 22;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 9)
                {
                    EnemyRng = randomizer.Next(1, 700);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 20;
                    if (EnemyRng == 3) level.levelBase[i] = 20;
                    if (EnemyRng == 4) level.levelBase[i] = 20;
                    if (EnemyRng == 5) level.levelBase[i] = 20;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 10)
                {
                    EnemyRng = randomizer.Next(1, 600);
                    if (EnemyRng == 1) level.levelBase[i] = 21;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 21;
                    if (EnemyRng == 4) level.levelBase[i] = 21;
                    if (EnemyRng == 5) level.levelBase[i] = 21;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 11)
                {
                    EnemyRng = randomizer.Next(1, 500);
                    if (EnemyRng == 1) level.levelBase[i] = 23;
                    if (EnemyRng == 2) level.levelBase[i] = 23;
                    if (EnemyRng == 3) level.levelBase[i] = 23;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 23;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 12)
                {
                    EnemyRng = randomizer.Next(1, 400);
                    if (EnemyRng == 1) level.levelBase[i] = 24;
                    if (EnemyRng == 2) level.levelBase[i] = 24;
                    if (EnemyRng == 3) level.levelBase[i] = 24;
                    if (EnemyRng == 4) level.levelBase[i] = 24;
                    if (EnemyRng == 5) level.levelBase[i] = 24;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 13)
                {
                    EnemyRng = randomizer.Next(1, 300);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 22;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 24;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 14)
                {
                    EnemyRng = randomizer.Next(1, 200);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 22;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 24;
                    saveData.gameDifficulty = 2;
                }
                if (saveData.level == 15)
                {
                    EnemyRng = randomizer.Next(1, 100);
                    if (EnemyRng == 1) level.levelBase[i] = 20;
                    if (EnemyRng == 2) level.levelBase[i] = 21;
                    if (EnemyRng == 3) level.levelBase[i] = 22;
                    if (EnemyRng == 4) level.levelBase[i] = 23;
                    if (EnemyRng == 5) level.levelBase[i] = 24;
                    saveData.gameDifficulty = 2;
                }
            }

            
            // Player start codes 91 to 94 are written last, so no random pass can overwrite them.
            // With 50 cells per row, indices 50 to 53 are row 1, columns 0 to 3. Players 1 to 4
            // therefore start at z = -120 and x = -125, -120, -115 and -110.
            level.levelBase[50] = 91;
            level.levelBase[51] = 92;
            level.levelBase[52] = 93;
            level.levelBase[53] = 94;

            // The loops visit 50 z values (-125 to 120) by 50 x values in steps of 5, which is
            // 2500 cells, reading levelBase in row-major order. The return below stops early if
            // the array is shorter, and entries past index 2499 are never read.
            for (int z = -125; z < 125; z += 5)
            {
                for (int x = -125; x < 125; x += 5)
                {
                    // At most one of these tests matches a cell, since each compares the same
                    // code. Code 0 and any code not listed place nothing.
                    if (  level.levelBase[level.currentItem] == 91) spawnPlayer(1,new Vector3(x,0,z),0);
                    if (  level.levelBase[level.currentItem] == 92) spawnPlayer(2,new Vector3(x,0,z),0);
                    if (  level.levelBase[level.currentItem] == 93) spawnPlayer(3,new Vector3(x,0,z),0);
                    if (  level.levelBase[level.currentItem] == 94) spawnPlayer(4,new Vector3(x,0,z),0);

                    // Foliage codes pass straight through as the foliage type.
                    if (level.levelBase[level.currentItem] ==  1) createFoliage(new Vector3(x,0,z),1);
                    if (level.levelBase[level.currentItem] == 2)  createFoliage(new Vector3(x,0,z),2);
                    if (level.levelBase[level.currentItem] == 3)  createFoliage(new Vector3(x,0,z),3);
                    if (level.levelBase[level.currentItem] == 4)  createFoliage(new Vector3(x,0,z),4);
                    if (level.levelBase[level.currentItem] == 5)  createFoliage(new Vector3(x,0,z),5);
                    if (level.levelBase[level.currentItem] == 6)  createFoliage(new Vector3(x,0,z),6);
                    if (level.levelBase[level.currentItem] == 7)  createFoliage(new Vector3(x,0,z),7);
                    if (level.levelBase[level.currentItem] == 8)  createFoliage(new Vector3(x,0,z),8);
                    if (level.levelBase[level.currentItem] == 9)  createFoliage(new Vector3(x,0,z),9);
                    if (level.levelBase[level.currentItem] == 10)  createFoliage(new Vector3(x,0,z),10);
                    if (level.levelBase[level.currentItem] == 11)  createFoliage(new Vector3(x,0,z),11);
                    if (level.levelBase[level.currentItem] == 12)  createFoliage(new Vector3(x,0,z),12);
                    if (level.levelBase[level.currentItem] == 13)  createFoliage(new Vector3(x,0,z),13);
                    if (level.levelBase[level.currentItem] == 14)  createFoliage(new Vector3(x,0,z),14);
                    if (level.levelBase[level.currentItem] == 15)  createFoliage(new Vector3(x,0,z),15);
                    if (level.levelBase[level.currentItem] == 16)  createFoliage(new Vector3(x,0,z),16);
                    if (level.levelBase[level.currentItem] == 17)  createFoliage(new Vector3(x,0,z),17);

                    // Enemy codes 20 to 24 become weapon types 1 to 5.
                    if (level.levelBase[level.currentItem] == 20) createEnemy(new Vector3(x, 0, z), 1);
                    if (level.levelBase[level.currentItem] == 21) createEnemy(new Vector3(x, 0, z), 2);
                    if (level.levelBase[level.currentItem] == 22) createEnemy(new Vector3(x, 0, z), 3);
                    if (level.levelBase[level.currentItem] == 23) createEnemy(new Vector3(x, 0, z), 4);
                    if (level.levelBase[level.currentItem] == 24) createEnemy(new Vector3(x, 0, z), 5);
                    level.currentItem ++;
                    // Returning here keeps the cursor from reading past the end of the array when
                    // it holds fewer than 2500 entries.
                    if(level.currentItem == level.levelBase.Length){
                        return;
                    }

                }
            }
        }

        /// <summary>
        /// Revives a player at the given start: clears the killed flag, sets the serial to the
        /// player number and applies the saved primary weapon. The world matrix is rebuilt as a
        /// pure translation, so the rotation argument is stored but not folded into the matrix. A
        /// playerNumber outside 1 to 4 changes nothing.
        /// </summary>
        public void spawnPlayer(int playerNumber, Vector3 position, float rotation)
        {
            if (playerNumber == 1)
            {
                player1.isAlive = true;
                player1.isKilled = false;
                player1.serial = 1;
                player1.position = position;
                player1.rotation = rotation;
                player1.weapon = saveData.player1primaryWeapon;
                player1World = Matrix.CreateTranslation(player1.position);
            }
            if (playerNumber == 2)
            {
                player2.serial = 2;
                player2.isKilled = false;
                player2.isAlive = true;
                player2.position = position;
                player2.rotation = rotation;
                player2.weapon = saveData.player2primaryWeapon;
                player2World = Matrix.CreateTranslation(player2.position);
            }
            if (playerNumber == 3)
            {
                player3.serial = 3;
                player3.isKilled = false;
                player3.isAlive = true;
                player3.position = position;
                player3.rotation = rotation;
                player3.weapon = saveData.player3primaryWeapon;
                player3World = Matrix.CreateTranslation(player3.position);
            }
            if (playerNumber == 4)
            {
                player4.serial = 4;
                player4.isKilled = false;
                player4.isAlive = true;
                player4.position = position;
                player4.rotation = rotation;
                player4.weapon = saveData.player4primaryWeapon;
                player4World = Matrix.CreateTranslation(player4.position);
            }
        }
        /// <summary>
        /// Adds one foliage item with a random yaw and size. rotY is Next(1, 100) / 10, so 0.1 to
        /// 9.9. Type 5 draws its scale from 8 to 11 and every other type from 12 to 14.
        /// boundingSize is a per-type factor times scale times 0.1. For example, type 1 with scale
        /// 12 gives 2 x 12 x 0.1 = 2.4, and type 5 with scale 10 gives 3.5. Types 10 to 15 get a
        /// bounding size of 0.
        /// </summary>
        public void createFoliage(Microsoft.Xna.Framework.Vector3 position, int type)
        {

            foliage = new Foliage();
            foliage.position = position;
            foliage.rotY = randomizer.Next(1, 100) / 10f;
            if (type == 5) foliage.scale = randomizer.Next(8, 12); else if (type != 5) foliage.scale = randomizer.Next(12, 15);
            if (type == 1) foliage.boundingSize = 2 * foliage.scale * .1f;
            if (type == 2) foliage.boundingSize = 1.6f * foliage.scale * .1f;
            if (type == 3) foliage.boundingSize = 1 * foliage.scale * .1f;
            if (type == 4) foliage.boundingSize = 1 * foliage.scale * .1f;
            if (type == 5) foliage.boundingSize = 3.5f * foliage.scale * .1f;
            if (type == 6) foliage.boundingSize = .45f * foliage.scale * .1f;
            if (type == 7) foliage.boundingSize = .45f * foliage.scale * .1f;
            if (type == 8) foliage.boundingSize = .5f * foliage.scale * .1f;
            if (type == 9) foliage.boundingSize = .5f * foliage.scale * .1f;
            if (type == 10) foliage.boundingSize = 0;
            if (type == 11) foliage.boundingSize = 0;
            if (type == 12) foliage.boundingSize = 0;
            if (type == 13) foliage.boundingSize = 0;
            if (type == 14) foliage.boundingSize = 0;
            if (type == 15) foliage.boundingSize = 0;
            if (type == 16) foliage.boundingSize = .5f * foliage.scale * .1f;
            if (type == 17) foliage.boundingSize = .6f * foliage.scale * .1f;
            
            foliage.type = type;
            myFoliageList.Add(foliage);
        }
         /// <summary>
         /// Adds an enemy at the given X and Z with Y forced to 0. Range and fire rate come from
         /// the weapon tables for weaponType, indexed by saveData.gameDifficulty, so each table
         /// needs an entry for every difficulty value in use. A weaponType outside 1 to 5 leaves
         /// range and rate at whatever a new EnemyUnit holds.
         /// </summary>
         public void createEnemy(Vector3 position, int weaponType)
        {
            enemyUnit = new EnemyUnit();
            enemyUnit.position.X = position.X;
            enemyUnit.position.Y = 0;
            enemyUnit.position.Z = position.Z;
            enemyUnit.scale = 2.5f;
            enemyUnit.frame = 1;
            enemyUnit.AI = 1;
            enemyUnit.weapon = weaponType;
            if (enemyUnit.weapon == 1)
            {
                enemyUnit.attackRange = weapon.weapon1range[saveData.gameDifficulty];
                enemyUnit.fireRate = weapon.weapon1rate[saveData.gameDifficulty];
            }
            if (enemyUnit.weapon == 2)
            {
                enemyUnit.attackRange = weapon.weapon2range[saveData.gameDifficulty];
                enemyUnit.fireRate = weapon.weapon2rate[saveData.gameDifficulty];
            }
            if (enemyUnit.weapon == 3)
            {
                enemyUnit.attackRange = weapon.weapon3range[saveData.gameDifficulty];
                enemyUnit.fireRate = weapon.weapon3rate[saveData.gameDifficulty];
            }
            if (enemyUnit.weapon == 4)
            {
                enemyUnit.attackRange = weapon.weapon4range[saveData.gameDifficulty];
                enemyUnit.fireRate = weapon.weapon4rate[saveData.gameDifficulty];
            }
            if (enemyUnit.weapon == 5)
            {
                enemyUnit.attackRange = weapon.weapon5range[saveData.gameDifficulty];
                enemyUnit.fireRate = weapon.weapon5rate[saveData.gameDifficulty];
            }
            
            // The serial is a random number from 1 to 999999, not a counter.
            enemyUnit.serial = randomizer.Next(1, 1000000);
            myEnemyUnitList.Add(enemyUnit);
        }




        /// <summary>
        /// Spawns fog by chance and moves and fades every fog item. Next(1, 20) returns 1 to 19, so
        /// matching 10 is a 1 in 19 chance per call.
        /// </summary>
        public void updateFog()
        {
            int tempRng = randomizer.Next(1, 20);
            if (tempRng == 10)
            {
                fog = new Fog();
                // Fog starts anywhere in the -200 to 199 square, with Y from -2 to 2. speed.X is
                // -0.02, 0 or 0.02, and speed.Y is 0.1 to 0.18 per update. speed.Y drives Z below,
                // so fog drifts steadily along Z.
                fog.position.X = randomizer.Next(-200, 200);
                fog.position.Z = randomizer.Next(-200, 200);
                fog.position.Y = randomizer.Next(-2, 3);
                fog.speed.X = randomizer.Next(-1, 2)/50f;
                fog.speed.Y = randomizer.Next(5, 10)/50f;
                // Alpha starts at 0 so that new fog fades in.
                fog.color = new Color(255, 255, 255, 0);
                fog.texture = TEXclouds;
                fog.origin = new Vector2(300, 600);
                // Scale is 50 to 99 thousandths, so 0.05 to 0.099.
                fog.scale = randomizer.Next(50,100)/1000f;
     
                myFogList.Add(fog);
            }

            foreach (Fog tempFog in myFogList)
            {
            
            tempFog.position.X += tempFog.speed.X;
            tempFog.position.Z += tempFog.speed.Y;

                // Alpha climbs by 1 per update. When it reaches 201 the direction flips, and the
                // decrement block in the same update brings it straight back to 200. From then on
                // it falls by 1 per update.
                if(tempFog.colorDirection == 0){
                    tempFog.color.A += 1;
                    if (tempFog.color.A > 200)tempFog.colorDirection = 1;
                }
                if (tempFog.colorDirection == 1)
                {
                    tempFog.color.A -= 1;
                }

                // Drifting past 200 on either axis starts the fade-out early; the fog is not
                // removed at once.
                if (tempFog.position.X > 200) { 
                    tempFog.colorDirection = 1; 
                }
                if (tempFog.position.X < -200)
                {
                    tempFog.colorDirection = 1;
                }

                if (tempFog.position.Z > 200)
                {
                    tempFog.colorDirection = 1;
                }
                if (tempFog.position.Z < -200)
                {
                    tempFog.colorDirection = 1;
                }

                // Alpha is a byte, so this test is true only at 0. A fading fog is queued in the
                // same update in which it reaches 0, before another decrement could wrap it to
                // 255.
                if (tempFog.color.A <= 0 && tempFog.colorDirection == 1)
                {
                    myFogDeleteList.Add(tempFog);
                }
                
            }
            
            // Removal happens after the loop because a list cannot be changed while foreach is
            // enumerating it. The delete list is then cleared for the next call.
            foreach (Fog tempFog in myFogDeleteList)
            {
                myFogList.Remove(tempFog);
            }
            myFogDeleteList.Clear();
        }
        /// <summary>
        /// Draws each fog as a screen-space sprite. Like any SpriteBatch.Draw call, it must run
        /// between the batch's Begin and End.
        /// </summary>
        public void drawFog()
        {
            Matrix scaleMatrix = Matrix.CreateScale(1, -1, 1);
            
            foreach (Fog tempFog in myFogList)
            {
                // Multiplying by the view matrix and the Y flip gives a camera-space position with
                // Y negated. Its X and Y are used as the sprite's screen position and its Z as the
                // layer depth.
                tempFog.convertedPosition = Vector3.Transform(tempFog.position, camera.viewMatrix * scaleMatrix);
                

                // The shared basicEffect is left with the flip as World, an identity View and the
                // camera projection after this method.
                basicEffect.World = scaleMatrix;
                basicEffect.View = Matrix.Identity;
                basicEffect.Projection = camera.projectionMatrix;



                // Origin (300, 600), set at spawn, is the pivot in texture pixels that rotation
                // and scale act around.
                spriteBatch.Draw(tempFog.texture, new Vector2( tempFog.convertedPosition.X,tempFog.convertedPosition.Y), null, tempFog.color, tempFog.rotation,
                          tempFog.origin, tempFog.scale, SpriteEffects.None, tempFog.convertedPosition.Z);
                
            }
        }
        /// <summary>
        /// Adds a scratch with a 1 in 14 chance per call, since Next(1, 15) gives 1 to 14. Position
        /// lies within the screen, rotation is 1.0 to 9.9, type is 1 to 4, scale is 0.2 to 1.98 and
        /// duration is 2 to 5 updates.
        /// </summary>
        public void updateScratches()
        {
            int tempRng = randomizer.Next(1, 15);
            if (tempRng == 10)
            {
                scratches = new Scratches();
                scratches.position.X = randomizer.Next(0, screenWidth);
                scratches.position.Y = randomizer.Next(0, screenHeight);
                scratches.rotation = randomizer.Next(10, 100) / 10f;
                scratches.type = randomizer.Next(1, 5);
                scratches.scale = randomizer.Next(10,100) / 50f;
                scratches.duration = randomizer.Next(2, 6);
                myScratchesList.Add(scratches);
            }
            foreach (Scratches tempScratches in myScratchesList)
            {
                // Each scratch ages by one per call and is queued once life exceeds duration. With
                // duration 3, it is removed on the update where life becomes 4.
                tempScratches.life++;
                if (tempScratches.life > tempScratches.duration)
                {
                   myScratchesDeleteList.Add(tempScratches);
                }
            }
            foreach (Scratches tempScratches in myScratchesDeleteList)
            {

                myScratchesList.Remove(tempScratches);
            }
            myScratchesDeleteList.Clear();
        }
        /// <summary>
        /// Zeroing the alpha of the three menu colors makes the menu fully transparent. The load
        /// failure paths call this after changing menu and menuItem.
        /// </summary>
        public void nextMenu()
        {
            manager.menuColor.A = 0;
            manager.menuHeaderColor.A = 0;
            manager.menuSelectColor.A = 0;
        }
        /// <summary>
        /// Full alpha makes the curtain color opaque.
        /// </summary>
        public void curtain()
        {
            manager.curtainColor.A = 255;
        }

        public void updateNoise()
        {
            // A 1 in 499 chance turns the curtain opaque white and plays a flash sound. Next(1, 4)
            // picks index 1 to 3, so FXflash needs at least four entries, and entry 0 is never
            // played.
            int tempRng = randomizer.Next(1, 500);
            if (tempRng == 10)
            {
                manager.curtainColor = new Color(255, 255, 255, 255);
                FXflash[randomizer.Next(1, 4)].Play();
            }
            // Starting at 1 adds 49 noise specks per call, each with a faint alpha of 10 to 16.
            for (int i = 1; i < 50; i++)
            {
                noise = new Noise();
                // Positions start at 1, so screen column 0 and row 0 never get a speck.
                noise.position.X = randomizer.Next(1, screenWidth);
                noise.position.Y = randomizer.Next(1, screenHeight);
                noise.color.A = (Byte)randomizer.Next(10, 17);
                
                myNoiseList.Add(noise);
            }
            foreach (Noise tempNoise in myNoiseList)
            {
                // A speck is queued once its timer reaches its life, then removed after the loop
                // in the same way as fog.
                tempNoise.timer += 1;
                if (tempNoise.timer >= tempNoise.life)myNoiseDeleteList.Add(tempNoise);
            }
            foreach (Noise tempNoise in myNoiseDeleteList)
            {

                myNoiseList.Remove(tempNoise);
            }
            myNoiseDeleteList.Clear();
        }
        /// <summary>
        /// Empties every per-level object list and its delete list, so enemies, bullets, foliage,
        /// markers and effects from one mission do not remain when populateLevel builds the next.
        /// </summary>
        public void clearLists()
        {

            myNoiseList.Clear();
            myNoiseDeleteList.Clear();
            myDamageDeleteList.Clear();
            myDamageList.Clear();
            myEnemyBulletDeleteList.Clear();
            myEnemyBulletList.Clear();
            myEnemyScanDeleteList.Clear();
            myEnemyScanList.Clear();
            myEnemyUnitDeleteList.Clear();
            myEnemyUnitList.Clear();
            myFoliageDeleteList.Clear();
            myFoliageList.Clear();
            myPlayerBulletDeleteList.Clear();
            myPlayerBulletList.Clear();
            myPlayerDeleteList.Clear();
            myPlayerScanDeleteList.Clear();
            myPlayerScanList.Clear();
            myPointSpriteDeleteList.Clear();
            myPointSpriteList.Clear();
            myScratchesDeleteList.Clear();
            myScratchesList.Clear();
            myAfterEffectDeleteList.Clear();
            myAfterEffectList.Clear();
            myFogList.Clear();
            myFogDeleteList.Clear();
        
        }
        /// <summary>
        /// Puts saveData into its new-game state. All weapon upgrades, sight and hearing levels and
        /// medikits go to 0, health and max health to 50 per player, and the play timer to zero.
        /// Difficulty is set to 0, credits to 1000, level to 1 and the primary weapon to 1. Ammo is
        /// copied from manager's current values. Time units and current weapons are not changed
        /// here.
        /// </summary>
        public void resetSaveData()
        {
            saveData.weapon1Rangelevel = 0;
            saveData.weapon2Rangelevel = 0;
            saveData.weapon3Rangelevel = 0;
            saveData.weapon4Rangelevel = 0;
            saveData.weapon5Rangelevel = 0;
            saveData.weapon6Rangelevel = 0;

            saveData.weapon1Accuracylevel = 0;
            saveData.weapon2Accuracylevel = 0;
            saveData.weapon3Accuracylevel = 0;
            saveData.weapon4Accuracylevel = 0;
            saveData.weapon5Accuracylevel = 0;
            saveData.weapon6Accuracylevel = 0;

            saveData.weapon1Damagelevel = 0;
            saveData.weapon2Damagelevel = 0;
            saveData.weapon3Damagelevel = 0;
            saveData.weapon4Damagelevel = 0;
            saveData.weapon5Damagelevel = 0;
            saveData.weapon6Damagelevel = 0;

            saveData.weapon1Ratelevel = 0;
            saveData.weapon2Ratelevel = 0;
            saveData.weapon3Ratelevel = 0;
            saveData.weapon4Ratelevel = 0;
            saveData.weapon5Ratelevel = 0;
            saveData.weapon6Ratelevel = 0;

            saveData.player1siteLevel = 0;
            saveData.player2siteLevel = 0;
            saveData.player3siteLevel = 0;
            saveData.player4siteLevel = 0;

            saveData.player1hearingRange = 0;
            saveData.player2hearingRange = 0;
            saveData.player3hearingRange = 0;
            saveData.player4hearingRange = 0;

            saveData.player1health = 50;
            saveData.player1maxHealth = 50;
            saveData.player2health = 50;
            saveData.player2maxHealth = 50;
            saveData.player3health = 50;
            saveData.player3maxHealth = 50;
            saveData.player4health = 50;
            saveData.player4maxHealth = 50;

            // Level 1 and difficulty 0 give populateLevel its sparsest enemy roll and the first
            // column of the weapon tables.
            saveData.gameDifficulty = 0;
            saveData.credits = 1000;
            saveData.level = 1;

            saveData.split = 0;
            saveData.second = 0;
            saveData.minute = 0;
            saveData.hour = 0;


            saveData.player1smallMedikits = 0;
            saveData.player2smallMedikits = 0;
            saveData.player3smallMedikits = 0;
            saveData.player4smallMedikits = 0;

            saveData.player1primaryWeapon = 1;
            saveData.player2primaryWeapon = 1;
            saveData.player3primaryWeapon = 1;
            saveData.player4primaryWeapon = 1;

            saveData.player1ammo = manager.player1ammo;
            saveData.player2ammo = manager.player2ammo;
            saveData.player3ammo = manager.player3ammo;
            saveData.player4ammo = manager.player4ammo;
        }
        
        /// <summary>
        /// Copies each player's current weapon into saveData so it is written with the save, then
        /// opens the storage device selector. SaveToDevice runs when the selection completes.
        /// </summary>
        private void InitiateSave()
        {
            
            saveData.player1currentWeapon = player1.weapon;
            saveData.player2currentWeapon = player2.weapon;
            saveData.player3currentWeapon = player3.weapon;
            saveData.player4currentWeapon = player4.weapon;
            // The selector cannot be shown while the Guide is already open. In that case the save
            // is skipped and savingGame is left as it was.
            if (!Guide.IsVisible)
            {

                try
                {
                    // savingGame is set before the selector starts. It is cleared here if starting
                    // the selector throws, or in SaveToDevice once the selection completes.
                    manager.savingGame = true;
                    device = null;
                    StorageDevice.BeginShowSelector(SaveToDevice, null);
                }
                catch
                {
                    manager.savingGame = false;
                }
            }

        }
        /// <summary>
        /// Callback for the save selector: writes saveData as XML into the named container, then
        /// resumes the mission.
        /// </summary>
        void SaveToDevice(IAsyncResult result)
        {
            
            // A null device means no storage device was chosen, and nothing is written.
            device = StorageDevice.EndShowSelector(result);

            if (device != null)
            {
                try
                {
                    IAsyncResult containerResult =
                                 device.BeginOpenContainer(containerName, null, null);

                    // Waiting on the handle makes the container open a blocking call inside this
                    // callback.
                    containerResult.AsyncWaitHandle.WaitOne();
                    using StorageContainer container = device.EndOpenContainer(containerResult);

                    // An existing save is deleted first, so CreateFile writes a fresh file.
                    if (container.FileExists(filename))
                        container.DeleteFile(filename);
                    using Stream stream = container.CreateFile(filename);

                    // XmlSerializer writes only SaveData's public fields and properties, so
                    // anything that must persist has to be public and serializable.
                    XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                    serializer.Serialize(stream, saveData);

                    stream.Close();
                    container.Dispose();

                    containerResult.AsyncWaitHandle.Close();
                }
                catch
                {
                    
                }
               
            }
            // These run after every outcome, including a caught exception or no device, so the
            // game always returns to the Mission state.
            manager.savingGame = false;
                manager.GameState = "Mission";
            
        }
        /// <summary>
        /// Starts a load the same way InitiateSave starts a save, with LoadFromDevice as the
        /// callback. If the selector fails to start, this plays the select sound and returns to
        /// menu 1, item 2, with the menu colors faded out.
        /// </summary>
        private void InitiateLoad()
        {
            if (!Guide.IsVisible)
            {

                try
                {
                    manager.loadingGame = true;
                    device = null;
                    StorageDevice.BeginShowSelector(LoadFromDevice, null);
                }
                catch
                {
                    manager.loadingGame = false;
                    FXmenuSelect.Play();
                    manager.menuItem = 2;
                    manager.menu = 1;
                    nextMenu();
                }
            }
        }
        /// <summary>
        /// Callback for the load selector, with three outcomes. A save file restores saveData and
        /// goes to Mission. A missing file starts a new game at level 1 in the Introduction state.
        /// A thrown error or no device returns to menu 1, item 2.
        /// </summary>
        void LoadFromDevice(IAsyncResult result)
        {
            device = StorageDevice.EndShowSelector(result);

            if (device != null)
            {
                try
                {
                    IAsyncResult containerResult =
                                     device.BeginOpenContainer(containerName, null, null);

                    containerResult.AsyncWaitHandle.WaitOne();
                    using StorageContainer container = device.EndOpenContainer(containerResult);
                    // The wait handle is no longer needed once the container is open.
                    containerResult.AsyncWaitHandle.Close();
                    if (container.FileExists(filename))
                    {
                        
                        using Stream stream = container.OpenFile(filename, FileMode.Open);
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveData));
                        // Deserializing replaces the whole saveData object, so values held only in
                        // the old instance are lost.
                        saveData = (SaveData)serializer.Deserialize(stream);

                        stream.Close();
                        container.Dispose();
                        manager.loadingGame = false;
                        if(manager.musicOn)MediaPlayer.Play(SONGeverglades);
                        // Time units and current weapons live on the player objects, so they are
                        // copied back from the loaded data. The weapons were stored there by
                        // InitiateSave.
                        player1.maxTimeUnits = saveData.player1maxTimeUnits;
                        
                        player2.maxTimeUnits = saveData.player2maxTimeUnits;
                        
                        player3.maxTimeUnits = saveData.player3maxTimeUnits;
                        
                        player4.maxTimeUnits = saveData.player4maxTimeUnits;

                        player1.weapon = saveData.player1currentWeapon;
                        player2.weapon = saveData.player2currentWeapon;
                        player3.weapon = saveData.player3currentWeapon;
                        player4.weapon = saveData.player4currentWeapon;
                        
                        
                        manager.GameState = "Mission";
                    }
                    else if (!container.FileExists(filename))
                    {
                        // With no save file a new game begins: intro text 1 starts just below the
                        // bottom of the screen, level is set to 1 and each player's saved max time
                        // units become 50.
                        manager.loadingGame = false;
                        if (manager.musicOn) MediaPlayer.Play(SONGeverglades);
                        parseText(1);
                        manager.introTextPosition = new Vector3(200, screenHeight + 10, 0);
                        FXmenuSelect.Play();
                        saveData.level = 1;
                        manager.introHeight = 1.1f;
                        manager.GameState = "Introduction";
                        saveData.player1maxTimeUnits = 50;
                        saveData.player2maxTimeUnits = 50;
                        saveData.player3maxTimeUnits = 50;
                        saveData.player4maxTimeUnits = 50;

                        
                    }
                }
                catch
                {
                    // Any error while opening or reading the container lands here. The player is
                    // sent back to the same menu position used when the selector fails to start.
                    manager.loadingGame = false;
                    FXmenuSelect.Play();
                    manager.menuItem = 2;
                    manager.menu = 1;
                    nextMenu();
                }
                    
            }
            else
            {
                // No device was chosen, so the player returns to the same menu position as on
                // failure.
                manager.loadingGame = false;
                FXmenuSelect.Play();
                manager.menuItem = 2;
                manager.menu = 1;
                nextMenu();
            }
        }







    }
}
