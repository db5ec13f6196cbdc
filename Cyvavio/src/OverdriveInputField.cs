/*
 * Extends Unity's InputField so that select, deselect and submit raise C# events, and so that a
 * highlight object shows while the field has focus. Update copies the touch keyboard's canceled
 * and done flags into a fresh KeyboardStateObj each frame. OnDeselect reads that copy and fires
 * onSubmit only when the keyboard finished with done and was not canceled. The highlight prefab is
 * loaded from the resource cache on the first select, then only toggled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class OverdriveInputField : InputField
{
    public delegate void GenericEventHandler();
    public event GenericEventHandler onSelect;
    public event GenericEventHandler onDeselect;

    public delegate void SubmitEventHandler(string value);
    public event SubmitEventHandler onSubmit;
    public AudioController.UIButtonAudioEvent UISoundEvent;

    public class KeyboardStateObj
    {
        public KeyboardStateObj(bool wasCaceled, bool done)
        {
            WasCanceled = wasCaceled;
            Done       = done;
        }

        public bool WasCanceled;
        public bool Done;
    }

    private KeyboardStateObj _LastKeyboardState;
    public KeyboardStateObj LastKeyboardState
    {
        get
        {
            return _LastKeyboardState;
        }
    }

    private GameObject _HighlightGameObj;
    private const string HIGHLIGHT_PREFAB_RESOURCE_KEY = "uiprefabs/overdriveinputfieldhighlight";

    private void Update()
    {
        // The snapshot is replaced only while m_Keyboard is set, so the last known state is still
        // there when OnDeselect runs.
        if (m_Keyboard != null)
        {
            _LastKeyboardState = new KeyboardStateObj(m_Keyboard.wasCanceled, m_Keyboard.done);
        }
    }

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);

        if (onSelect != null)
        {
            onSelect();
        }

        if (_HighlightGameObj != null)
        {
            _HighlightGameObj.SetActive(true);
        }
        else
        {
            // The first selection creates the highlight as a child of this field; later selections
            // reuse and reactivate it.
            GameObject highlightPrefab = ResourceCache.sInstance.LoadAsset<GameObject>(HIGHLIGHT_PREFAB_RESOURCE_KEY);
            _HighlightGameObj = Instantiate(highlightPrefab, transform, false);
        }
        DAS.Debug("OverdriveInputField", string.Format("Playing {0} sound", UISoundEvent));
        AudioController.PostUIButtonAudioEvent(UISoundEvent);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);

        if (onDeselect != null)
        {
            onDeselect();
        }

        // Example: a keyboard closed with done and not canceled gives WasCanceled false and Done
        // true, so deselecting submits the current text. A canceled keyboard, or no snapshot yet,
        // submits nothing.
        if ((onSubmit != null) && (_LastKeyboardState != null) && (!_LastKeyboardState.WasCanceled) && (_LastKeyboardState.Done))
        {
            onSubmit(text);
        }

        if (_HighlightGameObj != null)
        {
            _HighlightGameObj.SetActive(false);
        }

    }

    public override void OnSubmit(BaseEventData eventData)
    {
        base.OnSubmit(eventData);

        // Fires on every event-system submit, whatever the keyboard snapshot holds.
        if (onSubmit != null)
        {
            onSubmit(text);
        }
    }
}
