/*
 * A ComplexOk_PopUp whose Initialize hooks its serialized go-to-upgrades button to the
 * OnGoToUpgrades handler.
 */
using Cyvavio.UI;
using UnityEngine.UI;

public class GarageUpgradeNeeded_PopUp : ComplexOk_PopUp
{
    [UnityEngine.SerializeField]
    private OverdriveButton _GoToUpgradesButton;
    public override void Initialize()
    {
        _GoToUpgradesButton.onClick.AddListener(OnGoToUpgrades);
    }
    private void OnGoToUpgrades()
    {

    }
}
