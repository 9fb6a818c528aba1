/*
 * Plain pairing of a NeighborGame region with a hit-point count.
 */
using UnityEngine;

public class PresetCloudSpawn {
	public NeighborGame.Region region;
	public int hp;
}
