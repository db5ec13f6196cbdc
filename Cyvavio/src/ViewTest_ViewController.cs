/*
 * Test screen that creates a lobby and loads its debug scenario, then opens a chapter select or
 * storyboard prefab inside a container. Back hides the container and destroys the opened view, and
 * close destroys the lobby's game.
 */
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;

public class ViewTest_ViewController : ViewController {
  public Button CloseButton;
  public Button BackButton;

  public GameObject Container;

  public GameObject ChapterSelectPrefab;
  public Button ChapterSelectButton;

  public Button StoryboardButton;
  public GameObject Storyboard2Prefab;

  public GameObject grid;


  private Lobby lobby;
  /// <summary>
  /// Holds only the latest loaded view, so back destroys that one.
  /// </summary>
  private GameObject view;

  protected override void OnLoad() {
    lobby = new Lobby();

    CloseButton.onClick.AddListener(closed);
    BackButton.onClick.AddListener(back);

    lobby.LoadDebugScenario();

    ChapterSelectButton.onClick.AddListener(() => {
      loadView(ChapterSelectPrefab);
    });

    StoryboardButton.onClick.AddListener(() => {
      loadView(Storyboard2Prefab);
    });
  }

  private void loadView(GameObject prefab) {
    Container.SetActive(true);
    view = Instantiate(prefab);
    view.transform.SetParent(Container.transform);
    view.transform.localScale = new Vector3(1f, 1f, 1f);
    RectTransform rect = view.transform as RectTransform;
    // Zero offsets stretch the view to fill the container's rect.
    rect.offsetMax = new Vector2(0f, 0f);
    rect.offsetMin = new Vector2(0f, 0f);
  }

  private void closed() {
    lobby.DestroyGame();
  }

  private void back() {
    Container.SetActive(false);
    Destroy(view);
  }
}
