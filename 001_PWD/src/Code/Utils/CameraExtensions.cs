/*
 * Gives an orthographic camera's half-width and half-height in world units.
 */
using UnityEngine;

namespace Code.Utils
{
    public static class CameraExtensions
    {
        public static Vector2 Extents(this Camera camera)
        {
            return new Vector2(camera.orthographicSize * camera.aspect, camera.orthographicSize);
        }
    }
}
