/// <summary>
/// A destroyable part of the tank boss (BossScript): a Boss5PartCollosion that reports through its
/// own onPartDestroyedEvent.
/// </summary>
public class TankPartCollision : Boss5PartCollosion {

	public static new event System.Action onPartDestroyedEvent;

	protected override void raisePartDestroyed() {
		if (onPartDestroyedEvent != null) {
			onPartDestroyedEvent();
		}
	}
}
