/*
 * Base for UI mediators. It finds the BaseView and AutoContainer on the same object, subscribes to
 * the context's UI signals, and reacts only when a signal names its own view's eUI. A screen
 * switch toggles the object's active state and then calls onEnterScene or onLeaveScene, a popup
 * calls onPopup, and a widget lookup answers through the signal's WIDGET property. Subclasses
 * override the empty virtual hooks, and Update drives onUpdate every frame and onSecond about once
 * a second.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

public class BaseMediator : Mediator {
    protected BaseView m_view;
    protected IAutoContainer m_ui;

    [Inject]
    public UISwitchSignal m_signalUISwitch { get; set; }

    [Inject]
    public SwitchSceneSignal m_signalSwitchScene { get; set; }

    [Inject]
    public SwitchSceneDoneSignal m_signalSwitchSceneDone { get; set; }

    [Inject]
    public PopupUISignal m_signalPopupUI { get; set; }

    [Inject]
    public GetWidgetSignal m_signalGetWidget { get; set; }

    [Inject]
    public IAudioService m_serviceAudio { get; set; }

    [Inject]
    public ITrackService m_serviceTrack { get; set; }

    float m_timer = 0;

    public override void PreRegister() {
        base.PreRegister();

        m_view = base.GetComponent<BaseView>();
        m_ui = base.GetComponent<AutoContainer>();
        
        // A random start between 0 and 1 offsets the one-second tick, so mediators registered
        // together do not all run onSecond on the same frame.
        m_timer = Random.value;
    }

    public override void OnRegister() {
        base.OnRegister();
        // The view's m_initOpened decides whether the screen starts visible.
        base.gameObject.SetActive(m_view.m_initOpened);

        m_signalUISwitch.AddListener(onUISwitch);
        m_signalSwitchSceneDone.AddListener(onSceneSwitchDone);
        m_signalPopupUI.AddListener(onPopupUI);
        m_signalGetWidget.AddListener(onGetWidget);
        if (m_ui != null) {
            m_ui.SetButtonClkHook(onButtonClk);
        }
    }

    /// <summary>
    /// The view is gone, so the context's signals let go of this mediator.
    /// </summary>
    public override void OnRemove() {
        base.OnRemove();
        m_signalUISwitch.RemoveListener(onUISwitch);
        m_signalSwitchSceneDone.RemoveListener(onSceneSwitchDone);
        m_signalPopupUI.RemoveListener(onPopupUI);
        m_signalGetWidget.RemoveListener(onGetWidget);
    }
    void Update() {
        onUpdate();
        m_timer += Time.deltaTime;
        if (m_timer > 1) {
            // The timer is reset to 0 instead of having 1 subtracted, so any overshoot is dropped
            // and each tick runs slightly longer than a second.
            m_timer = 0;
            onSecond();
        }
    }

    void onUISwitch(eUI ui, bool enterScene) {
        if (ui != m_view.m_uiEnum)
            return;

        base.gameObject.SetActive(enterScene);
        if (enterScene) {
            onEnterScene();
        }
        else {
            onLeaveScene();
        }
    }

    void onPopupUI(eUI ui, object param) {
        if (ui == m_view.m_uiEnum) {
            m_serviceTrack.Track("PopupUI", ui.ToString(), "", 0);
            // This is cleared before onPopup, so a popup counts as shown until onBottomHide sets
            // it again.
            m_bottomHide = false;
            onPopup(param);
        }
    }

    void onGetWidget(eUI ui, string widgetName) {
        if (ui == m_view.m_uiEnum) {
            var w = m_ui.GetWidget(widgetName);
            // The caller reads WIDGET after dispatching. A virtual widget is reported as null, not
            // as an AutoWidget.
            if (w.IsVirtual()) {
                m_signalGetWidget.WIDGET = null;
            }
            else {
                m_signalGetWidget.WIDGET = w as AutoWidget;
            }
        }
    }

    void onButtonClk(string widgetName) {
        m_serviceAudio.PlaySoundEffect("Sound/Se/button_click");
        onAnyButtonClk();
    }

    virtual protected void onSceneSwitchDone(eScene scene) { }
    virtual protected void onUpdate() { }
    virtual protected void onSecond() { }
    virtual protected void onEnterScene() { }
    virtual protected void onLeaveScene() { }
    virtual protected void onPopup(object param) { }
    virtual protected void onAnyButtonClk() { }

    protected bool m_bottomHide = true;
    protected void onBottomHide() {
        m_ui.SetEnable("Mask", false);
        TweenPosition.Begin(m_ui.GetWidget<Transform>("Content").gameObject, 0.1f, new Vector2(0, -300));
        m_bottomHide = true;
    }
}
