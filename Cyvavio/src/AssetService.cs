/*
 * Tracks the asset state of named projects on the app side and relays asset requests and replies
 * between the app and the engine's external interface. The public Send methods build a
 * ToEngineMessage, send it, and usually set the project's local status at once, before any reply.
 * Once Initialize has subscribed the handlers, engine replies overwrite that status, store the
 * engine's per-project status records and raise the public events. The aggregate queries read the
 * stored records, so every name passed to them must already have a status message stored, or the
 * dictionary indexer throws.
 */
using System;
using System.Collections.Generic;
using Cyvavio.DriveEngine;
using Cyvavio.DriveEngine.AssetService;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DynamicDownload;
using CLAD;
using UnityEngine;

public class AssetService : Cyvavio.IService {
	/// <summary>
	/// App-side state of a project, set by the Send methods and by HandleAssetsUpdated; None is
	/// never assigned in this class.
	/// </summary>
	public enum ProjectStatus {
		NotSynced,
		Fetching,
		HasChanges,
		Commiting,
		Ready,
		FetchingAssets,
		DeletingAssets,
		ErrorFetchingAssets,
		ErrorDeletingAssets,
		None
	}

	/// <summary>
	/// The maps start empty, and no handler runs until Initialize subscribes them.
	/// </summary>
	public AssetService() {
		_ProjectStatusMap = new Dictionary<string, ProjectStatus>();
		_RamsProjectStatusMap = new Dictionary<string, RamsProjectStatus>();
		_RamsProjectDownloadPercentageMap = new Dictionary<string, byte>();
		_RamsProjectTotalCount = 0;
	}

	public event Action<string, ProjectStatus> OnAssetsUpdated;
	public event Action<string, byte> OnDownloadProgress;
	public event Action<string, RamsProjectStatus> OnRamsProjectStatus;
	public event Action<uint> OnAppMemoryUsageUpdated;

	/// <summary>
	/// Only HandleRamsProjectCount changes the backing value.
	/// </summary>
	public ulong RamsProjectTotalCount {
		get { return _RamsProjectTotalCount; }
		set { }
	}

	/// <summary>
	/// Returns the live dictionary that the handlers fill, so callers see later updates and share
	/// the same instance.
	/// </summary>
	public Dictionary<string, RamsProjectStatus> RamsProjectStatusMap {
		get { return _RamsProjectStatusMap; }
	}

