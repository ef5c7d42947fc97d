#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class AfterEffect : PlayerBullet
    {

        //Classes handling the trail a bullet leaves behind, it keeps the bullet's look

    }
}
