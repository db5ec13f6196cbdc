/*
 * Moves messages between the UI and the native engine through one shared static Dispatcher. Each
 * Update first copies the engine's outgoing bytes into a pinned buffer, unpacks them as
 * FromEngineMessage values and hands each one to the subscribers for its tag. It then packs every
 * queued ToEngineMessage into one stream and passes that stream to the engine. Messages that
 * callbacks queue during the receive step are sent in the same Update.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Cyvavio.DriveEngine.ExternalInterface;

/// <summary>
/// The purpose of this class is to serialize 'Message's.
/// It batches the items in to single blocks of bytes and
/// transmits them on Update. It also is responsible for
/// re-constructing items from byte stream.
/// </summary>
public class ExternalInterfaceMessageDispatcher : MessageDispatcher<FromEngineMessage, ToEngineMessage, FromEngineMessage.Tag>
{
    /// <summary>
    /// Receive buffer of 1024 * 128 = 131072 bytes, fixed for the dispatcher's lifetime.
    /// </summary>
    const uint kBufferToUiSize = 1024 * 128;
    readonly byte[]      bytes;
    GCHandle bufferHandle;
    GCHandle bufferSizeHandle;

    public static ExternalInterfaceMessageDispatcher Dispatcher = new ExternalInterfaceMessageDispatcher();
    [DllImport("DriveEngine")]
    static extern uint ExternalInterfaceSendMessages(IntPtr bytes, IntPtr len);

    [DllImport("DriveEngine")]
    static extern void ExternalInterfaceReceiveMessages(byte[] bytes, UIntPtr len);

    public ExternalInterfaceMessageDispatcher()
    {
      bytes = new byte[kBufferToUiSize];
      // Pinned so that native code can be given stable addresses. The size handle pins a boxed
      // copy of the uint capacity.
      bufferHandle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
      bufferSizeHandle = GCHandle.Alloc(kBufferToUiSize, GCHandleType.Pinned);
      // DispatchMessage in the base class reads this to find each message's tag.
      TagForMessage = (message) => message.GetTag();
    }
    ~ExternalInterfaceMessageDispatcher()
    {
      bufferHandle.Free();
      bufferSizeHandle.Free();
    }

    public override void Update()
    {
        ReceiveMessages();
        SendMessages();
    }

    private void ReceiveMessages()
    {
        // The native call fills the buffer and returns how many bytes it wrote; parsing stops at
        // that count, not at the end of the array.
        var numBytes = ExternalInterfaceSendMessages(bufferHandle.AddrOfPinnedObject(), bufferSizeHandle.AddrOfPinnedObject());
        var stream = new MemoryStream(bytes);
        while (stream.Position < numBytes)
        {
          var message = new FromEngineMessage();
          message.Unpack(stream);
          // An unreadable message ends the loop, and any bytes after it in this batch are dropped.
          if (message.GetTag() == FromEngineMessage.Tag.INVALID)
          {
            DAS.Error("MessageDispatcher.ReceiveMessages", "error reading incoming buffer");
            break;
          }

          DAS.Debug("MessageDispatcher.ReceiveMessages", "Tag= " + message.GetTag().ToString() +
            " value= " + message.ToString());

          DispatchMessage(message);
        }
    }

    private void SendMessages()
    {
        if (_messages.Count > 0)
        {
          DAS.Debug("MessageDispatcher.SendMessages", string.Format("{0}", _messages.Count));

          var writeStream = new MemoryStream();
          for (int i = 0; i < _messages.Count; i++)
          {
            var message = _messages[i];
            DAS.Debug("MessageDispatcher.SendMessages", "Tag= " + message.GetTag().ToString() +
              " value= " + message.ToString());
            message.Pack(writeStream);
          }
          // GetBuffer returns the stream's whole backing array, which may be longer than the data,
          // so the written length is passed separately.
          ExternalInterfaceReceiveMessages(writeStream.GetBuffer(), new UIntPtr((uint)writeStream.Length));
          _messages.Clear();
        }
    }
}
