/*
 * Test screen for one fixed asset project: a fetch button downloads it through the asset service,
 * a delete button removes it, and three images show whichever files the service resolves a path
 * for. ViewDidLoad registers the project and wires the buttons. The service's update and progress
 * events, subscribed in RegisterCallbacks, drive the slider, error text, button states and images.
 * Paths are looked up again before every check, so the screen follows what the service resolves
 * now instead of a stored flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestRams_ViewController : Cyvavio.Core.UI.Navigation.ViewController
{
	// Serialized fields
	[SerializeField]
	private OverdriveImage _BorisRawImage = null;
	[SerializeField]
	private OverdriveImage _HannsRawImage = null;
	[SerializeField]
	private OverdriveImage _MarkRawImage = null;

	[SerializeField]
	private Button _FetchButton = null;
	[SerializeField]
	private Button _DeleteButton = null;

	[SerializeField]
	private Text _ErrorText = null;
	[SerializeField]
	private Slider _DownloadProgressSlider = null;

	/// <summary>
	/// Public so the presenting controller can attach its own dismiss handler.
	/// </summary>
	public Button CloseButton = null;

	// Member data
	private AssetService _assetService;
	/// <summary>
	/// Filled by GetImagePaths; a null or empty path counts as the image not being available.
	/// </summary>
	private string _pathToBorisImage;
	private string _pathToHannsImage;
	private string _pathToMarkPImage;

	// Lifecycle

	protected override void ViewDidLoad()
	{
		base.ViewDidLoad();

		_assetService = Cyvavio.ApplicationServices.AssetService;
		_assetService.RegisterProject("od-dlc-test-1");

		// Hook up the buttons to AssetService
		_FetchButton.onClick.AddListener(OnFetchButton);
		_DeleteButton.onClick.AddListener(OnDeleteButton);

		UpdateButtonStates();
	}

	/// <summary>
	/// Fetch stays enabled until all three images are present, and delete is enabled as soon as any
	/// one is; with one of three present, both are enabled.
	/// </summary>
	private void UpdateButtonStates()
	{
		_FetchButton.interactable = !HaveAllImages();
		_DeleteButton.interactable = HaveSomeImages();
	}

	private void OnFetchButton()
	{
		// Disable error text
		_ErrorText.gameObject.SetActive(false);

		// Enable DownloadProgress slider
		_DownloadProgressSlider.gameObject.SetActive(true);
		_DownloadProgressSlider.value = 0.0f;

		// Disable the button while we're downloading
		_FetchButton.interactable = false;
		// Both buttons come back only through UpdateButtonStates when OnAssetsUpdated fires for
		// this project.
		_DeleteButton.interactable = false;

		_assetService.SendRequestAssetUpdate("od-dlc-test-1", Cyvavio.DriveEngine.AssetService.UpdateMode.FetchAssets, Cyvavio.DynamicDownload.SenderTypes.None);
	}

	private void OnDeleteButton()
	{
		// Disable error text
		_ErrorText.gameObject.SetActive(false);

		_FetchButton.interactable = false;
		_DeleteButton.interactable = false;

		_assetService.SendRequestAssetUpdate("od-dlc-test-1", Cyvavio.DriveEngine.AssetService.UpdateMode.DeleteAssets, Cyvavio.DynamicDownload.SenderTypes.None);

		// Clear out the set images
		_BorisRawImage.sprite = null;
		_HannsRawImage.sprite = null;
		_MarkRawImage.sprite = null;
		// The sprites are cleared first, and only then is the resource cache asked to unload
		// unused assets.
		ResourceCache.sInstance.UnloadUnusedAssets();
	}

	protected override void RegisterCallbacks()
	{
		Cyvavio.ApplicationServices.AssetService.OnAssetsUpdated += OnAssetsUpdated;
		Cyvavio.ApplicationServices.AssetService.OnDownloadProgress += OnDownloadProgress;
	}

	protected override void UnregisterCallbacks()
	{
		Cyvavio.ApplicationServices.AssetService.OnAssetsUpdated -= OnAssetsUpdated;
		Cyvavio.ApplicationServices.AssetService.OnDownloadProgress -= OnDownloadProgress;
	}

	/// <summary>
	/// Reacts only to the test project; the slider is hidden whatever the outcome, and the error
	/// text appears only for ErrorFetchingAssets.
	/// </summary>
	private void OnAssetsUpdated(string projectName, AssetService.ProjectStatus projectStatus)
	{
		if (projectName == "od-dlc-test-1")
		{
			// Re-enable the button
			UpdateButtonStates();

			// Disable the progress slider
			_DownloadProgressSlider.gameObject.SetActive(false);

			if (projectStatus == AssetService.ProjectStatus.ErrorFetchingAssets)
			{
				_ErrorText.gameObject.SetActive(true);
				_ErrorText.text = "Error fetching assets!  Try again.";
			}

			// Update the images
			UpdateImages();
		}
	}

	private void OnDownloadProgress(string projectName, byte percentageComplete)
	{
		if (projectName == "od-dlc-test-1")
		{
			// The slider takes the raw percentage, so 45 sets the value to 45; images are
			// refreshed on each tick so any file that already resolves shows up.
			_DownloadProgressSlider.value = percentageComplete;

			// Update the images
			UpdateImages();
		}
	}

	protected override void DidTransitionIn()
	{
		base.DidTransitionIn();
		// Shows any images that are already available when the screen appears.
		UpdateImages();
	}

	/// <summary>
	/// Overwrites the three shared path fields; HaveAllImages, HaveSomeImages and UpdateImages each
	/// call it first, so none of them reads old paths.
	/// </summary>
	private void GetImagePaths()
	{
		// Load the images from their designated locations (if the strain contains the asset)
		_pathToBorisImage = Cyvavio.ApplicationServices.GetPathForRAMSAsset("ada.jpg");
		_pathToHannsImage = Cyvavio.ApplicationServices.GetPathForRAMSAsset("lena.jpg");
		_pathToMarkPImage = Cyvavio.ApplicationServices.GetPathForRAMSAsset("otto.jpg");
	}

	private bool HaveAllImages()
	{
		GetImagePaths();

		return
			!string.IsNullOrEmpty(_pathToBorisImage) &&
			!string.IsNullOrEmpty(_pathToHannsImage) &&
			!string.IsNullOrEmpty(_pathToMarkPImage);
	}

	private bool HaveSomeImages()
	{
		GetImagePaths();

		return
			!string.IsNullOrEmpty(_pathToBorisImage) ||
			!string.IsNullOrEmpty(_pathToHannsImage) ||
			!string.IsNullOrEmpty(_pathToMarkPImage);
	}

	private void SetImage(OverdriveImage cyvavioImage, string path)
	{
		// An empty path leaves the image's current sprite as it is.
		if (!string.IsNullOrEmpty(path))
		{
			cyvavioImage.SetSpriteFromDisk(path, null);
		}
	}

	private void UpdateImages()
	{
		GetImagePaths();
		SetImage(_BorisRawImage,	_pathToBorisImage);
		SetImage(_HannsRawImage,	_pathToHannsImage);
		SetImage(_MarkRawImage,		_pathToMarkPImage);
	}
}
