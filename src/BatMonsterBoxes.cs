/*
 * Three monster boxes that release bats when boosted, each bat dispatched as eTrapType.Bat on the
 * TriggerTrapSignal from the game context with its own path list and the box's X and Y.
 * MonsterBox01 sends four bats along the axes and, 0.7 seconds later, four along the diagonals.
 * MonsterBox02 sends four zigzagging bats. MonsterBox03 sends six, four on offset parallel lanes
 * and two straight. Each box clears m_isAlive itself once its last bats are out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 飙蝙蝠
/// </summary>
public class MonsterBox01 : BaseMonsterBox
{
    TriggerTrapSignal m_sianglTriggerTrap;

    protected override void onInit()
    {
        // This flag is turned off here. The box instead ends itself by clearing m_isAlive at the
        // end of boost2, after the second wave.
        m_destroyAfterBoost = false;
    }

    protected override void onBoost()
    {
        m_sianglTriggerTrap = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<TriggerTrapSignal>();
        // One TrapInfo is reused and only m_path is replaced between dispatches, so a listener
        // must take what it needs from it during its own dispatch.
        TrapInfo t = new TrapInfo(X, Y, eDirection.None);
        t.m_path = new List<Vector2>() { new Vector2(-10, 0)};
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(10,0) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(0, 10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(0, -10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);

        StartCoroutine(boost2());
    }

    IEnumerator boost2()
    {
        // The diagonal wave follows the axis wave by 0.7 seconds. A new TrapInfo is built here, so
        // it uses the box's X and Y at that moment.
        yield return new WaitForSeconds(0.7f);
        TrapInfo t = new TrapInfo(X, Y, eDirection.None);
        t.m_path = new List<Vector2>() { new Vector2(-10, -10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(10, 10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(-10, 10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(10, -10) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        m_isAlive = false;
    }
}

/// <summary>
/// 顺蝙蝠
/// </summary>
public class MonsterBox02 : BaseMonsterBox
{
    TriggerTrapSignal m_sianglTriggerTrap;

    protected override void onInit()
    {
        m_destroyAfterBoost = false;
    }

    protected override void onBoost()
    {
        m_sianglTriggerTrap = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<TriggerTrapSignal>();
        TrapInfo t = new TrapInfo(X, Y, eDirection.None);
        // Each path steps out through x = ±2, ±6 and ±10 while y alternates between +2 and -2,
        // making a zigzag. The four paths cover both directions and both starting sides.
        t.m_path = new List<Vector2>() {
            new Vector2(-2, -2),
            new Vector2(-6, 2),
            new Vector2(-10, -2)
        };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() {
            new Vector2(-2, 2),
            new Vector2(-6, -2),
            new Vector2(-10, 2)
        };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() {
            new Vector2(2, 2),
            new Vector2(6, -2),
            new Vector2(10, 2)
        };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() {
            new Vector2(2, -2),
            new Vector2(6, 2),
            new Vector2(10, -2)
        };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        m_isAlive = false;
    }
}

/// <summary>
/// 平蝙蝠底盘
/// </summary>
public class MonsterBox03 : BaseMonsterBox
{
    TriggerTrapSignal m_sianglTriggerTrap;

    protected override void onInit()
    {
        m_destroyAfterBoost = false;
    }

    protected override void onBoost()
    {
        m_sianglTriggerTrap = GameRoot.Instance.GAME_CONTEXT.injectionBinder.GetInstance<TriggerTrapSignal>();
        TrapInfo t = new TrapInfo(X, Y, eDirection.None);
        // The first point moves the bat onto y = 2 or y = -2, then it runs to x = ±10 along that
        // lane, giving two parallel lanes in each direction.
        t.m_path = new List<Vector2>() { new Vector2(0, 2), new Vector2(-10, 2) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(0, 2), new Vector2(10, 2) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(0, -2), new Vector2(-10, -2) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(0, -2), new Vector2(10, -2) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);

        // Two more bats fly straight along y = 0, between the offset lanes, for six bats in all.
        t.m_path = new List<Vector2>() { new Vector2(10, 0) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        t.m_path = new List<Vector2>() { new Vector2(-10, 0) };
        m_sianglTriggerTrap.Dispatch(eTrapType.Bat, t);
        m_isAlive = false;
    }
}
