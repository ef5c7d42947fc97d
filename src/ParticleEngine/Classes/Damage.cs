#region Using Statements

using Microsoft.Xna.Framework;


#endregion
namespace ParticleEngine
{
    /// <summary>
    /// Holds one damage figure shown in the world. Color starts white unless the creator sets it.
    /// </summary>
    public class Damage
    {
        //Classes handling the Damage related stuff

        public Vector3 position;

        public int number;

        public Color color = Color.White;

    }
}
