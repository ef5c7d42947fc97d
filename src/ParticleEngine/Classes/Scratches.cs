/*
 * Plain data for one menu scratch: placement, look and a life counter that starts at 0 against a
 * duration left 0 until assigned.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Scratches
    {

        //Classes handling the Scratches over the menu screens

        public Vector2 position;

        public float rotation;

        public float scale;

        public int type;

        public Color color = Color.White;

        public Vector2 origin = new Vector2(50, 50);

        public int life = 0;

        public int duration;
    }
}
