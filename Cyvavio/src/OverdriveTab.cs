/*
 * A tab reports its own clicks through OnTabClicked and sets its draw order from its state.
 * Selecting moves it to the last sibling, so it draws on top of the other tabs. Deselecting moves
 * it to the first sibling. Index is a nullable slot for the owner to set, and it starts at 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OverdriveTab : MonoBehaviour 
{
    public delegate void OnTabClickedEventHandler(OverdriveTab tab);
    public event OnTabClickedEventHandler OnTabClicked;

    public Text TabText;
    [SerializeField]
    private Button _TabButton;

    public enum States
    {
        Selected   = 0,
        Deselected = 1,
    }

    private int? _Index = 0;
    private States _State = States.Deselected;
    public int? Index
    {
        get
        {
            return _Index;
        }
        set
        {
            _Index = value;
        }
    }

    private void Start () 
    {
        // _TabButton must be assigned in the inspector, since Start subscribes to it.
        _TabButton.onClick.AddListener(OnButtonClicked);
    }

    public virtual void Select()
    {
        // The state check makes repeated calls do nothing. Tabs start Deselected, so an early
        // Deselect leaves the sibling order unchanged.
        if (_State != States.Selected)
        {
            gameObject.transform.SetAsLastSibling();
            _State = States.Selected;
        }
    }

    public virtual void Deselect()
    {
        if (_State != States.Deselected)
        {
            gameObject.transform.SetAsFirstSibling();
            _State = States.Deselected;
        }
    }

    private void OnButtonClicked()
    {
        if (OnTabClicked != null)
        {
            OnTabClicked(this);
        }
    }
}
