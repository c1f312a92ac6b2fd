/// <summary>
/// Frame indices: IceShardA and QuestionMark in the "effect_SpriteSheet" atlas, the others in the
/// character atlas.
/// </summary>
public enum SpriteSheetLookUp
{
	IceShardA = 0,
	QuestionMark = 1,
	Deagle = 24,
	M4A1 = 25,
	Parachute = 58,
}
