/*
 * Carries one player scan probe's position, direction and range, with a default size of .5, speed
 * of 1 and distance of 0.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{

    public class PlayerScan
    {

        //Classes handling Player Scan related stuff

        public Vector3 position;

        public float direction;

        public int serial;

        public int range;

        public float size = .5f;

        public float speed = 1f;

        public int distance = 0;
    }
}
