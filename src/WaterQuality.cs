/*
 * Three quality levels, ordered so a higher value means higher quality.
 */
using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
public enum WaterQuality
{
	High = 2,
	Medium = 1,
	Low = 0,
}
