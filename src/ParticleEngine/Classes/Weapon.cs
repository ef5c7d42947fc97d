/*
 * Holds tuning tables for five weapons. Each weapon has a bullet scale, a speed and a sprite
 * origin, plus three-entry range, rate, damage and accuracy arrays. The class also sets a
 * time-unit cost per weapon and an ammo price table. It has only fields, so callers pick values by
 * weapon number and array index.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Weapon
    {

        //Classes handling Weapon

        //Define some aspects about bullets related to weapons

        public float weapon1scale = .002f; //Pistols
        public float weapon1speed = .7f;
        /// <summary>
        /// Each three-entry array takes only indices 0 to 2. In every weapon, range and damage grow
        /// along the array while rate and accuracy numbers shrink; for example, pistol damage goes
        /// 1, 2, 3 and pistol rate goes 200, 150, 100.
        /// </summary>
        public int[] weapon1range = new[] { 15, 20, 25 };
        public int[] weapon1rate = new[] { 200, 150, 100 };
        public int[] weapon1damage = new[] { 1, 2, 3 };
        public int[] weapon1accuracy = new[] { 30, 20, 10 };
        public Vector2 weapon1origin = new Vector2(25, 25);
        
        public float weapon2scale = .008f; //Machinegun
        public float weapon2speed = .8f;
        public int[] weapon2range = new[] { 30, 35, 40 };
        public int[] weapon2rate = new[] { 20, 16, 12 };
        /// <summary>
        /// For this weapon each step is a multiple of the first: 5, 10 and 15 are one, two and
        /// three times 5, as also holds for weapons 4 and 5.
        /// </summary>
        public int[] weapon2damage = new[] { 5, 10, 15 };
        public int[] weapon2accuracy = new[] { 20, 15, 10 };
        public Vector2 weapon2origin = new Vector2(25, 50);

        public float weapon3scale = .005f; //Shotgun
        public float weapon3speed = .3f;
        public int[] weapon3range = new[] { 10, 15, 20 };
        public int[] weapon3rate = new[] { 200, 150, 100 };
        public int[] weapon3damage = new[] { 20, 25, 30 };
        public int[] weapon3accuracy = new[] { 15, 10, 5 };
        public Vector2 weapon3origin = new Vector2(150, 150);

        public float weapon4scale = .008f; //Submachinegun
        public float weapon4speed = .8f;
        public int[] weapon4range = new[] { 20,25,30 };
        public int[] weapon4rate = new[] { 60,50,40 };
        public int[] weapon4damage = new[] { 6,12,18 };
        public int[] weapon4accuracy = new[] { 12,8,4 };
        /// <summary>
        /// This origin is (0, 0), unlike the other four.
        /// </summary>
        public Vector2 weapon4origin = new Vector2(0, 0);

        public float weapon5scale = .003f; //Rifle
        public float weapon5speed = .5f;
        public int[] weapon5range = new[] { 25,35,45 };
        public int[] weapon5rate = new[] { 45,35,25 };
        public int[] weapon5damage = new[] { 7, 14, 21 };
        public int[] weapon5accuracy = new[] { 12, 8, 4 };
        public Vector2 weapon5origin = new Vector2(100, 100);


        //Define the cost in time units for each weapon
        //Weapon 1: Pistols
        public int weapon1timeUnitCost = 5;
        //Weapon 2: Machinegun
        public int weapon2timeUnitCost = 1;
        //Weapon 3: Shotgun
        public int weapon3timeUnitCost = 5;
        //Weapon 4: Submachinegun
        public int weapon4timeUnitCost = 3;
        //Weapon 5: Rifle
        public int weapon5timeUnitCost = 8;


        /// <summary>
        /// Has six entries, indices 0 to 5; index 0 is priced 0, so a weapon number from 1 to 5 can
        /// index the table directly.
        /// </summary>
        public int[] weaponAmmoPrices = new[] { 0, 15, 10, 20, 30, 35 };



    }
}
