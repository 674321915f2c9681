/*
 * On boost, takes a MedusaLight from the pool under the map, makes it follow the hero and
 * registers it with the map.
 */
using UnityEngine;

public class Medusa : BaseBoss 
{
	override protected void onBoost()
	{
		MedusaLight medusaLight = GameObjectPool.Instance.CreateGO("Map/MoveObject/MedusaLight", m_modelGameCtx.MAP.transform).GetComponent<MedusaLight>();
		medusaLight.FollowHero(m_modelGameCtx.HERO);
		
		m_modelGameCtx.MAP.AddMoveObject(medusaLight);
	}
}
