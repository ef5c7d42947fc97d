#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class EnemyBullet : PlayerBullet
    {

        //Classes handling Enemy Bullets, they fly the same way as Player Bullets

    }
}
