namespace Cyvavio.Audio
{
  // A callback function to process recieved messages
  public delegate void CallbackHandler(Cyvavio.AudioEngine.Multiplexer.AudioCallbackInfo callbackInfo);
}
