#region Using Statements

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace ParticleEngine
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        // HANDLE GAMEPAD VIBRATION SET
        public void createVibration(float LeftMotor, float RightMotor, int duration)
        {
            manager.vibeDuration = duration;
            manager.vibeLeft = LeftMotor;
            manager.vibeRight = RightMotor;
        }

        public void updateVibration()
        {
            // With duration 3, three calls rumble the pad and the fourth, finding 0, stops the
            // motors; every later call sends zero again.
            if (manager.vibeDuration > 0)
            {
                GamePad.SetVibration(controllingPlayer, manager.vibeLeft, manager.vibeRight);
                manager.vibeDuration -= 1;
            }
            else
                killVibration();
        }

        public void killVibration()
        {
            GamePad.SetVibration(controllingPlayer, 0, 0);
        }
     

    }
}
