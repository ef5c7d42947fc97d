// Stand-in for the Xbox 360 controller: plugs one virtual SDL game controller into this process (the SDL that
// MonoGame runs on) and sets its buttons and sticks from the keyboard, or from Press/Release/Move calls.
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace ParticleEngine
{
    public class VirtualGamePad : GameComponent
    {
        const string SDL = "libSDL2-2.0.so.0";

        [StructLayout(LayoutKind.Sequential)]
        struct VirtualJoystickDesc
        {
            public ushort version, type, naxes, nbuttons, nhats, vendorId, productId, padding;
            public uint buttonMask, axisMask;
            public IntPtr name, userdata, update, setPlayerIndex, rumble, rumbleTriggers, setLED, sendEffect;
        }

        //Where SDL's mapping puts a controller button or axis on the joystick: type 1 button, 2 axis, 3 hat
        [StructLayout(LayoutKind.Sequential)]
        struct Bind
        {
            public int type, index, hatMask;
        }

        [DllImport(SDL)] static extern int SDL_JoystickAttachVirtualEx(ref VirtualJoystickDesc desc);
        [DllImport(SDL)] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(SDL)] static extern IntPtr SDL_GameControllerOpen(int deviceIndex);
        [DllImport(SDL)] static extern Bind SDL_GameControllerGetBindForButton(IntPtr controller, int button);
        [DllImport(SDL)] static extern Bind SDL_GameControllerGetBindForAxis(IntPtr controller, int axis);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);
        [DllImport(SDL)] static extern int SDL_JoystickSetVirtualHat(IntPtr joystick, int hat, byte value);
        [DllImport(SDL)] static extern void SDL_JoystickUpdate();

        //SDL's game controller buttons, in its order
        static readonly Buttons[] buttonOrder =
        {
            Buttons.A, Buttons.B, Buttons.X, Buttons.Y, Buttons.Back, Buttons.BigButton, Buttons.Start,
            Buttons.LeftStick, Buttons.RightStick, Buttons.LeftShoulder, Buttons.RightShoulder,
            Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight,
        };

        //Keyboard controls of those buttons
        static readonly Keys[] buttonKeys =
        {
            Keys.A, Keys.B, Keys.X, Keys.Y, Keys.Back, Keys.None, Keys.Enter,
            Keys.L, Keys.R, Keys.Z, Keys.C,
            Keys.W, Keys.S, Keys.None, Keys.None,
        };

        //SDL's game controller axes used here
        const int leftX = 0, leftY = 1, rightX = 2;

        readonly IntPtr joystick;
        readonly Bind[] buttonBinds = new Bind[15];
        readonly Bind[] axisBinds = new Bind[3];
        readonly bool[] pressed = new bool[15];
        readonly float[] axes = new float[3];

        /// <summary>
        /// The motor speeds (0 to 1) the game last asked for with GamePad.SetVibration.
        /// </summary>
        public static float LeftMotor, RightMotor;

        public unsafe VirtualGamePad(Game game)
            : base(game)
        {
            VirtualJoystickDesc desc = new VirtualJoystickDesc();
            desc.version = 1;
            desc.type = 1;
            desc.naxes = 6;
            desc.nbuttons = 15;
            desc.nhats = 1;
            desc.name = Marshal.StringToHGlobalAnsi("Virtual Xbox 360 Controller");
            desc.rumble = (IntPtr)(delegate* unmanaged<IntPtr, ushort, ushort, int>)&Rumble;
            int index = SDL_JoystickAttachVirtualEx(ref desc);
            joystick = SDL_JoystickOpen(index);

            //the layout SDL gives a virtual controller differs between its versions: ask it
            IntPtr controller = SDL_GameControllerOpen(index);
            for (int i = 0; i < buttonBinds.Length; i++)
                buttonBinds[i] = SDL_GameControllerGetBindForButton(controller, i);
            for (int i = 0; i < axisBinds.Length; i++)
                axisBinds[i] = SDL_GameControllerGetBindForAxis(controller, i);
            SDL_JoystickSetVirtualAxis(joystick, SDL_GameControllerGetBindForAxis(controller, 3).index, 0);
        }

        /// <summary>
        /// The callback only stores the requested speeds in LeftMotor and RightMotor and returns 0;
        /// nothing vibrates, unlike a physical controller, where SDL passes the request on to the
        /// motors.
        /// </summary>
        [UnmanagedCallersOnly]
        static int Rumble(IntPtr userdata, ushort low, ushort high)
        {
            LeftMotor = low / 65535f;
            RightMotor = high / 65535f;
            return 0;
        }

        public void Press(Buttons button)
        {
            pressed[Array.IndexOf(buttonOrder, button)] = true;
            Send(Keyboard.GetState());
        }

        public void Release(Buttons button)
        {
            pressed[Array.IndexOf(buttonOrder, button)] = false;
            Send(Keyboard.GetState());
        }

        /// <summary>
        /// Sets the sticks as GamePadState reads them: -1 to 1, up is positive.
        /// </summary>
        public void Move(Vector2 leftStick, float rightStickX)
        {
            axes[leftX] = leftStick.X;
            axes[leftY] = leftStick.Y;
            axes[rightX] = rightStickX;
            Send(Keyboard.GetState());
        }

        public override void Update(GameTime gameTime)
        {
            Send(Keyboard.GetState());
            base.Update(gameTime);
        }

        void Send(KeyboardState keys)
        {
            int hat = 0;
            for (int i = 0; i < buttonBinds.Length; i++)
            {
                bool down = pressed[i] || buttonKeys[i] != Keys.None && keys.IsKeyDown(buttonKeys[i]);
                if (buttonBinds[i].type == 1)
                    SDL_JoystickSetVirtualButton(joystick, buttonBinds[i].index, (byte)(down ? 1 : 0));
                if (buttonBinds[i].type == 3 && down)
                    hat |= buttonBinds[i].hatMask;
            }
            SDL_JoystickSetVirtualHat(joystick, 0, (byte)hat);
            SetAxis(leftX, keys, Keys.Left, Keys.Right, 1);
            SetAxis(leftY, keys, Keys.Down, Keys.Up, -1);
            SetAxis(rightX, keys, Keys.Q, Keys.E, 1);
            SDL_JoystickUpdate();
        }

        //SDL's sticks run from -32768 to 32767, with up negative
        void SetAxis(int axis, KeyboardState keys, Keys negative, Keys positive, int sdlSign)
        {
            float value = axes[axis];
            if (keys.IsKeyDown(negative) || keys.IsKeyDown(positive))
                value = (keys.IsKeyDown(positive) ? 1 : 0) - (keys.IsKeyDown(negative) ? 1 : 0);
            SDL_JoystickSetVirtualAxis(joystick, axisBinds[axis].index, (short)MathHelper.Clamp(value * sdlSign * 32767, -32768, 32767));
        }
    }
}
