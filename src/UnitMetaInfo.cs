namespace DTO
{
	/// <summary>A unit's metadata; the units hold it, nothing reads it yet.</summary>
	[System.Serializable]
	public class UnitMetaInfo
	{
	}
}
