/*
 * Each onGenNexMapBlock call fills a blank MapBlock with traps and boxes for the current index,
 * instantiates it under this transform, then advances the index, which starts at 1.
 */
using UnityEngine;

public class MapPreview : MonoBehaviour
{
    public LevelInfo        levelInfo;
    public LootInfoList     lootInfo;

    private int m_blockIndex;

    void Awake()
    {
        m_blockIndex = 1;
    }

    public void onGenNexMapBlock()
    {
        Debug.Log("Gen mapblock " + m_blockIndex);
        MapBlock newBlock = MapUtils.CreateBlankBlock();

        MapUtils.RandomTrapAndBox(newBlock, m_blockIndex, levelInfo, lootInfo.m_lootList);
        MapBlockInst.Create(newBlock, null, transform, m_blockIndex);

        ++m_blockIndex;
    }
}
