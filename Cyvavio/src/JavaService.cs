/*
 * Relays on-screen keyboard activity between the engine and C# listeners. Initialize subscribes to
 * the text-updated and submit callbacks, which raise events, while RequestOpenKeyboard and
 * RequestCloseKeyboard send SetKeyboardState messages the other way.
 */
using UnityEngine;
using Cyvavio;
using Cyvavio.DriveEngine.ExternalInterface;


public class JavaService : IService
{
  	public JavaService(){
  	}


  	public void Initialize()
  	{
  	    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.keyboardTextUpdated,
   	                                                                    this, HandleKeyboardTextUpdated);


  	    ExternalInterfaceMessageDispatcher.Dispatcher.Subscribe(FromEngineMessage.Tag.keyboardSubmit,
   	                                                                    this, HandleKeyboardSubmit);
  	}

	private void HandleKeyboardTextUpdated(FromEngineMessage message) 
	{
		KeyboardTextUpdated keyboardTextUpdated = message.keyboardTextUpdated; 
		
		// Logs every text update before listeners see it.
		DAS.Debug("JavaService::HandleKeyboardTextUpdated", "Text: " + keyboardTextUpdated.keyboardText);

		// The event is raised only when at least one listener is attached, so updates with no
		// listener are logged and dropped.
		if (OnKeyboardTextUpdated != null)
		{
		    OnKeyboardTextUpdated(keyboardTextUpdated.keyboardText);
		}
	}

	private void HandleKeyboardSubmit(FromEngineMessage message)
	{
		DAS.Debug("JavaService::HandleKeyboardSubmit", "submit button pressed");

		// The submit callback carries no text, so listeners wanting the final text must keep the
		// last value from OnKeyboardTextUpdated.
		if (OnKeyboardSubmit != null)
		{
			OnKeyboardSubmit();
		}
	}

	public void RequestOpenKeyboard(string initialText, int characterLimit)
	{
		ToEngineMessage message = new ToEngineMessage();
        SetKeyboardState openKeyboard = new SetKeyboardState();
        openKeyboard.state = KeyboardDisplayState.Open;
        openKeyboard.initialText = initialText;
        // The initial text and the character limit are passed to the engine as given.
        openKeyboard.characterLimit = characterLimit;
        message.setKeyboardState = openKeyboard;
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	}

	public void RequestCloseKeyboard()
	{
		ToEngineMessage message = new ToEngineMessage();
        SetKeyboardState closeKeyboard = new SetKeyboardState();
        closeKeyboard.state = KeyboardDisplayState.Closed;
        // Closing clears the initial text and leaves characterLimit at whatever a new
        // SetKeyboardState holds.
        closeKeyboard.initialText = string.Empty;
        message.setKeyboardState = closeKeyboard;
		ExternalInterfaceMessageDispatcher.Dispatcher.SendMessage(message);
	}

	public event System.Action<string> OnKeyboardTextUpdated;
	public event System.Action OnKeyboardSubmit;
}
