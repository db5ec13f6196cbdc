/*
 * Base for gamepad UI components: OnComponentAdded caches the local player's gamepad for
 * subclasses, and OnComponentRemoved clears it.
 */
using Cyvavio.DriveEngine;

public class GamepadComponent : Cyvavio.BaseBehaviour
{

    public bool isActive;

    protected Gamepad _LocalGamepad;



    public virtual void OnComponentAdded()
    {
        _LocalGamepad = Context.Lobby.LocalPlayer.Gamepad;
        isActive = true;
    }

    public virtual void OnComponentRemoved()
    {
        _LocalGamepad = null;
        isActive = false;
    }

}
