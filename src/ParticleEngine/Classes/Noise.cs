#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Noise
    {

        //Classes handling the Noise related stuff

        public Vector2 position;

        /// <summary>
        /// life (8) is the lifetime budget for this noise sprite. The timer counts toward it.
        /// </summary>
        public int timer;

        public Color color = Color.Black;

        public int life = 8;


    }
}
