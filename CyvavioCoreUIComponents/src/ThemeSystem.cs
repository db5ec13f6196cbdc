/*
 * Keeps an object alive across scene loads that fills ThemesJson's shared lookup tables from
 * Resources when it wakes.
 */
using System;
using UnityEngine;

namespace Cyvavio.Core.UI.Components {
  public class ThemeSystem : MonoBehaviour {
    protected virtual void Awake() {
      DontDestroyOnLoad(gameObject);
      Initialize();
    }

    public static ThemeSystem Create() {
      // Passing the type to the constructor attaches the component at once, so Awake and loading
      // run before Create returns.
      GameObject go = new GameObject("ThemeSystem", new Type[] { typeof(ThemeSystem) });
      return go.GetComponent<ThemeSystem>();
    }

    protected virtual void Initialize() {
      ThemesJson.LoadAll();
    }
  }
}
