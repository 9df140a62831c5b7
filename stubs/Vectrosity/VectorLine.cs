// Stand-in for Vectrosity.VectorLine of the Vectrosity line-drawing plug-in (the plug-in cannot be had here):
// the game names the type and sets the camera lines are drawn with; no line is drawn.
using UnityEngine;

namespace Vectrosity
{
	public class VectorLine
	{
		/// <summary>The camera lines are drawn for.</summary>
		public static void SetCamera(Camera camera)
		{
		}
	}
}
