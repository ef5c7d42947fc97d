#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

#endregion
namespace ParticleEngine
{
    public class Fog
    {

        //Classes handling the Fog clouds drifting over the battlefield

        public Texture2D texture;

        public Vector3 position;

        public Vector2 speed;

        public Vector2 origin;

        public float rotation;

        public float scale;

        public Color color;

        //0: fading in, 1: fading out

        public int colorDirection = 0;

        public Vector3 convertedPosition;
    }
}
