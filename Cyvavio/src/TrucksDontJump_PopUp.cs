/*
 * Ok pop-up whose empty Initialize skips argument parsing, leaving its serialized text untouched.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TrucksDontJump_PopUp : GenericOk_PopUp
{
    public override void Initialize()
    {
        // nothing to do
    }
}
