using UnityEngine;

/// <summary>
/// A group of sprites with a colour for each level (the first colour for level 1; levels past the
/// last colour keep the last).
/// </summary>
[System.Serializable]
public class SpriteGroupColorPerLevel {

	public tk2dSprite[] sprites;
	public Color[] colors;

	public void ApplyColorForLevel(int level) {
		if (colors == null || colors.Length == 0) {
			return;
		}
		Color color = colors[System.Math.Min(System.Math.Max(level - 1, 0), colors.Length - 1)];
		foreach (tk2dSprite sprite in sprites) {
			sprite.color = color;
		}
	}
}
