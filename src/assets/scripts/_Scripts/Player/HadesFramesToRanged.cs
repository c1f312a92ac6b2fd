/// <summary>
/// Ranged weapon frames that fire once a touch (from Hades). No weapon of this game uses these
/// frames, so every weapon here fires for as long as its button is held.
/// </summary>
public enum HadesFramesToRanged
{
	Flame = -1,
	Fireball = -2,
	Laser = -3,
}
