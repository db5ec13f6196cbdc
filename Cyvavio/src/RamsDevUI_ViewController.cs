/*
 * Developer screen that lists the RAMS projects known to the asset service and shows each one's
 * name, revision, state, size and download progress in a grid inside a scroll view. It lets the
 * user fetch or delete assets for one project or for all of them. OnEnable subscribes to the
 * service's update and progress events, wires the buttons and rebuilds the list straight away;
 * OnDisable undoes both. A rebuild destroys the old views, waits in a coroutine until the
 * service's status map is complete, then creates and fills one view per project. The name-to-view
 * dictionary is the state every callback reads.
 */
using Cyvavio;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DevFixture]
public class RamsDevUI_ViewController : ViewController
{
	// Serialized fields
	[SerializeField]
	private GameObject _RamsProjectViewPrefab = null;
	[SerializeField]
	private GameObject _TestRamsPrefab = null;

	[SerializeField]
	private ScrollRect _ProjectsScrollRect = null;

	[SerializeField]
	private OverdriveButton _ListRamsProjectsButton = null;

	[SerializeField]
	private OverdriveButton _DownloadAllProjectsButton = null;

	[SerializeField]
	private OverdriveButton _ClearCachedAssetsButton = null;

	[SerializeField]
	private OverdriveButton _CloseButton;

	[SerializeField]
	private OverdriveText _TotalSizeText;

	[SerializeField]
	private OverdriveButton _FounderPhotoTestButton;

	// Member data
	private AssetService _AssetService;
	/// <summary>
	/// Keys are project names taken from RamsProjectStatusMap, so every display and size pass looks
	/// the same name up in that map again.
	/// </summary>
	private Dictionary<string, RamsDevUI_ProjectView> _ProjectNameToProjectViewDictionary = new Dictionary<string, RamsDevUI_ProjectView>();

	protected override void OnEnable()
	{
		base.OnEnable();

		_AssetService = ApplicationServices.AssetService;

		// The bulk buttons stay disabled until UpdateProjectDisplays runs at the end of the first
		// rebuild.
		_DownloadAllProjectsButton.interactable = false;
		_ClearCachedAssetsButton.interactable = false;

		// Add listeners
		ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
		ApplicationServices.AssetService.OnDownloadProgress += OnDownloadProgress;

		_ListRamsProjectsButton.onClick.AddListener(OnListProjects);
		_DownloadAllProjectsButton.onClick.AddListener(OnDownloadAllProjects);
		_ClearCachedAssetsButton.onClick.AddListener(OnClearCachedAssets);
		_CloseButton.onClick.AddListener(OnClose);
		_FounderPhotoTestButton.onClick.AddListener(OnFounderPhotoTestButton);

		OnListProjects();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		// Remove listeners
		ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
		ApplicationServices.AssetService.OnDownloadProgress -= OnDownloadProgress;

		// RemoveAllListeners clears the runtime listeners added in OnEnable, so enabling the
		// screen again does not stack duplicate handlers.
		_ListRamsProjectsButton.onClick.RemoveAllListeners();
		_DownloadAllProjectsButton.onClick.RemoveAllListeners();
		_ClearCachedAssetsButton.onClick.RemoveAllListeners();
		_CloseButton.onClick.RemoveAllListeners();
		_FounderPhotoTestButton.onClick.RemoveAllListeners();
	}


	#region Button UI

	private void RegisterProject(string projectName)
	{
		_AssetService.RegisterProject(projectName);
	}

