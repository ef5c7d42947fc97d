#region Using Statements

using Microsoft.Xna.Framework;

#endregion
namespace ParticleEngine
{
    public class Camera
    {

        //Classes handling the chase Camera that follows the selected unit

        //Where the camera sits, taken in the unit's frame (behind and above it)

        public Vector3 offsetDistance = new Vector3(0, 3, -3);

        //Height above the unit the camera aims at

        public float pitch = 2;

        //Lean of the view while the unit turns

        public float roll = 0;

        public Vector3 desiredPosition;

        public Vector3 desiredTarget;

        public Vector3 position;

        public Matrix viewMatrix;

        //16:9 screen, reaching across the 300 unit map

        public Matrix projectionMatrix = Matrix.CreatePerspectiveFieldOfView(MathHelper.PiOver4, 16f / 9f, 1f, 500f);

        public void Update(Matrix chasedObjectsWorld)
        {
            desiredPosition = Vector3.Transform(offsetDistance, chasedObjectsWorld);
            desiredTarget = chasedObjectsWorld.Translation + Vector3.Up * pitch;
            position = desiredPosition;

            Vector3 up = Vector3.Transform(Vector3.Up, Matrix.CreateFromAxisAngle(Vector3.Normalize(desiredTarget - position), roll));
            viewMatrix = Matrix.CreateLookAt(position, desiredTarget, up);
        }
    }
}