	/**
		# Interface to Cyvavio robots

		@copydoc Cyvavio::IService::Initialize
		Subscribes to the external interface for asset updating and ramsProject updating.
	*/
	public void Initialize() {
		// Each reply tag is bound to a private handler with this service as the subscriber;
		// messages that arrive before this call are not seen here.
		ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
			FromEngineMessage.Tag.assetsUpdated,
			this,
			HandleAssetsUpdated);

		ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
			FromEngineMessage.Tag.downloadProgress,
			this,
			HandleDownloadProgress);

		ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
			FromEngineMessage.Tag.ramsProjectCount,
			this,
			HandleRamsProjectCount);

		ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
			FromEngineMessage.Tag.ramsProjectStatus,
			this,
			HandleRamsProjectStatus);

		ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(
			FromEngineMessage.Tag.sendAppMemoryUsage,
			this,
			HandleSendAppMemoryUsage);
	}

	/**
		Initializes the projectStatus to NotSynced for the given projectName and sends a request
		for the ramsProjectStatus if required.
	*/
	public void RegisterProject(string projectName) {
		// Registering twice leaves the existing status as it is.
		if (!_ProjectStatusMap.ContainsKey(projectName)) {
			_ProjectStatusMap[projectName] = ProjectStatus.NotSynced;
		}
		// The engine status is requested again on each call until a reply for this name has been
		// stored by HandleRamsProjectStatus.
		if (!_RamsProjectStatusMap.ContainsKey(projectName)) {
			SendRequestRamsProjectStatus(projectName);
		}
	}

	public bool TryGetProjectStatus(string projectName, out ProjectStatus status) {
		return _ProjectStatusMap.TryGetValue(projectName, out status);
	}

	/// <summary>
	/// Inserts 0 on first use, so the first progress message for a project is compared against 0.
	/// </summary>
	private byte GetProjectDownloadPercentage(string projectName) {
		if (!_RamsProjectDownloadPercentageMap.ContainsKey(projectName)) {
			_RamsProjectDownloadPercentageMap[projectName] = 0;
		}
		return _RamsProjectDownloadPercentageMap[projectName];
	}

	/**
		Send an async request for the asset server's status to Cyvavio robots.
	*/
	public void SendRequestRamsProjectStatus(string projectName) {
		// Cleared here and set again by HandleRamsProjectStatus on any status reply, which need
		// not be for this project.
		IsDataRequestCompleted = false;
		var request = new RequestRamsProjectStatus();
		// projectName defaults to an empty string so only set it when a value is provided
		if (!string.IsNullOrEmpty(projectName)) {
			request.projectName = projectName;
		}
		var message = new ToEngineMessage();
		message.requestRamsProjectStatus = request;
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
		DAS.Info("AssetService.SendRequestRamsProjectStatus", projectName);
	}

	/**
		@param projectName: May be empty
		@param updateMode: Fetch, Commit, or Stop fetching

		Send an async request to Cyvavio robots to get the latest content from the asset server if
		an update is available, or to rebuild project assets when committing. Updates the
		projectStatus.
	*/
	public void SendRequestAssetUpdate(
		string projectName,
		UpdateMode updateMode,
		SenderTypes senderType = SenderTypes.None) {
		var request = new RequestAssetUpdate();
		request.updateMode = updateMode;

		// With an empty name the request is still sent, but no local status changes; a named
		// project gets its status set before the engine replies, and HandleAssetsUpdated later
		// overwrites it.
		if (!string.IsNullOrEmpty(projectName)) {
			request.projectName = projectName;
			switch (updateMode) {
				case UpdateMode.Fetch:
					_ProjectStatusMap[projectName] = ProjectStatus.Fetching;
					break;
				case UpdateMode.Commit:
					_ProjectStatusMap[projectName] = ProjectStatus.Commiting;
					break;
				case UpdateMode.FetchAssets:
					_ProjectStatusMap[projectName] = ProjectStatus.FetchingAssets;
					// The start event is recorded only for projects listed in the download
					// manifest.
					if (DoesProjectExistsInAssetDownloadManifest(projectName)) {
						var properties = new Dictionary<string, string>();
						properties.Add("sender", senderType.ToString());
						DAS.Event("app.asset_downloading.started", projectName, properties);
					}
					break;
				case UpdateMode.DeleteAssets:
					_ProjectStatusMap[projectName] = ProjectStatus.DeletingAssets;
					break;
				case UpdateMode.StopFetching:
					_ProjectStatusMap[projectName] = ProjectStatus.NotSynced;
					break;
			}
		}

		var message = new ToEngineMessage();
		message.requestAssetUpdate = request;
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
		ProjectStatus currentStatus;
		// The logged status is empty when no project name was given.
		var statusText = (!string.IsNullOrEmpty(projectName) && _ProjectStatusMap.TryGetValue(projectName, out currentStatus))
			? currentStatus.ToString()
			: string.Empty;
		DAS.Info("AssetService.SendRequestAssetUpdate",
		         projectName + ": " + updateMode + " : " + statusText);
	}

	/**
		@param ProjectNames: May be empty

		Send an async request to Cyvavio robots to delete all project assets
		if project is specified, otherwise remove all projects.
	*/

	public void SendRequestAssetDelete(List<string> projectNames) {
		// Converts the list and forwards it to the array overload.
		SendRequestAssetDelete(projectNames.ToArray());
	}

	public void SendRequestAssetDelete(string[] projectNames) {
		// Each named project is marked DeletingAssets before the request goes out; an empty array
		// sends the request with no local changes.
		for (int i = 0; i < projectNames.Length; ++i) {
			var projectName = projectNames[i];
			_ProjectStatusMap[projectName] = ProjectStatus.DeletingAssets;
		}
		var request = new RequestAssetDelete();
		request.projectNames = projectNames;

		var message = new ToEngineMessage();
		message.requestAssetDelete = request;
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
		DAS.Info("AssetService.SendRequestAssetDelete", string.Join(", ", projectNames));
	}

	// Event handling functions

	/**
		Updates projectStatus based on the results of the fetch, commit, deleteAssets, or fetchAssets
		operation.
	*/
	private void HandleAssetsUpdated(FromEngineMessage message) {
		var assetsUpdated = message.assetsUpdated;
		var responseCode = assetsUpdated.responseCode;
		var updateMode = assetsUpdated.updateMode;
		var projectName = assetsUpdated.projectName;

		// If the name is empty or unknown, the previous status stays NotSynced, because
		// TryGetValue leaves the enum at its default first value.
		ProjectStatus previousProjectStatus = ProjectStatus.NotSynced;
		if (!string.IsNullOrEmpty(projectName)) {
			TryGetProjectStatus(projectName, out previousProjectStatus);
		}

		// NotSynced stays the result for a failed Fetch or Commit and for modes not handled below.
		var projectStatus = ProjectStatus.NotSynced;
		if (updateMode == UpdateMode.Fetch) {
			if (responseCode == ResponseCode.Success) {
				RamsProjectStatus ramsProjectStatus;
				// HasChanges is chosen only when the stored engine status for the project reports
				// PendingCommit.
				if (!string.IsNullOrEmpty(projectName) &&
				    _RamsProjectStatusMap.TryGetValue(projectName, out ramsProjectStatus) &&
				    ramsProjectStatus.updateStatus == RamsProjectUpdateStatus.PendingCommit) {
					projectStatus = ProjectStatus.HasChanges;
				}
				else {
					projectStatus = ProjectStatus.Ready;
				}
			}
		}
		else if (updateMode == UpdateMode.Commit) {
			if (responseCode == ResponseCode.Success) {
				projectStatus = ProjectStatus.Ready;
			}
		}

		// This block runs after the Fetch and Commit checks and overrides them. For example, a
		// project previously in FetchingAssets that gets a successful Fetch reply first becomes
		// Ready or HasChanges, then ends as Ready here; a failed reply gives ErrorFetchingAssets.
		if (updateMode == UpdateMode.FetchAssets || previousProjectStatus == ProjectStatus.FetchingAssets) {
			if (responseCode == ResponseCode.Success) {
				projectStatus = ProjectStatus.Ready;
			}
			else {
				projectStatus = ProjectStatus.ErrorFetchingAssets;
			}
		}
		else if (updateMode == UpdateMode.DeleteAssets || previousProjectStatus == ProjectStatus.DeletingAssets) {
			if (responseCode == ResponseCode.Success) {
				projectStatus = ProjectStatus.Ready;
			}
			else {
				projectStatus = ProjectStatus.ErrorDeletingAssets;
			}
		}

		// With an empty name nothing is stored, but the event below is still raised.
		if (!string.IsNullOrEmpty(projectName)) {
			_ProjectStatusMap[projectName] = projectStatus;
		}

		DAS.Info("AssetService.HandleAssetsUpdated", projectName + ": " + projectStatus);
		if (OnAssetsUpdated != null) {
			OnAssetsUpdated(message.assetsUpdated.projectName, projectStatus);
		}
	}

	private void HandleDownloadProgress(FromEngineMessage message) {
		var downloadProgress = message.downloadProgress;
		var projectName = downloadProgress.projectName;
		var percentageComplete = downloadProgress.percentageComplete;

		// don't spam the logs except when in verbose mode and tracking progress for a single project.
		const int priority = 1;
		// The stored value moves only when a log line passes the threshold. Starting at 0, a value
		// of 5 is not logged at priority, 11 is logged and stored, 21 is not since it is not above
		// 21, and 22 is logged.
		var shouldLog = percentageComplete > GetProjectDownloadPercentage(projectName) + 10;
		if (shouldLog) {
			_RamsProjectDownloadPercentageMap[projectName] = percentageComplete;
		}
		// Messages that pass the threshold use priority 1; all others use 0.
		DAS.PrintLn(shouldLog ? priority : 0, "AssetService.HandleDownloadProgress", projectName + ": " + percentageComplete + "%");

		// Subscribers get every progress message, whether or not it was logged.
		if (OnDownloadProgress != null) {
			OnDownloadProgress(projectName, percentageComplete);
		}
	}

	/// <summary>
	/// Builds a single-line text of every field in the status record, for logging only.
	/// </summary>
	private string RamsProjectStatusToString(RamsProjectStatus statusMsg) {
		var debugString = "{ name : " + statusMsg.name;
		debugString += ", displayName : " + statusMsg.displayName;
		debugString += ", strain : " + statusMsg.strain;
		debugString += ", revision : " + statusMsg.revision;
		debugString += ", pendingRevision : " + statusMsg.pendingRevision;
		debugString += ", state : " + statusMsg.state;
		debugString += ", updateStatus : " + statusMsg.updateStatus;
		debugString += ", lastError : " + statusMsg.lastError;
		debugString += ", hasMissingAssets : " + statusMsg.hasMissingAssets;
		debugString += ", sizeOfRemoteAssets : " + statusMsg.sizeOfRemoteAssets;
		debugString += ", sizeOfSharedRemoteAssets : " + statusMsg.sizeOfSharedRemoteAssets;
		debugString += ", sizeOfMissingAssets : " + statusMsg.sizeOfMissingAssets;
		debugString += ", downloadPercentage : " + statusMsg.downloadPercentage + " }";
		return debugString;
	}

	private void HandleRamsProjectCount(FromEngineMessage message) {
		var count = message.ramsProjectCount;
		// Each count message replaces the previous total.
		_RamsProjectTotalCount = count.count;
		DAS.Info("AssetService.HandleRamsProjectCount", count.count.ToString());
	}

	private void HandleRamsProjectStatus(FromEngineMessage message) {
		var statusMsg = message.ramsProjectStatus;
		// The prior update status must be read before the record is overwritten, because the
		// analytics check at the end depends on it. An unknown project counts as NotInProgress, so
		// its first status never produces a download event.
		var previousUpdateStatus = RamsProjectUpdateStatus.NotInProgress;
		if (_RamsProjectStatusMap.ContainsKey(statusMsg.name)) {
			previousUpdateStatus = _RamsProjectStatusMap[statusMsg.name].updateStatus;
		}
		_RamsProjectStatusMap[statusMsg.name] = statusMsg;
		// only log this when not doing asset downloading
		const int priority = 1;
		// Priority 1 is used except while the project is fetching assets.
		int dasPriority =
			(statusMsg.updateStatus != RamsProjectUpdateStatus.FetchingAssets) ? priority : 0;
		DAS.PrintLn(dasPriority,
		            "AssetService.HandleRamsProjectStatus",
		            RamsProjectStatusToString(statusMsg));

		if (OnRamsProjectStatus != null) {
			OnRamsProjectStatus(statusMsg.name, statusMsg);
		}
		// The flag is set only after subscribers have handled the new record.
		IsDataRequestCompleted = true;

		// Download events fire only when a manifest project leaves FetchingAssets. A
		// FailedFetchingAssets update counts as failure; PendingManifest, or NotInProgress with
		// Committed state at 100 percent or more, counts as success.
		if (DoesProjectExistsInAssetDownloadManifest(statusMsg.name) &&
		    previousUpdateStatus == RamsProjectUpdateStatus.FetchingAssets) {
			if (statusMsg.updateStatus == RamsProjectUpdateStatus.FailedFetchingAssets) {
				DAS.Event("app.asset_downloading.failed", statusMsg.name);
			}
			if ((statusMsg.updateStatus == RamsProjectUpdateStatus.PendingManifest) ||
			    (statusMsg.updateStatus == RamsProjectUpdateStatus.NotInProgress &&
			     statusMsg.state == RamsProjectState.Committed && statusMsg.downloadPercentage >= 100.0f)) {
				DAS.Event("app.asset_downloading.success", statusMsg.name);
			}
		}
	}

	public bool IsPojectReadyToUse(string projectName) {
		// A null name or a project with no stored status returns false.
		return null != projectName && RamsProjectStatusMap.ContainsKey(projectName) &&
		       RamsProjectStatusMap[projectName].state == RamsProjectState.Committed;
	}

	// % downloaded for a group of projects: sum(project size*percent)/sum(size)
	public float GetDownloadPercentageForProjects(List<string> projectNames) {
		// Only projects in FetchingAssets count, and the result is a fraction from 0 to 1. For
		// example, 100 bytes at 50 percent plus 300 bytes at 10 percent gives (50 + 30) / 400 =
		// 0.2. With no project fetching, 1.0 is returned.
		var totalSizeBytes = 0.0f;
		var downloadedSizeBytes = 0.0f;
		for (int i = 0; i < projectNames.Count; i++) {
			var sp = RamsProjectStatusMap[projectNames[i]];
			if (sp.updateStatus == RamsProjectUpdateStatus.FetchingAssets) {
				totalSizeBytes += sp.sizeOfRemoteAssets;
				downloadedSizeBytes += sp.sizeOfRemoteAssets * (sp.downloadPercentage / 100.0f);
			}
		}
		if (totalSizeBytes == 0.0f) {
			return 1.0f;
		}
		return downloadedSizeBytes / totalSizeBytes;
	}

	public int GetDownloadingCountForProjects(List<string> projectNames) {
		var downloadingCount = 0;
		for (int i = 0; i < projectNames.Count; i++) {
			// Counts only projects whose update status is FetchingAssets.
			var sp = RamsProjectStatusMap[projectNames[i]];
			if (sp.updateStatus == RamsProjectUpdateStatus.FetchingAssets) {
				downloadingCount++;
			}
		}
		return downloadingCount;
	}

	public int GetDownloadingPausedCountForProjects(List<string> projectNames) {
		var downloadPausedCount = 0;
		for (int i = 0; i < projectNames.Count; i++) {
			var sp = RamsProjectStatusMap[projectNames[i]];
			// Paused means no update in progress with a download that is strictly between 0 and
			// 100 percent.
			if (sp.updateStatus == RamsProjectUpdateStatus.NotInProgress &&
			    sp.downloadPercentage > 0 && sp.downloadPercentage < 100) {
				downloadPausedCount++;
			}
		}
		return downloadPausedCount;
	}


	public int GetDownloadedCountForProjects(List<string> projectNames) {
		var downloadedCount = 0;
		for (int i = 0; i < projectNames.Count; i++) {
			var sp = RamsProjectStatusMap[projectNames[i]];
			// Counts Committed projects, whatever their download percentage.
			if (sp.state == RamsProjectState.Committed) {
				downloadedCount++;
			}
		}
		return downloadedCount;
	}

	// bytes stored on disk for a group of projects: sum(size - missing)
	public float GetSizeOnDiskForProjects(List<string> projectNames) {
		var sizeOnDiskBytes = 0.0f;
		for (int i = 0; i < projectNames.Count; i++) {
			var sp = RamsProjectStatusMap[projectNames[i]];
			// On-disk size is taken as the remote size minus the missing size, per project.
			sizeOnDiskBytes += (sp.sizeOfRemoteAssets - sp.sizeOfMissingAssets);
		}
		return sizeOnDiskBytes;
	}

	// server size for a group of projects: sum(size)
	public float GetSizeOnServerForProjects(List<string> projectNames) {
		var sizeOnServerBytes = 0.0f;
		for (int i = 0; i < projectNames.Count; i++) {
			// Reads the same dictionary through its backing field.
			var sp = _RamsProjectStatusMap[projectNames[i]];
			sizeOnServerBytes += sp.sizeOfRemoteAssets;
		}
		return sizeOnServerBytes;
	}

	public static List<string> GetProjectNamesFromManifestObjs(
		List<DynamicDownloadManifestScriptableObject.ManifestObject> manifestObjs) {
		var projectNames = new List<string>();
		// Keeps the manifest order and any duplicate names.
		for (int i = 0; i < manifestObjs.Count; i++) {
			projectNames.Add(manifestObjs[i].ProjectName);
		}
		return projectNames;
	}

	public bool DoesProjectExistsInAssetDownloadManifest(string projectName) {
		var isProjectExists = false;
		// Without a manifest instance every project is reported as absent; otherwise the name list
		// is rebuilt on each call.
		if (DynamicDownloadManifestScriptableObject.Instance != null) {
			var projectNames = GetProjectNamesFromManifestObjs(DynamicDownloadManifestScriptableObject.Instance.ProjectsToDisplayAndOrder);
			isProjectExists = projectNames.Contains(projectName);
		}
		return isProjectExists;
	}

	/**
		# Request App memory usage from Cyvavio robots
	*/
	public void RequestAppMemoryUsage() {
		var message = new ToEngineMessage();
		// The request carries an empty payload; the reply arrives through
		// HandleSendAppMemoryUsage.
		message.requestAppMemoryUsage = new CLAD.Void();
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	}

	/**
		# Send App memory usage to BSC UI's
	*/
	private void HandleSendAppMemoryUsage(FromEngineMessage message) {
		// The value is passed to subscribers unchanged, in the message's MB unit.
		var memoryUsage = message.sendAppMemoryUsage.memoryUsageMB;
		if (OnAppMemoryUsageUpdated != null) {
			OnAppMemoryUsageUpdated(memoryUsage);
		}
	}

	/// <summary>
	/// App-side status per project name, set by the Send methods and HandleAssetsUpdated.
	/// </summary>
	private Dictionary<string, ProjectStatus> _ProjectStatusMap;
	/// <summary>
	/// Latest engine status record per project name, replaced whole on each status message.
	/// </summary>
	private Dictionary<string, RamsProjectStatus> _RamsProjectStatusMap;
	/// <summary>
	/// Last logged download percentage per project, used only to limit progress logging.
	/// </summary>
	private Dictionary<string, byte> _RamsProjectDownloadPercentageMap;
	private ulong _RamsProjectTotalCount;

	// Set this flag to ensure HandleRamsProjectStatus is completed
	public bool IsDataRequestCompleted;
}
