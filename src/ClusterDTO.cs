/// <summary>
/// How a cluster bullet flies and bursts: after explosionTime it splits into itemCount bullets at
/// itemSpeed.
/// </summary>
public class ClusterDTO
{
	public float explosionTime;
	public float speed;
	public float itemSpeed;
	public int itemCount;

	public ClusterDTO(float explosionTime, float speed, float itemSpeed, int itemCount)
	{
		this.explosionTime = explosionTime;
		this.speed = speed;
		this.itemSpeed = itemSpeed;
		this.itemCount = itemCount;
	}
}
