/*
 * Holds the scene's Map and MapCamera, which LevelCtrlMediator copies into the game context on
 * register.
 */
using UnityEngine;

public class LevelCtrlView:BaseView
{
    public Map m_map;
    public MapCamera m_mapCamera;
}
