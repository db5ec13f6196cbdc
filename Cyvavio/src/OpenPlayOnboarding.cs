/*
 * Declares an onboarding view controller that adds no members to ViewController.
 */
using Cyvavio;
using Cyvavio.AudioMetaData;
using Cyvavio.UI;
using UnityEngine;
using UnityEngine.UI;
using Cyvavio.Core.UI.Navigation;

public class OpenPlayOnboarding : ViewController {

}