	/// <summary>
	/// Copies each tracked project's status into its view, then recomputes the cached total,
	/// resizes the scroll content and enables the bulk buttons.
	/// </summary>
	private void UpdateProjectDisplays()
	{
		foreach (KeyValuePair<string, RamsDevUI_ProjectView> pair in _ProjectNameToProjectViewDictionary)
		{
			RamsProjectStatus projectStatus = _AssetService.RamsProjectStatusMap[pair.Key];
			RamsDevUI_ProjectView ramsProjectView = pair.Value;

			ramsProjectView.ProjectNameText.text = projectStatus.name;
			ramsProjectView.DisplayNameText.text = projectStatus.displayName;
			ramsProjectView.StrainText.text = projectStatus.strain;
			ramsProjectView.RevisionText.text = projectStatus.revision.ToString();
			ramsProjectView.StatusText.text = projectStatus.state.ToString();

			// Sizes are shown in units of 1000 bytes, so 2500 bytes displays as "2.5KB".
			ramsProjectView.SizeText.text = (projectStatus.sizeOfRemoteAssets / 1000.0f).ToString() + "KB";

			// Has the project been downloaded?
			if (HasBeenDownloaded(projectStatus.name))
			{
				ramsProjectView.DownloadProgressImage.fillAmount = 1.0f;
				ramsProjectView.DownloadProgressText.text = "100%";
			}
			else
			{
				// downloadPercentage is a 0 to 100 value and fillAmount takes 0 to 1, so 40
				// becomes 0.4.
				ramsProjectView.DownloadProgressImage.fillAmount = projectStatus.downloadPercentage / 100.0f;
				ramsProjectView.DownloadProgressText.text = projectStatus.downloadPercentage.ToString() + "%";
			}
		}

		UpdateTotalCachedSize();

		// Content height is worked out from the grid settings so the scroll range fits the rows: 3
		// projects with cell height 100 and spacing 10 give 3 * 110 - 10 = 320, with no gap after
		// the last row.
		Vector2 contentSize = _ProjectsScrollRect.content.sizeDelta;
		{
			GridLayoutGroup gridLayoutGroup = _ProjectsScrollRect.content.GetComponent<GridLayoutGroup>();
			contentSize.y = _ProjectNameToProjectViewDictionary.Count * (gridLayoutGroup.cellSize.y + gridLayoutGroup.spacing.y) - gridLayoutGroup.spacing.y;
		}
		_ProjectsScrollRect.content.sizeDelta = contentSize;

		_DownloadAllProjectsButton.interactable = true;
		_ClearCachedAssetsButton.interactable = true;
	}

	/// <summary>
	/// Destroy takes effect at the end of the frame, but the dictionary is cleared at once so later
	/// callbacks no longer reach these views.
	/// </summary>
	private void CleanupOldProjectViews()
	{
		foreach (KeyValuePair<string, RamsDevUI_ProjectView> pair in _ProjectNameToProjectViewDictionary)
		{
			Destroy(pair.Value.gameObject);
		}

		_ProjectNameToProjectViewDictionary.Clear();
	}

	private IEnumerator CreateProjectViews()
	{
		// Waits one frame at a time until the service holds a status for every project it counts,
		// so the loop below sees the full map.
		while (_AssetService.RamsProjectTotalCount != (ulong)_AssetService.RamsProjectStatusMap.Count)
		{
			yield return null;
		}

		foreach (string projectName in _AssetService.RamsProjectStatusMap.Keys)
		{
			RegisterProject(projectName);

			// Instantiate the project view
			GameObject projectViewGO = Instantiate(_RamsProjectViewPrefab);
			// After parenting, position, scale and rotation are reset so the instance starts at
			// the content origin with no inherited scale, and the grid layout then places it.
			projectViewGO.transform.SetParent(_ProjectsScrollRect.content.transform);
			projectViewGO.transform.localPosition = Vector3.zero;
			projectViewGO.transform.localScale = Vector3.one;
			projectViewGO.transform.localRotation = Quaternion.identity;
			projectViewGO.SetActive(true);

			// Initialize it
			RamsDevUI_ProjectView ramsProjectView = projectViewGO.GetComponent<RamsDevUI_ProjectView>();
			ramsProjectView.Initialize(this, projectName, _AssetService.RamsProjectStatusMap[projectName].state);

			_ProjectNameToProjectViewDictionary.Add(projectName, ramsProjectView);
		}

		UpdateProjectDisplays();
	}

	/// <summary>
	/// Requests a fetch for one project; progress comes back through OnDownloadProgress and the new
	/// state through OnAssetsUpdated.
	/// </summary>
	public void DownloadAssets(string projectName)
	{
		_AssetService.SendRequestAssetUpdate(projectName, Cyvavio.DriveEngine.AssetService.UpdateMode.FetchAssets, Cyvavio.DynamicDownload.SenderTypes.None);
	}

