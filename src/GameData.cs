/// <summary>
/// Names shared across scenes: the tutorial's steps and the scene names.
/// </summary>
public class GameData
{
	public enum TutorialStep { BOSS_COMING, ENEMY_ATTACK, PICKUP_GET }

	public class Scene
	{
		public const string Arsenal = "Arsenal";
	}
}
