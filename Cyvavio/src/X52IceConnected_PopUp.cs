/*
 * Title-and-body Ok pop-up that inherits all of its behavior from ComplexOk_PopUp unchanged.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class X52IceConnected_PopUp : ComplexOk_PopUp
{
    
}
