// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (the Xbox LIVE guide and marketplace licence),
// which MonoGame does not have: only the members Outer Worlds calls.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The Xbox LIVE service component; here a plain GameComponent.
    /// </summary>
    public class GamerServicesComponent : GameComponent
    {
        /// <summary>
        /// Does nothing on update, unlike XNA's, which pumps gamer services.
        /// </summary>
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// There is no system overlay on this machine.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// The marketplace licence: no full licence can be bought here, so the game is a trial.
        /// Only a test's own call may set it otherwise.
        /// </summary>
        public static bool IsTrialMode { get; internal set; } = true;
    }
}
