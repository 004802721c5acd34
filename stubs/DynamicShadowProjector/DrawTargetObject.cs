// Stand-in for the Dynamic Shadow Projector plug-in (a shadow renderer, plain): nothing to draw.
using UnityEngine;

namespace DynamicShadowProjector
{
	public class DrawTargetObject : MonoBehaviour
	{
		public void ResetPosition() { }
	}
}
