using System;

/// <summary>
/// Adds a button to the DevMenu, which will call the method
/// it is placed above. Optionally you may provide a custom label.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DevButtonAttribute : Attribute {
  public readonly string Label = string.Empty;

  /// <summary>
  /// Tells the parameterless form apart from one given a label, since Label stays an empty string
  /// there.
  /// </summary>
  private bool useLabel = true;

  public DevButtonAttribute(string label) {
    Label = label;
    useLabel = true;
  }

  public DevButtonAttribute() {
    useLabel = false;
  }

  public bool UseLabel {
    get {
      return useLabel;
    }
  }
}

/// <summary>
/// Causes method to be automatically added to the Automated Dev Tools
/// A method marked as DevAutoFunction cannot have any parameters
/// Priority is used to determine which functions are picked to satisfy a fixture setup
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class DevAutoFunctionAttribute : Attribute {
  /// <summary>
  /// Priority defaults to 0 when not set in the attribute usage.
  /// </summary>
  private int priority;

  public DevAutoFunctionAttribute() {
  }

  public int Priority {
    get {
      return priority;
    }
    set {
      priority = value;
    }
  }
}

/// <summary>
/// Marks a class as a fixture for the automated dev tools.
/// </summary>
[AttributeUsage(AttributeTargets.Class)]
public class DevFixtureAttribute : Attribute {
  public DevFixtureAttribute() {
  }

}


/// <summary>
/// Causes property or field to be automatically added to the dev cheats menu
/// Editable will use a text box to set value, otherwise it'll just show value as text.
/// Watch will update the text every frame of the value or displayed in textbox
/// </summary>
[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class DevVariableAttribute : Attribute {
	/// <summary>
	/// Both flags default to false, so a bare DevVariable shows a read-only value that is not
	/// refreshed each frame.
	/// </summary>
	private bool editable;
	private bool watch;
	public DevVariableAttribute() {
	}

  public bool Editable {
    get {
      return editable;
    }
    set {
      editable = value;
    }
  }

  public bool Watch {
    get {
      return watch;
    }
    set {
      watch = value;
    }
  }
}