	/// <summary>
	/// Requests deletion and resets that project's bar to 0% at once, without waiting for the
	/// service to reply.
	/// </summary>
	public void RemoveCachedAssets(string projectName)
	{
		// Tell the asset service to remove assets (this will remove assets from both the cache and the active revision)
		_AssetService.SendRequestAssetUpdate(projectName, Cyvavio.DriveEngine.AssetService.UpdateMode.DeleteAssets, Cyvavio.DynamicDownload.SenderTypes.None);

		// Clear the progress bar associated with that asset
		if (_ProjectNameToProjectViewDictionary.ContainsKey(projectName))
		{
			_ProjectNameToProjectViewDictionary[projectName].DownloadProgressImage.fillAmount = 0.0f;
			_ProjectNameToProjectViewDictionary[projectName].DownloadProgressText.text = "0%";
		}

		UpdateTotalCachedSize();
	}

	/// <summary>
	/// Adds up the remote size of Committed projects only: two committed projects of 1500 and 500
	/// bytes plus one uncommitted project give "Total Cached Size: 2KB".
	/// </summary>
	private void UpdateTotalCachedSize()
	{
		float totalBytes = 0.0f;
		foreach (KeyValuePair<string, RamsDevUI_ProjectView> pair in _ProjectNameToProjectViewDictionary)
		{
			RamsProjectStatus projectStatus = _AssetService.RamsProjectStatusMap[pair.Key];
			if (HasBeenDownloaded(pair.Key))
			{
				totalBytes += projectStatus.sizeOfRemoteAssets;
			}
		}

		_TotalSizeText.text = "Total Cached Size: " + (totalBytes / 1000.0f) + "KB";
	}

	private bool HasBeenDownloaded(string projectName)
	{
		return _AssetService.RamsProjectStatusMap[projectName].state == Cyvavio.DriveEngine.AssetService.RamsProjectState.Committed;
	}

	#endregion // Button UI


	#region Event Callbacks

	/// <summary>
	/// The projectStatus argument goes unused; the state shown is read from RamsProjectStatusMap,
	/// and the total is recomputed even for a project with no view.
	/// </summary>
	private void OnAssetsUpdated(string projectName, AssetService.ProjectStatus projectStatus)
	{
		if (_ProjectNameToProjectViewDictionary.ContainsKey(projectName))
		{
			Cyvavio.DriveEngine.AssetService.RamsProjectState projectState = _AssetService.RamsProjectStatusMap[projectName].state;
			_ProjectNameToProjectViewDictionary[projectName].StatusText.text = projectState.ToString();
			_ProjectNameToProjectViewDictionary[projectName].UpdateButtonInteractibility(projectState);
		}

		UpdateTotalCachedSize();
	}

	/// <summary>
	/// Uses the same mapping as UpdateProjectDisplays, so 75 gives a fill of 0.75; projects without
	/// a view are ignored.
	/// </summary>
	private void OnDownloadProgress(string projectName, byte percentageComplete)
	{
		if (_ProjectNameToProjectViewDictionary.ContainsKey(projectName))
		{
			_ProjectNameToProjectViewDictionary[projectName].DownloadProgressImage.fillAmount = percentageComplete / 100.0f;
			_ProjectNameToProjectViewDictionary[projectName].DownloadProgressText.text = percentageComplete + "%";
		}
	}

	private void OnListProjects()
	{
		// Cleanup has to come first, or the coroutine's Add calls would meet names already in the
		// dictionary.
		CleanupOldProjectViews();

		StartCoroutine(CreateProjectViews());
	}

	private void OnDownloadAllProjects()
	{
		foreach (KeyValuePair<string, RamsDevUI_ProjectView> pair in _ProjectNameToProjectViewDictionary)
		{
			DownloadAssets(pair.Key);
		}
	}

	private void OnClearCachedAssets()
	{
		foreach (KeyValuePair<string, RamsDevUI_ProjectView> pair in _ProjectNameToProjectViewDictionary)
		{
			RemoveCachedAssets(pair.Key);
		}
	}

	private void OnClose()
	{
		SceneDirector.Instance.CurrentVisibleView.NavigationController.PopViewController(SegueAnimationTransition.AnimationType.Fade, 0.3f, null);
	}

	/// <summary>
	/// Builds the test screen from its prefab, makes its close button dismiss it and shows it
	/// modally on top of this screen.
	/// </summary>
	private void OnFounderPhotoTestButton()
	{
		GameObject testRamsRoot = Instantiate(_TestRamsPrefab);
		TestRams_ViewController testRams = testRamsRoot.GetComponent<TestRams_ViewController>();

		testRams.CloseButton.onClick.AddListener(delegate ()
		{
			DismissViewController();
		});

		PresentModalViewController(testRams);
	}

	#endregion // Event Callbacks


}
