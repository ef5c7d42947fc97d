/*
 * Plain data record of a saved game: campaign progress, play time, four players' stats and six
 * weapons' upgrade levels, all as public fields, with one flat numbered set per player and per
 * weapon instead of nested objects.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class SaveData
    {

        //Classes handling the Saved Game, written to the storage device with XmlSerializer

        public int level;

        public int gameDifficulty;

        public int credits;

        public int upgradeCredits;

        public bool pingOn;

        /// <summary>
        /// Play time is kept as four separate counters; this class does no carrying between them.
        /// </summary>
        public int hour;
        public int minute;
        public int second;
        public int split;

        /// <summary>
        /// Besides the two distance tables, this is the only field with a non-zero default, (0.1,
        /// 0.8); every other field starts at 0, false or null.
        /// </summary>
        public Vector2 HUDhealthPos = new Vector2(.1f, .8f);

        //Hearing and site distances of a unit by its level

        public int[] hearingDistances = new[] { 100, 125, 150 };
        /// <summary>
        /// Both tables hold three entries, so a level used as an index must be 0 to 2; level 1, for
        /// example, gives hearing 125 and site 60.
        /// </summary>
        public int[] siteDistances = new[] { 50, 60, 70 };

        /// <summary>
        /// The four player blocks share one layout of eight ints and an ammo array.
        /// </summary>
        public int player1health;
        public int player1maxHealth;
        public int player1maxTimeUnits;
        public int player1primaryWeapon;
        public int player1currentWeapon;
        public int player1smallMedikits;
        public int player1siteLevel;
        public int player1hearingRange;
        /// <summary>
        /// Each player's ammo array has no initializer and stays null until assigned.
        /// </summary>
        public int[] player1ammo;

        public int player2health;
        public int player2maxHealth;
        public int player2maxTimeUnits;
        public int player2primaryWeapon;
        public int player2currentWeapon;
        public int player2smallMedikits;
        public int player2siteLevel;
        public int player2hearingRange;
        public int[] player2ammo;

        public int player3health;
        public int player3maxHealth;
        public int player3maxTimeUnits;
        public int player3primaryWeapon;
        public int player3currentWeapon;
        public int player3smallMedikits;
        public int player3siteLevel;
        public int player3hearingRange;
        public int[] player3ammo;

        public int player4health;
        public int player4maxHealth;
        public int player4maxTimeUnits;
        public int player4primaryWeapon;
        public int player4currentWeapon;
        public int player4smallMedikits;
        public int player4siteLevel;
        public int player4hearingRange;
        public int[] player4ammo;

        /// <summary>
        /// Every weapon has the same four upgrade levels, all starting at 0.
        /// </summary>
        public int weapon1Rangelevel;
        public int weapon1Accuracylevel;
        public int weapon1Damagelevel;
        public int weapon1Ratelevel;

        public int weapon2Rangelevel;
        public int weapon2Accuracylevel;
        public int weapon2Damagelevel;
        public int weapon2Ratelevel;

        public int weapon3Rangelevel;
        public int weapon3Accuracylevel;
        public int weapon3Damagelevel;
        public int weapon3Ratelevel;

        public int weapon4Rangelevel;
        public int weapon4Accuracylevel;
        public int weapon4Damagelevel;
        public int weapon4Ratelevel;

        public int weapon5Rangelevel;
        public int weapon5Accuracylevel;
        public int weapon5Damagelevel;
        public int weapon5Ratelevel;

        public int weapon6Rangelevel;
        public int weapon6Accuracylevel;
        public int weapon6Damagelevel;
        public int weapon6Ratelevel;
    }
}
