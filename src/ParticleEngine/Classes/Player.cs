/*
 * Plain data holder for one player unit: public fields with defaults and no methods, so how each
 * value changes is decided by whatever code reads and writes them.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{

    public class Player
    {

        //Classes handling Player Unit related stuff

        public Vector3 position;

        public float rotation;

        public int serial;

        public bool isAlive = true;

        public bool isKilled = false;

        public int weapon;

        //Inactive, Active or Engaged, shown on the HUD

        public string state;

        public bool isMoving = false;

        /// <summary>
        /// Speed and turn speed start equal to their maxima (0.05); nothing here keeps them at or
        /// below those caps.
        /// </summary>
        public float speed = .05f;

        public float maxSpeed = .05f;

        public float turnSpeed = .05f;

        public float maxTurnSpeed = .05f;

        /// <summary>
        /// Timers start at 0 and are paired by name with a threshold, such as reactionTimer with 10
        /// or timeOutTimer with 200.
        /// </summary>
        public int reactionTimer = 0;

        public int reactionThreshold = 10;

        /// <summary>
        /// These distances and attackRange have no default, so they stay 0 until assigned.
        /// </summary>
        public int hearingDistance;

        public int siteDistance;

        public Vector3 lastCameraPosition;

        public int attackRange;

        public int fireTimer = 0;

        public int fireThreshold;

        public int scanTimer = 0;

        public int scanThreshold = 10;

        public bool isAttacking = false;

        public int targetNumber = 0;

        public int timeOutTimer = 0;

        public int timeOutThreshold = 200;

        public bool hasAmmo = true;

        public int damageDealt = 0;

        public bool attackWarning = false;

        public int attackWarningTimer = 0;

        public int attackWarningThreshold = 200;

        public bool isUnderAttack = false;

        public bool isShocked = false;

        public int shockedRounds = 0;

        public int shockDamage = 0;

        /// <summary>
        /// timeUnits starts empty against a cap of 50.
        /// </summary>
        public int timeUnits = 0;

        public int maxTimeUnits = 50;

        public int timeUnitsTimer = 0;

        public int timeUnitsThreshold = 10;

        public int upgradesMenuItem = 1;

        public float scale = 2.5f;

        public int frame = 0;

        public int frameTimer = 0;

        public int frameThreshold = 1;
    }
}
