#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion
namespace ParticleEngine
{
    public class PointSprite
    {

        //Classes handling the Point Sprites: explosions, muzzle flashes, plasma and unit buttons

        public Texture2D texture;

        public Vector3 position;

        public Vector2 origin;

        public float rotation;

        public float scale;

        public Color color;

        public int type;

        public int frame;

        //1: animation playing forward, 2: playing back

        public int direction = 1;

        public Vector3 convertedPosition;
    }
}
