using UnityEngine;

/// <summary>
/// Holds the bullet factory for the level; it is a plain class, not a MonoBehaviour, so it is never
/// attached to a GameObject.
/// </summary>
public class LevelHandler {


    /// <summary>
    /// Factory responsable for creating and managing all the bullets in the game.
    /// </summary>
    public BulletFactory mBulletFactory;

}
