using UnityEngine;

namespace peldador.Utils
{
	public static class CameraExtensions
	{
		/// <summary>
		/// Width and height of an orthographic camera's view in world units.
		/// </summary>
		public static Vector2 GetOrtographicDrawingSize(this Camera camera)
		{
			float height = 2f * camera.orthographicSize;
			return new Vector2(height * camera.aspect, height);
		}
	}
}
