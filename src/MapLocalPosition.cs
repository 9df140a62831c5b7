/*
 * Map region that adds a player position transform and a master region link.
 */
using UnityEngine;
using KGFUtils.Settings;

public class MapLocalPosition : MapLocalRegion {

	public Transform tPlayerRegionPosition;

	public MapLocalRegion masterRegion;
}
