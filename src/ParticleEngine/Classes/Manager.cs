#region Using Statements
using System;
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
    public class Manager
    {

        
        //Some Global Parameters
        
        public String introGameText;
        /// <summary>
        /// Y of 720 equals the 720-pixel back buffer height set in Game1. The intro text therefore
        /// starts at the bottom edge.
        /// </summary>
        public Vector3 introTextPosition = new Vector3(0, 720, 0);
        public Color introGameTextColor = Color.Yellow;
        public float introHeight = 1.1f;
        /// <summary>
        /// This timer starts at 200, already above its threshold of 180. It does not start at zero
        /// like the other timers.
        /// </summary>
        public int pingMessageTimer = 200;
        public int pingMessageThreshold = 180;
        /// <summary>
        /// Opaque red. The fourth component is alpha, 255 meaning fully opaque.
        /// </summary>
        public Color progressBar = new Color(255,0,0,255);
        public float progressTimer = 0;
        public float progressThreshold = 0.3f;
        public int afterEffectTimer = 0;
        public bool loadingGame = false;


        public bool savingGame = false;

        public bool gameInProgress = false;

        public int timeHours = 0;

        public int timeMinutes = 0;

        public int timeSeconds = 0;

        /// <summary>
        /// Play time is kept as separate hours, minutes, seconds and splits fields rather than as
        /// one total. Anything that advances them must carry each field over into the next.
        /// </summary>
        public int timeSplits = 0;

        public int enemiesKilled = 0;

        public int creditsGained = 0;

        public bool gamePaused = false;

        public int lastCameraMode = 1;

        public int playerScanTimer = 0;

        public int playerScanThreshold = 10;

        public float distance;

        public float pingPitch;

        public int selectedUpgradesLevel;

        public Vector3 currentCameraPosition;

        public Vector3 currentBulletPosition;

        public float currentPlayerRotation;

        // Motor Vibration
        public int vibeDuration = 0;
        public float vibeLeft = 0;
        public float vibeRight = 0;

        //Define the Game States
        public string GameState = "Menu";

        //Define Camera Types
        //1 - Third Person View
        //2 - First Person View

        public Color curtainColor = new Color(0,0,0,255);

        //Define the World Color

        public Vector3 worldColor = new Vector3(0, 0, 0);

        //Win conditions at the end of the battle

        public int winCondition = 0; //0-Nobody won, 1-Green, 2-Blue, 3-Yellow, 4-Red

        /// <summary>
        /// Matches the values listed above: 0 means nobody won, 1 to 4 map to Green, Blue, Yellow
        /// and Red. Each color has its own pointer field below.
        /// </summary>
        public float winConditionScale = .05f;

        public float greenPointer = 0;
        public float bluePointer = 0;
        public float yellowPointer = 0;
        public float redPointer = 0;
        
        // Secuence Turn
        public int gameTurn = 1;
        public int enemyTurnTimer = 0;
        public int enemyTurnThreshold = 50;
        public bool enemyAttacking = false;

        /// <summary>
        /// This timer starts at 301, one above enemyAttackingThreshold. It does not start at zero.
        /// </summary>
        public int enemyAttackingTimer = 301;
        public int enemyAttackingThreshold = 300;

        //Skybox Rotation
        public float skyboxRotation = 0;

        //Sets the speed of walk for the player
        public int walkThreshold = 1;

        //Sets the Scan Range for the player
        public int enemyScanRange = 20;
        //Sets the Hearing Range for the enemies
        public int hearingRange = 100;

        //Sets the camera View
        public int cameraMode = 1;

        // Define for fog related parameters
        public int drawDistance = 20;

        public Vector3 fogColor = new Vector3(0, 0, 0);

        /// <summary>
        /// Keep fogStart below fogEnd. Fog is meant to ramp from start to end, and equal or
        /// reversed values give no gradient.
        /// </summary>
        public int fogStart = 10;

        public int fogEnd = 50;

        //Define the Selected Player

        public int selectedPlayer = 1;

        //Timers for the Game Pad functions
        public int padTimer = 0;
        public int padThreshold = 20;
        
        //Define a menu management
        public int menu = 0;
        public int menuItem = 1;

        public Color menuHeaderColor = Color.OrangeRed;
        public Color menuColor = Color.White;
        public Color menuSelectColor = Color.Orange;
        public bool musicOn = true;

        public int researchMenu = 1;
        public int researchItem = 1;


        public float radarRotation = 0;

        //HUD Definition
        public int currentHUDitem = 1;

        public Vector2 HUDhealthPos = new Vector2(.1f, .8f);

        public int HUDdirection = 1;

        /// <summary>
        /// Alpha 200 is mostly opaque. HUDscreen2Color's alpha of 0 makes it fully transparent
        /// until changed.
        /// </summary>
        public Color HUDscreen1Color = new Color(255, 255, 255, 200);
        public Color HUDscreen2Color = new Color(255, 255, 255, 0);

        public int HUDtimer = 0;

        public int HUDthreshold = 500;

        //Equipment outfit items
        public int currentOutfitItem = 1;

        public float outFitPosition = .44f;

        //Game Player Stuff relative to player ammo
        public int[] player1ammo = new[]{0,50,50,50,50,50,50,50};
        public int[] player2ammo = new[] { 0, 50, 50, 50, 50, 50, 50, 50 };
        public int[] player3ammo = new[] { 0, 50, 50, 50, 50, 50, 50, 50 };
        public int[] player4ammo = new[] { 0, 50, 50, 50, 50, 50, 50, 50 };

    }

}
