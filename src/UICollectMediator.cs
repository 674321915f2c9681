/*
 * Shows a collection popup that pages through the levels in the level model. For the shown level
 * it lights one of six titles and fills eighteen item slots with each map item's icon: white when
 * unlocked, black with a lock when not. m_levelIndex is the only state. Popup resets it to 0, the
 * arrow buttons move it with wrap-around, and every change goes through refresh. The content panel
 * waits at y 750 until popup tweens it to the origin, and closing tweens it back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICollectMediator : BaseMediator
{
	[Inject]
	public IMapItemModel m_modelMapItem{ get; set; }

	[Inject]
	public ILevelModel m_modelLevel{ get; set; }

	/// <summary>
	/// Index into ALL_LEVELS of the level being shown; the paging handlers keep it in 0..Count-1.
	/// </summary>
	private int m_levelIndex;

	public override void OnRegister()
	{
		base.OnRegister();
		m_ui.SetButtonEvent("Mask", onClose);
		m_ui.SetButtonEvent("btnClose", onClose);
		m_ui.SetButtonEvent("btnLeft", onPriorLevel);
		m_ui.SetButtonEvent("btnRight", onNextLevel);
	}

	protected override void onEnterScene()
	{
		gameObject.SetActive(true);
		m_ui.SetEnable("Mask", false);
		m_ui.GetWidget<RectTransform>("Content").localPosition = new Vector2(0, 750);
	}

	protected override void onPopup(object param)
	{
		m_levelIndex = 0;
		refresh();

		m_ui.SetEnable("Mask", true);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, Vector3.zero);
	}

	protected void onClose()
	{
		m_ui.SetEnable("Mask", false);
		TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, new Vector2(0, 750));
	}

	void onPriorLevel()
	{
		// Wraps backward: from 0 it goes to -1 and then to Count-1, e.g. 4 with five levels.
		m_levelIndex -= 1;
		if (m_levelIndex < 0)
		{
			m_levelIndex = m_modelLevel.ALL_LEVELS.Count - 1;
		}
		refresh();
	}

	void onNextLevel()
	{
		m_levelIndex += 1;
		// Modulo wraps forward: with five levels, index 4 becomes 5 and then 0.
		m_levelIndex %= m_modelLevel.ALL_LEVELS.Count;
		refresh();
	}

	void refresh()
	{
		string levelName = m_modelLevel.ALL_LEVELS[m_levelIndex].m_levelName;
		List<MapItemInfo> mapItemsInfo = m_modelMapItem.GetMapItemsByLevel(levelName);

		// Only the title matching the index is enabled, so an index of 6 or more leaves all six
		// hidden.
		for (int i = 0; i < 6; i++)
		{
			if (i == m_levelIndex)
			{
				m_ui.SetEnable("title" + i, true);
			}
			else
			{
				m_ui.SetEnable("title" + i, false);
			}
		}

		//隐藏item
		if (mapItemsInfo == null)
		{
			for (int i = 0; i < 18; i++)
			{
				m_ui.GetWidget("itemIcon" + (1 + i)).SetEnable(false);
				m_ui.GetWidget("lock" + (1 + i)).SetEnable(true);
			}
		}
		else
		{
			// Slots past the list's count show a lock and no icon, as with no list.
			for (int i = 0; i < mapItemsInfo.Count; i++)
			{
				m_ui.GetWidget("itemIcon" + (1 + i)).SetEnable(true);
				Image image = m_ui.GetWidget<Image>("itemIcon" + (1 + i));
				image.sprite = mapItemsInfo[i].icon;

				if (m_modelMapItem.IsItemUnlock(mapItemsInfo[i].id))
				{
					image.color = Color.white;
					m_ui.GetWidget("lock" + (1 + i)).SetEnable(false);
				}
				else
				{
					image.color = Color.black;
					m_ui.GetWidget("lock" + (1 + i)).SetEnable(true);
				}
			}
			for (int i = mapItemsInfo.Count; i < 18; i++)
			{
				m_ui.GetWidget("itemIcon" + (1 + i)).SetEnable(false);
				m_ui.GetWidget("lock" + (1 + i)).SetEnable(true);
			}
		}

		// The page label is 1-based, e.g. index 2 of 5 levels reads "3/5".
		m_ui.SetValue("txtPage", (m_levelIndex+1) + "/" + m_modelLevel.ALL_LEVELS.Count);
	}
}
