/*
 * Inspector data that BaseMediator reads: the eUI it answers to and whether it starts open.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class BaseView : View {
    public eUI m_uiEnum = eUI.None;
    public bool m_initOpened = false;
}
