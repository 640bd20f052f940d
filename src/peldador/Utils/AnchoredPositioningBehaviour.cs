/*
 * Places its object at an edge or the centre of a camera's orthographic view, each axis on its
 * own, then adds Offset. It recomputes on Awake and, in the editor, whenever an inspector value
 * changes.
 */
using UnityEngine;

namespace peldador.Utils
{
	[ExecuteInEditMode]
	public class AnchoredPositioningBehaviour : MonoBehaviour
	{
		public AnchorType AnchorTypeForX;
		public AnchorType AnchorTypeForY;

		public Vector3 Offset;

		public Camera Camera;

		private Camera CurrentCamera { get { return Camera == null ? Camera.main : Camera; } }

		private void Awake()
		{
			Commit();
		}

		private void OnValidate()
		{
			Commit();
		}

		public void Commit()
		{
			transform.position = GetRealPosition();
		}

		public Vector3 GetRealPosition()
		{
			// Edges sit half the drawing size either side of the world origin, not the camera's
			// position. With a width of 20, LeftForXOrDownForY gives x = -10 before Offset is
			// added.
			var drawingSize = CurrentCamera.GetOrtographicDrawingSize();

			var realX = 0.0f;

			switch(AnchorTypeForX)
			{
			case AnchorType.Free:
				realX = 0.0f;
				break;
			case AnchorType.LeftForXOrDownForY:
				realX = - drawingSize.x/2;
				break;
			case AnchorType.RightForXOrUpForY:
				realX = drawingSize.x/2;
				break;
			}

			var realY = 0.0f;

			switch(AnchorTypeForY)
			{
			case AnchorType.Free:
				realY = 0.0f;
				break;
			case AnchorType.LeftForXOrDownForY:
				realY = -drawingSize.y/2;
				break;
			case AnchorType.RightForXOrUpForY:
				realY = drawingSize.y/2;
				break;
			}

			return new Vector3(realX, realY, transform.position.z) + Offset;
		}

		public enum AnchorType
		{
			Free,
			LeftForXOrDownForY,
			RightForXOrUpForY
		}
	}
}
