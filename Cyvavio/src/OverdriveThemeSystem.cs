/*
 * Creates a new GameObject hosting this theme system, and after the base initialization installs
 * OverdriveThemeSystemUtils as the utilities instance.
 */
using UnityEngine;

using Cyvavio.Core.UI.Components;

public class OverdriveThemeSystem : ThemeSystem {

    public static OverdriveThemeSystem Create()
    {
        GameObject go = new GameObject("ThemeSystem", typeof(OverdriveThemeSystem));
        return go.GetComponent<OverdriveThemeSystem>();
    }

    protected override void Initialize()
    {
        base.Initialize();

        OverdriveThemeSystemUtils.Initialize();
    }
}
