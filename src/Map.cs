/*
 * Streams a horizontal strip of 10-column blocks. LoadLevel stores the level and its cumulative
 * block weights, and must run before RefreshMap. RefreshMap generates block data for the current
 * block and its neighbours and instantiates a MapBlockInst for each. UpdateMap releases distant
 * instances to the pool and updates blocks, move objects and effects, removing those whose
 * onUpdate returns false. Cell queries are routed to the owning instance by column.
 */
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;
using Random = UnityEngine.Random;

public class Map : MonoBehaviour, IMoverObjContainer
{
	/// <summary>
	/// Generated block data is kept until CleanLevel, so an instance recreated after cleanup gets
	/// the same layout; both dictionaries are keyed by block index.
	/// </summary>
	private Dictionary<int, MapBlock> m_mapBlocks = new Dictionary<int, MapBlock>();
	private Dictionary<int, MapBlockInst> m_mapBlockInsts = new Dictionary<int, MapBlockInst>();
	private HashSet<MoveObject> m_mapMoveObjs = new HashSet<MoveObject>();
	private HashSet<StaticObject> m_mapEffects = new HashSet<StaticObject>();

	private LevelInfo m_levelInfo;
	private List<LootInfo> m_lootInfo;

	private Vector2i m_curPosition = new Vector2i();
	private int m_curBlockIndex;
	private float m_timer;

	/// <summary>
	/// Running totals of block weights: {3,1,2} becomes {3,4,6} with a total of 6.
	/// </summary>
	private List<int> m_blockWeightST;
	private int m_totalBlockWeight;
	int m_tombPos;

	public void UpdateMap(float deltaTime)
	{
		m_timer += deltaTime;
		
		if (m_timer > 10.0f) 
		{
			List<int> indexs = new List<int>();
			// Collects keys first because a Dictionary cannot be modified while it is enumerated.
			// Instances more than one block from the current one, and below the final block index,
			// are returned to the pool. Their data stays in m_mapBlocks.
			foreach (var i in m_mapBlockInsts.Keys)
			{
				if (Mathf.Abs(m_curBlockIndex - i) > 1 && i < m_levelInfo.m_finalBlockIndex) 
				{
					indexs.Add(i);
				}
			}
			
			foreach (var index in indexs)
			{
				MapBlockInst mapBlockInst = m_mapBlockInsts[index];
				mapBlockInst.Clean();
				GameObjectPool.Instance.DestroyGO(mapBlockInst.gameObject);
				
				m_mapBlockInsts.Remove(index);
			}
		}

		foreach (var mapBlockInst in m_mapBlockInsts.Values)
		{
			mapBlockInst.UpdateBlock(deltaTime);
		}

		// Removal is deferred for the same enumeration reason. RemoveMoveObject calls onRemove and
		// returns the object to the pool.
		List<MoveObject> removeObjs = new List<MoveObject>();
		foreach (var moveObj in m_mapMoveObjs)
		{
			if (!moveObj.onUpdate(deltaTime))
			{
				removeObjs.Add(moveObj);
			}
		}
		
		foreach (var obj in removeObjs)
		{
			RemoveMoveObject(obj);
		}

		if (m_mapEffects.Count > 0) 
		{
			List<StaticObject> removeEffects = new List<StaticObject>();
			foreach (var effect in m_mapEffects)
			{
				if (!effect.onUpdate(deltaTime))
				{
					removeEffects.Add(effect);
				}
			}
			
			foreach (var effect in removeEffects)
			{
				m_mapEffects.Remove(effect);
				GameObjectPool.Instance.DestroyGO(effect.gameObject);
			}
		}
	}
	
	public void LoadLevel(LevelInfo levelInfo, List<LootInfo> lootInfo)
	{
		m_levelInfo = levelInfo;
		m_lootInfo = lootInfo;

		m_blockWeightST = new List<int>();
		m_totalBlockWeight = 0;
		
		m_curPosition.x = 0;
		m_curPosition.y = 0;
		
		for (int i = 0; i < m_levelInfo.m_blockWeights.Count; ++i)
		{
			int weight = m_levelInfo.m_blockWeights[i];
			m_totalBlockWeight += weight;
			m_blockWeightST.Add(m_totalBlockWeight);
		}
	}

	public void CleanLevel()
	{
		if (m_mapBlocks.Count > 0)
		{
			m_mapBlocks.Clear();
		}
		
		foreach (var mapBlockInst in m_mapBlockInsts.Values)
		{
			mapBlockInst.Clean();
			GameObjectPool.Instance.DestroyGO(mapBlockInst.gameObject);
		}
		
		m_mapBlockInsts.Clear();

		foreach (var moveObj in m_mapMoveObjs)
		{
			GameObjectPool.Instance.DestroyGO(moveObj.gameObject);
		}
		m_mapMoveObjs.Clear();
		
		foreach (var effect in m_mapEffects)
		{
			GameObjectPool.Instance.DestroyGO(effect.gameObject);
		}
		m_mapEffects.Clear();
	}

	public void SetTombPos(int pos)
	{
		m_tombPos = pos;
	}

	public StaticObject GetStaticObject(int x, int y)
	{
		int blockIndex = getBlockIndexByPos(x, y);

		// The cell's block must already be instantiated by RefreshMap; otherwise the Dictionary
		// indexer throws.
		return m_mapBlockInsts[blockIndex].GetStaticObject(x, y);
	}

