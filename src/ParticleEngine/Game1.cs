/*
 * Sets up the game window, loads the models, sounds, songs and textures the game uses, and creates
 * shared state such as Manager, which the vibration methods read. The constructor requests a
 * 1280×720 full-screen back buffer with 4× multisampling. Initialize applies those settings,
 * captures the viewport, places four player world matrices, adds bloom and creates Manager, Level
 * and four Players, then calls base.Initialize, which in XNA runs LoadContent. LoadContent fills
 * the asset fields and arrays and starts the background music. Most asset arrays are filled from
 * index 1 and leave some slots null, so lookups must stay within the loaded indices.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;

using System.Xml.Serialization;

namespace ParticleEngine
{
    /// <summary>
    /// This is the main game class for ParticleEngine
    /// </summary>
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {

        private bool operationPending = false;
        private StorageDevice device;
        private String containerName = "AlienVAlien";
        private String filename = "savegame.sav";

        /// <summary>
        /// As an enum field this defaults to PlayerIndex.One until it is assigned; updateVibration
        /// and killVibration send rumble to this pad.
        /// </summary>
        private PlayerIndex controllingPlayer;
        private GraphicsDeviceManager graphics;
        /// <summary>
        /// One shared Random, so successive draws come from a single sequence.
        /// </summary>
        private Random randomizer = new Random();
        /// <summary>
        /// The constructor and Initialize both request this size, so changing these two fields
        /// keeps them in step.
        /// </summary>
        private int screenWidth = 1280;
        private int screenHeight = 720;
        private GamePadState lastPadState;

        private SpriteBatch spriteBatch;

        private SpriteFont spriteFont1;
        private BloomComponent bloom;
        private BasicEffect basicEffect;
        private Camera camera = new Camera();
        private Viewport viewport;

        /// <summary>
        /// Initialize places the four player worlds; coneWorld starts as the identity matrix.
        /// </summary>
        Matrix player1World, player2World, player3World, player4World,coneWorld;

        private string cameraModeString;

        //DEFINITION: MODELS
        private Model SkyBox;
        /// <summary>
        /// Holds one matrix per skybox bone; LoadContent sizes it after SkyBox is loaded, because
        /// the bone count is only known then.
        /// </summary>
        private Matrix[] SkyBoxMatrix;



        //DEFINITION: SONG
        private Song SONGeverglades;
        private Song SONGtheDepths;

        //DEFINITION: SPEECH
        private SoundEffect SPEECHunitLost;
        private SoundEffect SPEECHunitAmmo;
        private SoundEffect SPEECHunitAttack;

        //DEFINITION: SOUND FX
        private SoundEffect FXping;
        private SoundEffect FXmenuMove;
        private SoundEffect FXmenuSelect;
        private SoundEffect FXbulletHit;
        private SoundEffect FXvictory;
        private SoundEffect FXdefeat;
        private SoundEffect FXheal;

        /// <summary>
        /// The sound arrays are one slot longer than the highest index LoadContent fills, and slot
        /// 0 stays null; for example, FXalienDie has 5 slots and indices 1 to 4 are loaded.
        /// </summary>
        private SoundEffect[] FXalienDie = new SoundEffect[5];
        private SoundEffect[] FXalienSelect = new SoundEffect[7];
        private SoundEffect[] FXalienAttack = new SoundEffect[5];
        private SoundEffect[] FXalienAttacked = new SoundEffect[6];
        private SoundEffect[] FXweapon = new SoundEffect[10];
        private SoundEffect[] FXfootSteps = new SoundEffect[15];
        private SoundEffect[] FXflash = new SoundEffect[4];

        //DEFINITION: TEXTURE
        private Texture2D TEXcontrols;
        private Texture2D TEXtitleScreen;
        private Texture2D TEXscreenshot1;
        private Texture2D TEXscreenshot2;
        private Texture2D TEXclouds;
        private Texture2D TEXnoise;
        private Texture2D TEXbackgroundScreen;
        private Texture2D TEXbackgroundWires;
        private Texture2D TEXcomplete;
        private Texture2D TEXfailed;
        private Texture2D TEXcurtain;
        private Texture2D TEXalienEquip;
        private Texture2D TEXradarTarget;

        private Texture2D TEXfade;
        private Texture2D TEXfadeH;
        private Texture2D TEXloadingScreen;
        private Texture2D TEXhealthBar;
        private Texture2D TEXbuttonA;
        private Texture2D TEXbuttonB;
        private Texture2D TEXbuttonX;
        private Texture2D TEXbuttonY;

        /// <summary>
        /// Only TEXplasma[1] is loaded; the other 30 slots stay null.
        /// </summary>
        private Texture2D[] TEXplasma = new Texture2D[31];        
        private Texture2D[] TEXmuzzleFlash = new Texture2D[5];
        private Texture2D[] TEXlevel = new Texture2D[17];
        private Texture2D[] TEXscratch = new Texture2D[7];
        private Texture2D[] TEXweapon = new Texture2D[10];

        /// <summary>
        /// LoadContent fills indices 2 to 29, so 0, 1 and 30 stay null.
        /// </summary>
        private Texture2D[] TEXpsExplode = new Texture2D[31];
        
        //DEFINITION: MODEL



        private Model MODminiGun,MODlaser,MODpointerGreen,MODpointerBlue,MODpointerYellow,MODpointerRed,MODpointerGray;
        private Model[] MODfoliage = new Model[25];
        private Model[] MODbuilding = new Model[20];
        private Model[] MODscenario = new Model[15];
        private Model[] MODplayer = new Model[31];
        /// <summary>
        /// Only indices 97 to 106 are loaded, so 98 of the 108 slots stay null.
        /// </summary>
        private Model[] MODplayerDeath = new Model[108];        

        //DEFINITION: OBJECTS
        private Level level;
        private Manager manager;
        private Weapon weapon;
        private SaveData saveData;
        private Player player1;
        private Player player2;
        private Player player3;
        private Player player4;
        private EnemyUnit enemyUnit;
        private PlayerScan playerScan;
        private EnemyScan enemyScan;
        private AfterEffect aftereffect;
        private Fog fog;
        private Damage damage;
        private Foliage foliage;
        private Noise noise;
        private Scratches scratches;
        private PointSprite pointSprite;
        private PlayerBullet playerBullet;
        private EnemyBullet enemyBullet;

        //DEFINITION: LIST




        List<Player> myPlayerList = new List<Player>();
        List<Player> myPlayerDeleteList = new List<Player>();

        List<EnemyUnit> myEnemyUnitList = new List<EnemyUnit>();
        List<EnemyUnit> myEnemyUnitDeleteList = new List<EnemyUnit>();

        List<PlayerScan> myPlayerScanList = new List<PlayerScan>();
        List<PlayerScan> myPlayerScanDeleteList = new List<PlayerScan>();

        List<EnemyScan> myEnemyScanList = new List<EnemyScan>();
        List<EnemyScan> myEnemyScanDeleteList = new List<EnemyScan>();

        List<AfterEffect> myAfterEffectList = new List<AfterEffect>();
        List<AfterEffect> myAfterEffectDeleteList = new List<AfterEffect>();

        List<Fog> myFogList = new List<Fog>();
        List<Fog> myFogDeleteList = new List<Fog>();

        List<Damage> myDamageList = new List<Damage>();
        List<Damage> myDamageDeleteList = new List<Damage>();

        List<Foliage> myFoliageList = new List<Foliage>();
        List<Foliage> myFoliageDeleteList = new List<Foliage>();

        List<Noise> myNoiseList = new List<Noise>();
        List<Noise> myNoiseDeleteList = new List<Noise>();

        List<Scratches> myScratchesList = new List<Scratches>();
        List<Scratches> myScratchesDeleteList = new List<Scratches>();

        List<PointSprite> myPointSpriteList = new List<PointSprite>();
        List<PointSprite> myPointSpriteDeleteList = new List<PointSprite>();

        List<PlayerBullet> myPlayerBulletList = new List<PlayerBullet>();
        List<PlayerBullet> myPlayerBulletDeleteList = new List<PlayerBullet>();

        List<EnemyBullet> myEnemyBulletList = new List<EnemyBullet>();
        List<EnemyBullet> myEnemyBulletDeleteList = new List<EnemyBullet>();
        

        public Game1()
        {
            // Added first, in the constructor, so gamer services are in the component list before
            // Initialize.
            Components.Add(new GamerServicesComponent(this));


            // Created in the constructor, as XNA requires, so the graphics device exists by the
            // time Initialize runs.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferMultiSampling = true;
            // PreferMultiSampling alone does not choose a sample count, so this handler forces 4
            // samples each time device settings are prepared.
            graphics.PreparingDeviceSettings += (sender, e) => e.GraphicsDeviceInformation.PresentationParameters.MultiSampleCount = 4;
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.IsFullScreen = true;

            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {
            // Repeats the constructor's settings and applies them, so the device matches 1280×720
            // full screen before the viewport is read.
            graphics.GraphicsDevice.PresentationParameters.MultiSampleCount = 4;
            graphics.PreferredBackBufferWidth = screenWidth;
            graphics.PreferredBackBufferHeight = screenHeight;
            graphics.IsFullScreen = true;
            graphics.ApplyChanges();


            // Read after ApplyChanges so the viewport reflects the applied back buffer size.
            viewport = GraphicsDevice.Viewport;


            // The four players stand in one row at z = -150, at x = 28, 18, 38 and 48.
            player1World = Matrix.CreateTranslation(new Vector3(28, 0, -150));
            player2World = Matrix.CreateTranslation(new Vector3(18, 0, -150));
            player3World = Matrix.CreateTranslation(new Vector3(38, 0, -150));
            player4World = Matrix.CreateTranslation(new Vector3(48, 0, -150));
            coneWorld = Matrix.Identity;


            // As a registered component, bloom is updated and drawn with the game; preset 5 is
            // applied, and ShowBuffer set to FinalResult shows the finished image rather than an
            // intermediate pass.
            bloom = new BloomComponent(this);
            Components.Add(bloom);
            bloom.Settings = BloomSettings.PresetSettings[5];
            bloom.Visible = true;
            bloom.ShowBuffer = BloomComponent.IntermediateBuffer.FinalResult;


            saveData = new SaveData();

            manager = new Manager();
            level = new Level();

            // Serials 1 to 4 follow the order in which the players are added to myPlayerList.
            player1 = new Player();
            player1.serial = 1;
            myPlayerList.Add(player1);

            player2 = new Player();
            player2.serial = 2;
            myPlayerList.Add(player2);

            player3 = new Player();
            player3.serial = 3;
            myPlayerList.Add(player3);

            player4 = new Player();
            player4.serial = 4;
            myPlayerList.Add(player4);

            // Called last because it initializes components such as bloom and then runs
            // LoadContent, so manager, level and the players already exist when assets load.
            base.Initialize();
        }

        protected override void LoadContent()
        {

            spriteFont1 = Content.Load<SpriteFont>(@"Text\AnthologySD");


            // Created here rather than in Initialize; it still exists once Initialize returns,
            // since base.Initialize runs LoadContent.
            weapon = new Weapon();


            // Both texture and vertex colour are enabled, so drawing with this effect needs
            // vertices that carry texture coordinates and colours.
            basicEffect = new BasicEffect(GraphicsDevice);
            basicEffect.TextureEnabled = true;
            basicEffect.VertexColorEnabled = true;

            spriteBatch = new SpriteBatch(GraphicsDevice);


            MODpointerBlue = Content.Load<Model>("Models\\Selector\\PointerBlue");
            MODpointerGreen = Content.Load<Model>("Models\\Selector\\PointerGreen");
            MODpointerYellow = Content.Load<Model>("Models\\Selector\\PointerYellow");
            MODpointerRed = Content.Load<Model>("Models\\Selector\\PointerRed");
            MODpointerGray = Content.Load<Model>("Models\\Selector\\PointerGray");


            // Only scenario slot 0 is loaded.
            MODscenario[0] = Content.Load<Model>("Models\\Scenario\\Ground1");

            // i runs from 0 to 29, loading "Alien_0_0" through "Alien_0_29" into a 31-slot array,
            // so slot 30 stays null.
            for (int i = 0; i < 30; i++)
            {
                MODplayer[i] = Content.Load<Model>("Models\\Player\\Alien_0_" + i);
            }

            // i runs from 97 to 106, giving names "AlienDeath_87_97" through "AlienDeath_87_106"
            // stored at the same indices.
            for (int i = 97; i < 107; i++)
            {
                MODplayerDeath[i] = Content.Load<Model>("Models\\Player\\AlienDeath_87_" + i);
            }

            SkyBox = Content.Load<Model>("Models\\Scenario\\Skybox\\Skybox");
            SkyBoxMatrix = new Matrix[SkyBox.Bones.Count];

            // Foliage fills slots 1 to 5 and 10 to 14; slots 0, 6 to 9 and 15 to 24 stay null.
            MODfoliage[1] = Content.Load<Model>("Models\\Scenario\\Foliage\\Trunk1");
            MODfoliage[2] = Content.Load<Model>("Models\\Scenario\\Foliage\\Trunk2");
            MODfoliage[3] = Content.Load<Model>("Models\\Scenario\\Foliage\\Trunk3");
            MODfoliage[4] = Content.Load<Model>("Models\\Scenario\\Foliage\\Trunk4");
            MODfoliage[5] = Content.Load<Model>("Models\\Scenario\\Foliage\\Stump");

            MODfoliage[10] = Content.Load<Model>("Models\\Scenario\\Foliage\\Grass1");
            MODfoliage[11] = Content.Load<Model>("Models\\Scenario\\Foliage\\Grass2");
            MODfoliage[12] = Content.Load<Model>("Models\\Scenario\\Foliage\\Grass3");
            MODfoliage[13] = Content.Load<Model>("Models\\Scenario\\Foliage\\Grass4");
            MODfoliage[14] = Content.Load<Model>("Models\\Scenario\\Foliage\\Grass5");


            SONGeverglades = Content.Load<Song>(@"Music\Everglades");
            SONGtheDepths = Content.Load<Song>(@"Music\TheDepths");

            SPEECHunitAmmo = Content.Load<SoundEffect>(@"Speech\unitammo");
            SPEECHunitLost = Content.Load<SoundEffect>(@"Speech\unitlost");
            SPEECHunitAttack = Content.Load<SoundEffect>(@"Speech\unitattack");

            FXping = Content.Load<SoundEffect>(@"Sound\Ping");
            FXmenuMove = Content.Load<SoundEffect>(@"Menu\MenuMove");
            FXmenuSelect = Content.Load<SoundEffect>(@"Menu\MenuSelect");

            // FXflash slots 1 to 3 are filled and slot 0 stays null.
            FXflash[1] = Content.Load<SoundEffect>(@"Menu\Flash1");
            FXflash[2] = Content.Load<SoundEffect>(@"Menu\Flash2");
            FXflash[3] = Content.Load<SoundEffect>(@"Menu\Flash3");
            FXdefeat = Content.Load<SoundEffect>(@"Sound\Defeat");
            FXvictory = Content.Load<SoundEffect>(@"Sound\Victory");
            FXheal = Content.Load<SoundEffect>(@"Sound\Heal");
            FXbulletHit = Content.Load<SoundEffect>(@"Sound\BulletHit");

            // Slots 4, 6 and 7 load the same asset name, and ContentManager returns its cached
            // instance for a repeated name, so the three slots share one SoundEffect.
            FXweapon[1] = Content.Load<SoundEffect>(@"Sound\Shotgun");
            FXweapon[2] = Content.Load<SoundEffect>(@"Sound\Minigun");
            FXweapon[3] = Content.Load<SoundEffect>(@"Sound\Shockgun");
            FXweapon[4] = Content.Load<SoundEffect>(@"Sound\Laser");
            FXweapon[5] = Content.Load<SoundEffect>(@"Sound\Plasma");
            FXweapon[6] = Content.Load<SoundEffect>(@"Sound\Laser");
            FXweapon[7] = Content.Load<SoundEffect>(@"Sound\Laser");


            

            FXalienAttack[1] = Content.Load<SoundEffect>(@"Sound\Alien\Attack1");
            FXalienAttack[2] = Content.Load<SoundEffect>(@"Sound\Alien\Attack2");
            FXalienAttack[3] = Content.Load<SoundEffect>(@"Sound\Alien\Attack3");
            FXalienAttack[4] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked-Killed");
            FXalienAttacked[1] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked1");
            FXalienAttacked[2] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked2");
            FXalienAttacked[3] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked3");
            FXalienAttacked[4] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked4");
            FXalienAttacked[5] = Content.Load<SoundEffect>(@"Sound\Alien\Attacked5");
            FXalienSelect[1] = Content.Load<SoundEffect>(@"Sound\Alien\Select1");
            FXalienSelect[2] = Content.Load<SoundEffect>(@"Sound\Alien\Select2");
            FXalienSelect[3] = Content.Load<SoundEffect>(@"Sound\Alien\Select3");
            FXalienSelect[4] = Content.Load<SoundEffect>(@"Sound\Alien\Select4");
            FXalienSelect[5] = Content.Load<SoundEffect>(@"Sound\Alien\Select5");
            FXalienSelect[6] = Content.Load<SoundEffect>(@"Sound\Alien\Select6");
            FXalienDie[1] = Content.Load<SoundEffect>(@"Sound\Alien\Die1");
            FXalienDie[2] = Content.Load<SoundEffect>(@"Sound\Alien\Die2");
            FXalienDie[3] = Content.Load<SoundEffect>(@"Sound\Alien\Die3");
            FXalienDie[4] = Content.Load<SoundEffect>(@"Sound\Alien\Die4");

            TEXcontrols = Content.Load<Texture2D>(@"Textures\Controls");
            TEXbackgroundWires = Content.Load<Texture2D>(@"Textures\BackgroundScreenX");
            TEXtitleScreen = Content.Load<Texture2D>(@"Textures\TitleScreen");
            TEXclouds = Content.Load<Texture2D>(@"Textures\Clouds");
            TEXnoise = Content.Load<Texture2D>(@"Textures\Noise");
            TEXcomplete = Content.Load<Texture2D>(@"Textures\Complete");
            TEXfailed = Content.Load<Texture2D>(@"Textures\Failed");
            
            // i runs from 1 to 14 for Level1 to Level14; slot 15 then gets the completion map, and
            // slots 0 and 16 stay null.
            for (int i = 1; i < 15; i++)
            {
                TEXlevel[i] = Content.Load<Texture2D>(@"Textures\Maps\Level" + i);
            }
            TEXlevel[15] = Content.Load<Texture2D>(@"Textures\Maps\GameComplete");

            TEXplasma[1] = Content.Load<Texture2D>(@"PointSprites\Plasma\Plasma001");
            TEXmuzzleFlash[1] = Content.Load<Texture2D>(@"PointSprites\MuzzleFlash\MuzzleFlash0001");
            TEXmuzzleFlash[2] = Content.Load<Texture2D>(@"PointSprites\MuzzleFlash\MuzzleFlash0002");
            TEXmuzzleFlash[3] = Content.Load<Texture2D>(@"PointSprites\MuzzleFlash\MuzzleFlash0003");


            TEXcurtain = Content.Load<Texture2D>(@"Textures\Curtain");

            TEXalienEquip = Content.Load<Texture2D>(@"Textures\AlienEquip");

            TEXradarTarget = Content.Load<Texture2D>(@"Textures\Radar\Target");

            // The name is built by plain concatenation, so i = 2 gives "Explode002" and i = 10
            // gives "Explode0010".
            for (int i = 2; i < 30; i++)
            {
                TEXpsExplode[i] = Content.Load<Texture2D>(@"PointSprites\Explode\Explode00"+i);
            }

            // Loads slots 1 to 4; slot 6 gets the noise texture, and slots 0 and 5 stay null.
            for (int i = 1; i < 5; i++)
            {
                TEXscratch[i] = Content.Load<Texture2D>(@"Menu\Scratch" + i);
            }

            TEXscratch[6] = Content.Load<Texture2D>(@"Menu\Noise");
            TEXbackgroundScreen = Content.Load<Texture2D>(@"Textures\BackgroundScreen");

            TEXloadingScreen = Content.Load<Texture2D>(@"Menu\LoadingScreen");
            TEXhealthBar = Content.Load<Texture2D>(@"Textures\HealthBar");
            TEXfadeH = Content.Load<Texture2D>(@"Textures\FadeH");
            TEXfade = Content.Load<Texture2D>(@"Textures\Fade");
            // Slots 1 and 4 to 7 share the Shotgun texture, which ContentManager loads once and
            // caches.
            TEXweapon[1] = Content.Load<Texture2D>(@"Textures\Bullets\Shotgun");
            TEXweapon[2] = Content.Load<Texture2D>(@"Textures\Bullets\Minigun");
            TEXweapon[3] = Content.Load<Texture2D>(@"Textures\Bullets\Shockgun");
            TEXweapon[4] = Content.Load<Texture2D>(@"Textures\Bullets\Shotgun");
            TEXweapon[5] = Content.Load<Texture2D>(@"Textures\Bullets\Shotgun");
            TEXweapon[6] = Content.Load<Texture2D>(@"Textures\Bullets\Shotgun");
            TEXweapon[7] = Content.Load<Texture2D>(@"Textures\Bullets\Shotgun");
            MODminiGun = Content.Load<Model>(@"Textures\Bullets\MODMinigun");            

            MODlaser = Content.Load<Model>(@"Textures\Bullets\MODlaser");

            TEXbuttonA = Content.Load<Texture2D>(@"Textures\buttonA");
            TEXbuttonB = Content.Load<Texture2D>(@"Textures\buttonB");
            TEXbuttonY = Content.Load<Texture2D>(@"Textures\buttonY");
            TEXbuttonX = Content.Load<Texture2D>(@"Textures\buttonX");

            // i runs from 1 to 14, so footstep slots 0 and 14's neighbour 15 stay outside the
            // loaded range.
            for (int i = 1; i < 15; i++)
            {
                FXfootSteps[i] = Content.Load<SoundEffect>(@"Sound\Footsteps\Gravel" + i);
            }

            // Music plays at half volume and repeats; it starts as soon as loading finishes.
            MediaPlayer.Volume = 0.5f;
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Play(SONGtheDepths);
        }
    }
}
