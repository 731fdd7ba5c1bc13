// Stand-in for 2D Toolkit (tk2d 1.x): the sprite data and the animated sprite that c_tk2dAnimatedSpriteBatcher reads.
using UnityEngine;

namespace tk2dRuntime
{
	/// <summary>Something built from sprite collections, rebuilt when one of them changes.</summary>
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData spriteCollection);
		void ForceBuild();
	}
}

/// <summary>One sprite of a collection: its mesh (corner positions, texture coordinates, triangles) and material.</summary>
[System.Serializable]
public class tk2dSpriteDefinition
{
	public Vector3[] positions = new Vector3[0];
	public Vector2[] uvs = new Vector2[0];
	public int[] indices = new int[0];
	public Material material;
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public bool premultipliedAlpha;
}

/// <summary>The clips an animated sprite plays.</summary>
public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];
}

/// <summary>Frames shown at fps frames a second, once or looping.</summary>
[System.Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode { Loop, Once }

	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30f;
	public WrapMode wrapMode = WrapMode.Loop;
}

/// <summary>One frame: a sprite of a collection.</summary>
[System.Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public int spriteId;
}

public class tk2dAnimatedSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection;
	public int spriteId;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool pixelPerfect;
	public tk2dSpriteAnimation anim;
	public int clipId;
	public bool playAutomatically;
	public bool createCollider;
}
