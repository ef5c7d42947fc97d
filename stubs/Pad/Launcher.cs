// Start of Outer Worlds on a machine without an Xbox 360 controller: the game as Program.cs starts it,
// with the virtual controller stand-in plugged in and played from the keyboard.
namespace ParticleEngine
{
    static class Launcher
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            {
                // Unlike Program.cs, plugs in the virtual controller first.
                game.Components.Add(new VirtualGamePad(game));
                game.Run();
            }
        }
    }
}