	/// <summary>
	/// For x = 23 the current block is 2, so data is ensured for blocks 1, 2 and 3 and instances
	/// are created for them. Block −1 is never generated.
	/// </summary>
	public void RefreshMap(int x, int y)
	{
		if (x == m_curPosition.x && y == m_curPosition.y)
		{
			return;
		}
		
		m_curPosition.x = x;
		m_curPosition.y = y;
			
		m_curBlockIndex = getBlockIndexByPos(x, y);

		if (!m_mapBlocks.ContainsKey(m_curBlockIndex))
		{
			genMapBlock(m_curBlockIndex);
		}

		if (!m_mapBlocks.ContainsKey(m_curBlockIndex + 1))
		{
			genMapBlock(m_curBlockIndex + 1);
		}

		if (m_curBlockIndex > 0 && !m_mapBlocks.ContainsKey(m_curBlockIndex - 1))
		{
			genMapBlock(m_curBlockIndex - 1);
		}

		foreach (int i in new int[]{m_curBlockIndex, m_curBlockIndex-1, m_curBlockIndex+1})
		{
			if (m_mapBlocks.ContainsKey(i) && !m_mapBlockInsts.ContainsKey(i))
			{
				MapBlockInst mapBlockInst = MapBlockInst.Create(m_mapBlocks[i], m_levelInfo.m_fillItems, this.transform, i);
				m_mapBlockInsts.Add(i, mapBlockInst);
			}
		}
	}

	/// <summary>
	/// The same precondition applies as for GetStaticObject. The hero asks only about adjacent
	/// cells, which lie in loaded neighbouring blocks.
	/// </summary>
	public bool CanArrive(int destX, int destY)
	{
		int blockIndex = getBlockIndexByPos(destX, destY);

		if (m_mapBlockInsts[blockIndex].IsBlock(destX, destY)) 
		{
			return false;
		}

		return true;
	}

	public void MoveTend(int x, int y)
	{
		int blockIndex = getBlockIndexByPos(x, y);
		
		m_mapBlockInsts[blockIndex].MoveTend(x, y);
	}

	public void AddMoveObject(MoveObject moveObject)
	{
		m_mapMoveObjs.Add(moveObject);
		
		moveObject.SetContainer(this);
		moveObject.onAdd();
	}

	public void RemoveMoveObject(MoveObject moveObject)
	{
		m_mapMoveObjs.Remove(moveObject);
		moveObject.onRemove();
		GameObjectPool.Instance.DestroyGO(moveObject.gameObject);
	}

	public StaticObject AddEffect(string prefabName, int x, int y)
	{
		GameObject go = GameObjectPool.Instance.CreateGO(prefabName, this.transform);
		StaticObject effect = go.GetComponent<StaticObject>();
		
		effect.SetPosition(x, y);
		// Cells are 140 units apart in local space. Depth 2000 applies unless the effect sets its
		// own.
		go.transform.localPosition = new Vector3(effect.X * 140.0f, effect.Y * 140.0f);
		
		if(!effect.m_selfDepth)
		{
			effect.SetDepth (2000);
		}		
		
		m_mapEffects.Add(effect);

		return effect;
	}

	/// <summary>
	/// Block 0 uses the start block and the final index uses the final block. Blocks past the final
	/// index are filled entirely with the first fill item. Other blocks take a weighted pick: with
	/// totals {3,4,6}, a draw of 3 stops at j = 1. The pick is cloned so that tomb and trap edits
	/// leave the level's templates unchanged.
	/// </summary>
	void genMapBlock(int blockIndex)
	{
		MapBlock mapBlock = null;
		
		if (blockIndex == 0) 
		{
			mapBlock = m_levelInfo.m_startBlock;
		} 
		else if (blockIndex == m_levelInfo.m_finalBlockIndex) 
		{
			mapBlock = m_levelInfo.m_finalBlock;
		} 
		else if (blockIndex > m_levelInfo.m_finalBlockIndex) 
		{
			mapBlock = MapUtils.CreateBlankBlock();
			
			for (int i = mapBlock.m_width * mapBlock.m_height - 1; i >= 0; i--) 
			{
				mapBlock.m_staticObjects[i] = m_levelInfo.m_fillItems[0];
			}
		}
		else 
		{
			int nRandom = Random.Range(0, m_totalBlockWeight);

			for (int j = 0; j < m_levelInfo.m_blockWeights.Count; ++j)
			{
				mapBlock = m_levelInfo.m_usedMapBlocks[j].Clone();
				
				if (nRandom < m_blockWeightST[j])
				{
					break;
				}
			}
		}

		// The tomb lands in block b when m_tombPos is in (10(b−1), 10b]. Position 25 gives block 3
		// and column 25 − 20 − 1 = 4. A random empty row of that column is used, with rows 10
		// cells apart. Clearing m_tombPos then ensures it is placed only once.
		if (m_tombPos > 0 && m_tombPos > (blockIndex - 1) * 10 && m_tombPos <= blockIndex * 10)
		{
			int xx = m_tombPos - (blockIndex - 1) * 10 - 1;
			List<int> canPos = new List<int>();

			for (int i = 0; i < 11; ++i) 
			{
				int index = i * 10 + xx;
				if (string.IsNullOrEmpty(mapBlock.m_staticObjects[index])) 
				{
					canPos.Add (index);
				}
			}

			mapBlock.m_staticObjects[canPos[Random.Range(0, canPos.Count)]] = "Tomb";
			m_tombPos = 0;
		}

		if (mapBlock.m_needRandomTrap)
		{
			MapUtils.RandomTrapAndBox(mapBlock, blockIndex, m_levelInfo, m_lootInfo);
		}

		m_mapBlocks.Add(blockIndex, mapBlock);
	}

	/// <summary>
	/// Only x matters, with truncating division: x 0–9 maps to block 0 and x 23 to block 2.
	/// </summary>
	private int getBlockIndexByPos(int x, int y)
	{
		return x / 10;
	}
}
