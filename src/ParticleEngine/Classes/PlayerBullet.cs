/*
 * Describes one fired player bullet: its texture, position, rotation, scale and colour, plus its
 * weapon type, damage, speed and range. It has only fields, and pitch, pitchAmount, distance and
 * afterEffectTimer start at 0.
 */
#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion
namespace ParticleEngine
{
    public class PlayerBullet
    {

        //Classes handling Player Bullets

        public Texture2D texture;

        public Vector3 position;

        public Vector2 origin;

        public float rotation;

        public float direction;
        public float scale;

        public Color color;

        public int serial;

        public float range;

        public float speed;

        /// <summary>
        /// Uses the weapon numbering listed below.
        /// </summary>
        public int type;

        public int damage;
        
        public int pitch = 0;

        public float pitchAmount = 0;

        public int distance = 0;

        public int afterEffectTimer = 0;

        public Vector3 convertedPosition;

       //Define Weapon Types
       //   1: Pistol.
       //   2: AutoMatic Rifle.
       //   3: Shotgun.
       //   4: Submachinegun.
       //   5: Sniper
    }
}
