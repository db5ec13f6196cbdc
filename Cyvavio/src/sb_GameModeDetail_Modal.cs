/*
 * A modal that shows the current game type's title, description and icon and lets the player pick
 * a score setting from a list. Select sends the type and the chosen score option to the lobby and
 * dismisses the modal. The chosen score index is stored in PlayerPrefs under a key per game mode
 * name, read when the modal opens and rewritten on each selection. For the parade type it loads
 * parade data into a local config and sends it to the game service. For the takeover type it shows
 * an About button that opens slides.
 */
using Cyvavio.AudioMetaData;
using Cyvavio.Core.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.UI;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Cyvavio.Core.Utilities;

public class sb_GameModeDetail_Modal : ViewController {

    public GameType GameMode;

    [SerializeField]
    private OverdriveButton _SelectButton;

    [SerializeField]
    private OverdriveButton _CancelButton;

    [SerializeField]
    private Text _TitleText;

    [SerializeField]
    private Text _DescriptionText;

    [SerializeField]
    private OverdriveImage _GameTypeImage;

    [SerializeField]
    private Text _ScoreSettingLabel;

    [SerializeField]
    private OverdriveButton _AboutButton;

    [SerializeField]
    private GameModeDetailPoints_CellBinding _CellBinding;

    [SerializeField]
    private GameModeDetailPoints_DataSource _DataSource;

    [SerializeField]
    private ListView _ListView;

    private Lobby _Lobby;

    private int _scoreSettingIndex;

    private ParadeConfig paradeConfig = new ParadeConfig();

    protected override void WillTransitionIn() {

        GameMode = Cyvavio.ApplicationServices.GameConfig.GameType;
        _Lobby = SceneDirector.Instance.Context.Lobby;
        _AboutButton.gameObject.SetActive( false );

        // The handler reads _scoreSettingIndex when clicked, not when added, so it sends whatever
        // score was selected last.
        _SelectButton.onClick.AddListener(() => {
            // Send this new config to the lobby
            _Lobby.SetGameType( GameMode.GameTypeId, GameMode.ScoreOptions[_scoreSettingIndex] );
            NavigationController.DismissModal( "imf_gamemodedetail" );
        } );
        _CancelButton.onClick.AddListener(() => {
            NavigationController.DismissModal( "imf_gamemodedetail" );
        } );

        SetGameType( GameMode );

        // Initialize the _scoreSettingIndex from prefs file
        if ( GameMode.ScoreValues.Length > 0 ) {
            // The key joins a fixed prefix with the mode's Name, so each mode remembers its own
            // score index.
            if ( PlayerPrefs.HasKey( "openPlay.defaultScoreIndex." + GameMode.Name ) ) {
                _scoreSettingIndex = PlayerPrefs.GetInt( "openPlay.defaultScoreIndex." + GameMode.Name );
            }
            else {
                _scoreSettingIndex = 0;
            }
        }

        _DataSource.Initialize( GameMode.GameTypeId );

        _CellBinding.SelectIndex( _scoreSettingIndex );

        _ScoreSettingLabel.text = string.Format( Localization.Get( "gameModeSelect.numberOfScoreUnits" ), TextHelper.ScoreUnitString( GameMode, true ) );

        // Writing the index back right away means the key exists after the first open, even if the
        // player never picks a score.
        PlayerPrefs.SetInt( "openPlay.defaultScoreIndex." + GameMode.Name, _scoreSettingIndex );

        // The points argument is ignored; the index comes from the binding's SelectedIndex and is
        // saved at once.
        _CellBinding.OnPointsSelected += ( int points ) => {
            _scoreSettingIndex = _CellBinding.SelectedIndex;
            PlayerPrefs.SetInt( "openPlay.defaultScoreIndex." + GameMode.Name, _scoreSettingIndex );
        };
        _ListView.ForceInitialize();
    }


    private void HandleGameModeRequest( Cyvavio.RequestService.Response response, bool success, GameType gametype ) {
        if ( success ) {
            NavigationController.Segue( "gameconfig_storyboard" );
        }
    }
        
    public void SetGameType( GameType type ) {
        Cyvavio.MatchService.Match match = new Cyvavio.MatchService.Match();
        // A null type falls back to the game type for the GameModeID of a newly constructed Match.
        GameMode = ( type == null ) ? GameType.GetGameType( match.GameModeID ) : type;

        _TitleText.text = Localization.Get( GameMode.Name ).ToUpper();
        _DescriptionText.text = Localization.Get( GameMode.GetDescription() );

        if( GameMode.GameTypeId ==GameType.GAME_DEFINITION_ID_PARADE ) {
            InitParadeData();
        }

        EvaluateAboutButtonDisplay();

        // The icon is set only when the UI data dictionary has an entry for this type id;
        // otherwise the image keeps whatever sprite it had.
        if( GameModeUIData.GameTypeDataDict.ContainsKey( GameMode.GameTypeId ) ){
            string _GameTypeImageKey =  GameModeUIData.GameTypeDataDict[GameMode.GameTypeId].Icon;
            _GameTypeImage.SetSpriteFromKey( _GameTypeImageKey );
        }
    }

    private void SetModifiersParade(){
        Cyvavio.Audio.GameAudioClient.PostUIEvent( Cyvavio.AudioMetaData.GameEvent.GenericEvent.Play__Sfx_Ui__Select_Secondary );
        // Hands the presented parade modal this modal's GameMode and its paradeConfig field.
        sb_ParadeModalView paradeView = NavigationController.PresentModal( "paradeconfig" ) as sb_ParadeModalView;
        paradeView.gameMode = this.GameMode;
        paradeView.paradeConfig = paradeConfig;
    }

    /// <summary>
    /// Applies each loaded entry's input text to paradeConfig by its parade id, then sends all
    /// eight resulting values to the game service in a single call.
    /// </summary>
    private void InitParadeData() {
        ParadeJSONData.Load();
        List<ParadeUIData> dataList = ParadeJSONData.ParadeDataList;
        foreach(var item in dataList) {
            ParadeUIData.UpdateData( paradeConfig, item.paradeId, item.inputText );
        }

        Cyvavio.ApplicationServices.GameService.SendParadeConfig(
                paradeConfig.speedPrimary,
                paradeConfig.speedSecondary,
                paradeConfig.vertAccel,
                paradeConfig.lanePrimary,
                paradeConfig.laneSecondary,
                paradeConfig.horzSpeed,
                paradeConfig.secondaryTrigger,
                paradeConfig.secondaryDist);
    }

    private void EvaluateAboutButtonDisplay() {
        // The button was hidden at the start of WillTransitionIn, so only the takeover mode makes
        // it visible and gives it a slides listener.
        if( GameMode.GameTypeId ==GameType.GAME_DEFINITION_ID_TAKEOVER ) {
            _AboutButton.gameObject.SetActive( true );
            _AboutButton.onClick.AddListener( ShowTakeoverSlides );
        }
    }

    private void ShowTakeoverSlides() {
        NavigationController.PresentModal( "takeover_slides" );
    }
}
