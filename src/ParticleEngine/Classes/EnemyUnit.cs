/*
 * Holds the state of one enemy as plain public fields with starting values: position and target,
 * health, movement and turning speeds, and the firing, shock, time-unit, disengage and scan
 * counters. It also holds the AI level and animation frame data. It has no methods, so every
 * change to these values is made by code that holds the object.
 */
#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{

    public class EnemyUnit
    {

        //Classes handling Enemy related stuff

        public Vector3 targetLocation;

        public Vector3 position;

        public float rotation;

        public int serial;

        public bool isAlive = true;

        /// <summary>
        /// Starts at 50, with isAlive set to true.
        /// </summary>
        public int health = 50;

        public int weapon;

        public bool isMoving = false;

        /// <summary>
        /// speed and maxSpeed both start at .05, as do turnSpeed and maxTurnSpeed.
        /// </summary>
        public float speed = .05f;

        public float maxSpeed = .05f;

        public float turnSpeed = .05f;

        public float maxTurnSpeed = .05f;

        public int hearingDistance = 45;

        public int attackRange;

        public int fireRate;

        public int fireTimer = 0;

        public int targetPlayer;

        public bool isShocked = false;

        public int shockedRounds = 0;

        public int shockDamage = 0;

        public int shockTimer = 0;

        public int shockDuration = 100;

        /// <summary>
        /// Starts at 0 against a maxTimeUnits ceiling of 50.
        /// </summary>
        public int timeUnits = 0;

        public int maxTimeUnits = 50;

        public int timeUnitsTimer = 0;

        public int timeUnitsThreshold = 10;

        public int disengageTimer = 0;

        public int disengageThreshold = 200;

        public int scanTimer = 0;

        public int scanFrequency = 10;

        public float scanSize = 5;

        public int scanRange = 40;

        //Define AI Levels
        // 1 - Surveillance

        public int AI = 1;

        public float scale = 2.5f;

        public int action = 1;
        public int frame = 0;

        public int frameTimer = 0;
        
        public int frameThreshold = 1;

      
    }
}
