/*
 * Manages a row of OverdriveTab objects that come either from the serialized list or from prefab
 * instances created by Initialize. Each tab is given its list index and a click handler. The
 * initial selection is applied one frame later, after the layout group has positioned the tabs,
 * and then the layout group is disabled. Clicking an unselected tab selects it and raises
 * OnTabSelected, while clicking the selected tab raises OnTabClick instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class OverdriveTabSystem : MonoBehaviour
{
	public delegate void OnTabSelectedEventHandler( OverdriveTab tab );
	public event OnTabSelectedEventHandler OnTabSelected;

	public delegate void OnTabClickEventHandler( OverdriveTab tab );
	public event OnTabClickEventHandler OnTabClick;

	private bool _IsInitialized = false;

	/// <summary>
	/// Set by Initialize so that Start does not initialize and select again.
	/// </summary>
	private bool _InitializeCalled = false;

	public bool IsInitialized{
		get{ return _IsInitialized; }
	}

	/// <summary>
	/// -1 means no tab is selected yet.
	/// </summary>
	private int _SelectedIndex = -1;

	public int SelectedIndex{
		get{ return _SelectedIndex; }
		// The getter keeps returning the old value until the coroutine sees _IsInitialized and
		// applies the new one.
		set{ 
			StartCoroutine( UpdateTabStatesWhenReady( value ) );
		}
	}

	[SerializeField]
	private GameObject _TabPrefab;

	[SerializeField]
	private List<OverdriveTab> _Tabs = new List<OverdriveTab> ();

	[SerializeField]
	private LayoutGroup _LayoutGroup;

	private void Start()
	{
		// Only serialized tabs reach this path, and the first one is selected.
		if( _Tabs.Count > 0 && !_InitializeCalled )
		{
			InitializeTabs ();
			StartCoroutine( SetInitalTabSelected( 0 ) );
		}
	}

	public class TabSpecification
	{
		public string DisplayText = "";
	}

	public void Initialize( List<TabSpecification> tabSpecifications, int selected )
	{
		_InitializeCalled = true;
		for( int index=0; index < tabSpecifications.Count; index++ )
		{
			GameObject tabObject = GameObject.Instantiate( _TabPrefab );
			tabObject.transform.SetParent( transform );
			_Tabs.Add( tabObject.GetComponent<OverdriveTab>() );

			_Tabs[index].TabText.text = tabSpecifications[index].DisplayText;
		}

		InitializeTabs ();
		StartCoroutine( SetInitalTabSelected( selected ) );
	}

	public void ShowTab( int index )
	{
		if( index >= 0 && index < _Tabs.Count )
		{
			_Tabs[index].gameObject.SetActive( true );
		}
	}

	public void HideTab( int index )
	{
		if( index >= 0 && index < _Tabs.Count )
		{
			_Tabs[index].gameObject.SetActive( false );
		}
	}

	private void InitializeTabs()
	{
		// The stored Index equals the list position, which UpdateTabStates and the click handler
		// rely on.
		for( int index=0; index < _Tabs.Count; index++ )
		{
			_Tabs[index].Index = index;
			_Tabs[index].OnTabClicked += OnTabClickedHandler;
		}
	}

	/// <summary>
	/// An index outside the list, such as -1, deselects every tab.
	/// </summary>
	private void UpdateTabStates( int index )
	{
		_SelectedIndex = index;

		for( int tabIndex=0; tabIndex < _Tabs.Count; tabIndex++ )
		{
			if( tabIndex == index )
			{
				_Tabs[tabIndex].Select();
			}
			else
			{
				_Tabs[tabIndex].Deselect();
			}
		}
	}

	private IEnumerator UpdateTabStatesWhenReady( int index )
	{
		while( !_IsInitialized )
		{
			yield return null;
		}

		UpdateTabStates( index );
	}

	/// <summary>
	/// The one-frame wait lets the layout group place the tabs. Disabling it afterwards keeps those
	/// positions.
	/// </summary>
	private IEnumerator SetInitalTabSelected( int index )
	{
		// let the layout group calculate positions
		yield return null;

		// stop layout updates
		_LayoutGroup.enabled = false;

		UpdateTabStates( index );

		_IsInitialized = true;
	}

	private void OnTabClickedHandler( OverdriveTab tab )
	{
		// Index is nullable, and it stays null until InitializeTabs assigns it.
		if( tab.Index == null )
		{
			DAS.Warn( "OverdriveTabSystem.OnTabClicked", "Tab[" + tab.name + "] was never initialized!" );
			return;
		}

		// If tab 1 is selected, clicking tab 2 selects it and raises OnTabSelected, while clicking
		// tab 1 again raises only OnTabClick.
		if( tab.Index != _SelectedIndex )
		{
			UpdateTabStates( tab.Index.Value );

			if( OnTabSelected != null )
			{
				OnTabSelected( tab );
			}
		}
		else
		{
			if( OnTabClick != null )
			{
				OnTabClick( tab );
			}
		}
	}
}
