/*
 * An edit-mode test helper that checks every 0.2 s until a DriveEngineContext instance exists.
 * Then it runs the view controller's will-transition-in step once and wires a button that scrolls
 * the list to the typed index.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cyvavio;
using Cyvavio.UI;
using Cyvavio.Core.UI.Navigation;
using Cyvavio.Core.UI;
using UnityEngine.UI;

[ExecuteInEditMode]
public class ChapterSelectVC_Tester : BaseBehaviour
{
    
    public ChapterSelectVC vc;
    public Button scrollButton;
    public InputField scrollIndex;
    private bool IsLoaded;
    

    private void Start()
    {
        StartCoroutine(IsLoadedCoroutine());
    }

    private IEnumerator IsLoadedCoroutine()
    {
        while (!IsLoaded)
        {
            IsLoadedDriveEngine();
			yield return new WaitForSeconds(0.2f);
        }
    }

    private bool IsLoadedDriveEngine()
    {
        if (DriveEngineContext.sInstance != null)
        {
            vc.InternalWillTransitionIn();
            scrollButton.onClick.AddListener(click);
            IsLoaded = true;
        }
        return IsLoaded;
    }
    

    void click()
    {
        // uint.Parse throws on empty, non-numeric or negative text such as "-1".
        vc.ScrollTo(uint.Parse(scrollIndex.text));
    }



}
