/// <summary>
/// Lists four compass directions (east, north, west, south), then none.
/// </summary>
public enum Dir {
	east,
	north,
	west,
	south,
	none
}
