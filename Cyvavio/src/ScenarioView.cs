/*
 * Screen for loading, saving and deleting named scenarios through ScenarioService, with a load
 * panel listing names and a save panel taking a new name. ViewDidLoad sets the panels and wires
 * the buttons, Start fills the list and subscribes the row handlers, and OnUnload unsubscribes
 * them. Selecting a row loads it and dismisses the view, deleting refreshes the list, and saving
 * dismisses only for a valid name.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using System.Text.RegularExpressions;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ScenarioView : ViewController {

  [SerializeField]
  private Button CloseButton;

  [SerializeField]
  private Button CancelSaveScenarioButton;

  [SerializeField]
  private Button SaveScenarioButton;

  [SerializeField]
  private GameObject LoadScenarioPanel;

  [SerializeField]
  private GameObject SaveScenarioPanel;

  [SerializeField]
  private InputField ScenarioName;

  [SerializeField]
  private Button SaveButton;

  [SerializeField]
  private ListView ScenarioList;

  protected override void ViewDidLoad() {
    base.ViewDidLoad();
    SaveScenarioPanel.SetActive(false);
    LoadScenarioPanel.SetActive(true);
    ScenarioName.gameObject.SetActive(true);
    SaveButton.gameObject.SetActive(true);

    CloseButton.onClick.AddListener(() => {
      DismissViewController();
    });
    CancelSaveScenarioButton.gameObject.SetActive(false);
    // Cancelling clears the typed name and returns to the load panel with a refreshed list.
    CancelSaveScenarioButton.onClick.AddListener(() => {
      ScenarioName.text = string.Empty;
      LoadScenariosRoutine();
      CancelSaveScenarioButton.gameObject.SetActive(false);
    });
    SaveScenarioButton.onClick.AddListener(() => {
      SaveScenarioPanel.SetActive(true);
      LoadScenarioPanel.SetActive(false);
      CancelSaveScenarioButton.gameObject.SetActive(true);
    });
    SaveButton.onClick.AddListener(() => {
      OnSaveButtonClicked();
    });
  }

  public void Start() {
    DAS.Info("ScenarioView", "Start");
    LoadScenariosRoutine();
  }

  protected override void OnUnload() {
    DAS.Info("ScenarioView", "OnDestroy");

    // The direct cast throws for a binding of another type; only a null binding reaches the
    // warning.
    var listViewCellBinding = (ScenarioListCellBinding)ScenarioList.CellBinding;
    if (listViewCellBinding != null) {
      listViewCellBinding.OnRowSelected -= ReceivedListSelectedAction;
      listViewCellBinding.OnRowDeleted -= ReceivedListDeletedAction;
    }
    else {
      DAS.Warn("ScenarioView", "Action Unbinding Failed");
    }
  }

  public void RefreshData() {
    ScenarioDataSource dataSource = (ScenarioDataSource)ScenarioList.DataSource;
    if (dataSource != null) {
      dataSource.RefreshData();
    }
    else {
      DAS.Info("ScenarioView", "NO DATA");
    }
  }

  private void OnSaveButtonClicked() {
    if (!string.IsNullOrEmpty(ScenarioName.text)) {
      // Any character other than ASCII letters, digits, '-' or '+' rejects the name, so "run-2"
      // passes and "my run" fails on its space; names must also be at most 49 characters.
      // Rejections only log and leave the view open.
      bool hasSpecialCharacters = Regex.IsMatch(ScenarioName.text, @"[^a-zA-Z0-9\-\+]");
      if (!hasSpecialCharacters) {
        if (ScenarioName.text.Length < 50) {
          ScenarioService.SaveScenario(ScenarioName.text);
          DismissViewController();
        }
        else {
          DAS.Warn("ScenarioView", "Name too long: " + ScenarioName.text);
        }
      }
      else {
        DAS.Warn("ScenarioView", "Invalid name: " + ScenarioName.text);
      }
    }
    else {
      DAS.Warn("ScenarioView", "Null or empty name");
    }
  }

  private void ReceivedListSelectedAction(IndexPath indexPath) {
    DAS.Info("ScenarioView", "ReceivedListSelectedAction: " + indexPath);
    ScenarioDataSource dataSource = (ScenarioDataSource)ScenarioList.DataSource;
    if (dataSource != null) {
      var scenarioName = (string)dataSource.ObjectAtIndexPath(indexPath);
      // A null or empty name at that row makes the selection do nothing.
      if (!string.IsNullOrEmpty(scenarioName)) {
        ScenarioService.LoadScenario(scenarioName);
        DismissViewController();
      }
    }
  }

  private void ReceivedListDeletedAction(IndexPath indexPath) {
    DAS.Info("ScenarioView", "ReceivedListDeletedAction: " + indexPath);
    ScenarioDataSource dataSource = (ScenarioDataSource)ScenarioList.DataSource;
    if (dataSource != null) {
      var scenarioName = (string)dataSource.ObjectAtIndexPath(indexPath);
      if (!string.IsNullOrEmpty(scenarioName)) {
        ScenarioService.DeleteScenario(scenarioName);
        // The list refresh is handed to DispatchMain rather than run inline.
        DispatchMain( () => {
          RefreshData();
        });
      }
    }
  }

  private void LoadScenariosRoutine() {
    RefreshData();
    var listViewCellBinding = (ScenarioListCellBinding)ScenarioList.CellBinding;
    if (listViewCellBinding != null) {
      // Removing before adding keeps one subscription per handler across repeated calls from Start
      // and each cancel; removing a handler that is not subscribed does nothing.
      listViewCellBinding.OnRowSelected -= ReceivedListSelectedAction;
      listViewCellBinding.OnRowSelected += ReceivedListSelectedAction;
      listViewCellBinding.OnRowDeleted -= ReceivedListDeletedAction;
      listViewCellBinding.OnRowDeleted += ReceivedListDeletedAction;
    }
    // Both callers end on the load panel, even after the save panel was opened.
    LoadScenarioPanel.SetActive(true);
    SaveScenarioPanel.SetActive(false);
  }
}
