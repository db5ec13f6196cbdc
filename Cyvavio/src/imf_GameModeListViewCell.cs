/*
 * Fills one game mode cell from its type id. It sets the background sprite, localized title and
 * tagline, and the lock and badge markers. A requirement text is shown only when a localization
 * key exists for the mode. Its button raises OnSelected with the id for the cell binding to
 * handle.
 */
using Cyvavio.Core.UI;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using System;
using UnityEngine;
using UnityEngine.UI;
using MG;
using Cyvavio.Core.Utilities;

public class imf_GameModeListViewCell : ListViewCell
{
    [SerializeField]
    private OverdriveText _Title;
    [SerializeField]
    private OverdriveText _TagLine;
    [SerializeField]
    private OverdriveText _Description;
    [SerializeField]
    private OverdriveImage _BackgroundImage;
    [SerializeField]
    private GameObject _LockObject;
    [SerializeField]
    private GameObject _BadgeObject;
    [SerializeField]
    private GameObject _RequirementsObject;
    [SerializeField]
    private Material _DesaturatedMaterial;
    [SerializeField]
    private OverdriveButton _Button;

    public Action<uint> OnSelected;

    public void Initialize(uint gameTypeId, bool showBadge, bool locked)
    {
        _BackgroundImage.SetSpriteFromKey(GameModeUIData.GameTypeDataDict[gameTypeId].Image);

        _Title.text = Localization.Get(GameType.GetGameType(gameTypeId).Name);

        _BadgeObject.SetActive(showBadge);
        _LockObject.SetActive(locked);

        if (locked)
        {
            // Locked cells stay clickable but play no button sound.
            _Button.SoundEvent = AudioController.UIButtonAudioEvent.None;
        }

        // For id 7 the key is gameModeRequirement.7; without that key the requirements panel is
        // hidden.
        string descKey = string.Format("gameModeRequirement.{0}", gameTypeId);

        if (Localization.HasKey(descKey))
        {
            _Description.text = Localization.Get(descKey);
            _RequirementsObject.SetActive(true);
        }
        else
        {
            _RequirementsObject.SetActive(false);
        }

        _TagLine.text = Localization.Get("gameMode." + GameModeUIData.GameTypeDataDict[gameTypeId].Name + ".tagline");

        // Clearing first means a reused cell raises only the id it was last initialized with.
        _Button.onClick.RemoveAllListeners();
        _Button.onClick.AddListener(() =>
        {
            if (OnSelected != null)
            {
                OnSelected(gameTypeId);
            }
        });
    }
}
