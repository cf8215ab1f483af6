/// <summary>
/// Worm roles: hero, soldier or neutral, numbered 0, 1 and 2.
/// </summary>
public enum WormIdentity {
	hero,
	soldier,
	neutral
}
