/// <summary>
/// Looks enemy sprites up in the enemy atlas, "EnemySpriteSheet".
/// </summary>
public static class EnemyAnimations
{
	public const string EnemyAtlasName = "EnemySpriteSheet";

	public static int GetAtlasDataFromStringName(string spriteName, out OTAtlasData data)
	{
		return AVUtility.GetAtlasDataFromContainer(OT.ContainerByName(EnemyAtlasName), spriteName, out data);
	}
}
