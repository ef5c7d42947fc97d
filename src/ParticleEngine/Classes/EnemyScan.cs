#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{

    public class EnemyScan : PlayerScan
    {

        //Classes handling Enemy Scan related stuff

        public int life = 0;
    }
}
