#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Foliage
    {

        //Classes handling Foliage: trees, stumps and grass

        public Vector3 position;

        public int type;

        public float rotY;

        public float scale;

        public float boundingSize;
    }
}
