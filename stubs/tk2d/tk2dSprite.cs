// Stand-in for 2D Toolkit (tk2d): sprites drawn from a sprite collection of named definitions with
// a size. The art is blank placeholder: only names and sizes exist. An unknown name logs an error.
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector3 size;
	public tk2dSpriteDefinition(string name, Vector3 size) { this.name = name; this.size = size; }
	public Bounds GetBounds() { return new Bounds(Vector3.zero, size); }
}

public class tk2dSpriteCollectionData : Object
{
	/// <summary>Stand-in only: the collection a sprite draws from when the scene gave it none.</summary>
	public static tk2dSpriteCollectionData Default;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];

	public int GetSpriteIdByName(string name)
	{
		for (int i = 0; i < spriteDefinitions.Length; i++)
			if (spriteDefinitions[i].name == name) return i;
		Debug.LogError("SpriteCollection doesn't have sprite \"" + name + "\"");
		return 0;
	}
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData Collection;
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	[SerializeField] int _spriteId;

	tk2dSpriteCollectionData collection { get { return Collection != null ? Collection : tk2dSpriteCollectionData.Default; } }
	public int spriteId { get { return _spriteId; } set { _spriteId = value; } }
	public tk2dSpriteDefinition CurrentSprite { get { return collection.spriteDefinitions[_spriteId]; } }
	public tk2dSpriteDefinition GetCurrentSpriteDef() { return CurrentSprite; }
	public int GetSpriteIdByName(string name) { return collection.GetSpriteIdByName(name); }

	public bool SetSprite(string spriteName)
	{
		int id = System.Array.FindIndex(collection.spriteDefinitions, d => d.name == spriteName);
		if (id >= 0) { _spriteId = id; return true; }
		Debug.LogError("SetSprite - Sprite not found in collection: " + spriteName);
		return false;
	}

	public Bounds GetBounds() { return new Bounds(Vector3.zero, Vector3.Scale(CurrentSprite.size, scale)); }
}
