/*
 * On boost, drops a rock on the hero's cell and, by chance, on each of the eight surrounding cells
 * after a random 0.4–1.1 s delay. Each drop shows a warning sign effect and adds a Rockfall move
 * object to the map.
 */
using UnityEngine;
using System.Collections;

public class Minotaur : BaseBoss 
{
	/// <summary>
	/// The arrays pair by index: the first four entries are the orthogonal neighbours at a 0.5
	/// chance, the last four are diagonals at 0.3.
	/// </summary>
	static private int[] xOffset = new int[] { 1, -1, 0, 0, 1, 1, -1, -1 };
	static private int[] yOffset = new int[] { 0, 0, 1, -1, 1, -1, 1, -1 };
	static private float[] prob = new float[] { 0.5f, 0.5f, 0.5f, 0.5f, 0.3f, 0.3f, 0.3f, 0.3f }; 

	override protected void onBoost()
	{
		// The target is captured at boost time, so rocks fall where the hero stood even if he
		// moves away.
		int xx = m_modelGameCtx.HERO.X;
		int yy = m_modelGameCtx.HERO.Y;

		ServiceLnk.Instance.AUDIO_SERVICE.PlaySoundEffect ("Sound/Se/boss_skill", 1.0f, 1.0f, false);

		StartCoroutine(boosting(xx, yy, 0));

		for (int i = 0; i < 8; ++i) 
		{
			if (Random.value < prob[i]) 
			{
				StartCoroutine(boosting(xx + xOffset[i], yy + yOffset[i], Random.Range(0.4f, 1.1f)));
			}
		}
	}

	IEnumerator boosting(int x, int y, float delayTime)
	{
		// Waits at least one frame, even for the undelayed centre rock.
		yield return null;

		if (delayTime > float.Epsilon) 
		{
			yield return new WaitForSeconds(delayTime);
		}

		dropRock(x, y);
	}

	private void dropRock(int x, int y)
	{
		m_modelGameCtx.MAP.AddEffect("Map/MapEffect/WarningSign", x, y);
		
		Rockfall rockfall = GameObjectPool.Instance.CreateGO("Map/MoveObject/Rockfall", m_modelGameCtx.MAP.transform).GetComponent<Rockfall>();
		rockfall.SetFallPoint(x, y);
		
		m_modelGameCtx.MAP.AddMoveObject(rockfall);
	}
}
