// Stand-in for the SpriteDeformer asset's animated deformer: holds the sprite it deforms.
using UnityEngine;

namespace Medvedya.SpriteDeformerTools
{
	public class SpriteDeformerAnimation : MonoBehaviour
	{
		public Sprite sprite;
	}
}
