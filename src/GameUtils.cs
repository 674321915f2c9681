/*
 * Maps a row y to sprite sort orders so lower rows draw on top. Within a row, ground items sit
 * lowest, then normal items (+20), then movers (+21), then flying objects (+1100). For y = 3 these
 * give 8, 820, 821 and 1900.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameUtils
{
	public static int GetMoverDisplayOrder(float y)
	{
		return Mathf.RoundToInt((11.0f - y) * 100.0f + 21.0f);
	}

	public static int GetGroundItemDisplayOrder(int y)
	{
		return 11 - y;
	}
	
	public static int GetNormalItemDisplayOrder(int y)
	{
		return (11 - y) * 100 + 20;
	}

	public static int GetFlyingDisplayOrder(float y)
	{
		return Mathf.RoundToInt((11.0f - y) * 100.0f + 1100.0f);
	}

	/// <summary>
	/// Draws r in [0, total) and returns the slot whose running range holds r. With weights {2,3},
	/// r of 0–1 gives 0 and r of 2–4 gives 1. An empty list returns 0.
	/// </summary>
	public static int GetRandomIndexByWeights(List<int> weights)
	{
		int index = 0;

		int nTotalWeight = 0;
		for (int i = 0; i < weights.Count; ++i)
		{
			nTotalWeight += weights[i];
		}
		
		int nRand = UnityEngine.Random.Range(0, nTotalWeight);
		
		nTotalWeight = 0;
		for (int i = 0; i < weights.Count; ++i)
		{
			if (nRand >= nTotalWeight && nRand < nTotalWeight + weights[i])
			{
				index = i;
				break;
			}
			
			nTotalWeight += weights[i];
		}

		return index;
	}
}
