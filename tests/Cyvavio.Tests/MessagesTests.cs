/*
 * Exercises the external-interface message layer in both directions. App messages are queued by
 * the dispatcher and packed to bytes, and engine messages are unpacked from bytes and handed to
 * the handlers subscribed to their tags. EngineSide exposes the dispatcher's queue length and
 * feeds it packed bytes, Packed writes several messages back to back into one buffer, and Cart
 * builds a one-item cartUpdated message. The tests cover round trips of non-ASCII strings,
 * dispatch by tag, skipping an unknown tag and the UTF-8 length limit on strings.
 */
using System.Collections.Generic;
using System.IO;
using Cyvavio.DriveEngine.ExternalInterface;
using Xunit;

namespace Cyvavio.Tests
{
    public class MessagesTests : PlayerTest
    {
        /// <summary>
        /// The app's dispatcher. The engine stand-in sends no messages of its own, so Deliver hands
        /// it the bytes the engine would write, read the way its ReceiveMessages reads them.
        /// </summary>
        class EngineSide : ExternalInterfaceMessageDispatcher
        {
            /// <summary>
            /// Reads the dispatcher's outgoing queue, so a test can check that Update emptied it.
            /// </summary>
            public int Pending { get { return _messages.Count; } }

            public void Deliver(byte[] bytes)
            {
                var stream = new MemoryStream(bytes);
                // Messages are read one after another until the buffer is used up. Each Unpack
                // must move the stream past its whole message, or the loop would never end.
                while (stream.Position < bytes.Length)
                {
                    var message = new FromEngineMessage();
                    message.Unpack(stream);
                    DispatchMessage(message);
                }
            }
        }

        /// <summary>
        /// Packs each message in turn into one stream, giving the back-to-back layout that Deliver
        /// reads.
        /// </summary>
        static byte[] Packed(params FromEngineMessage[] messages)
        {
            var stream = new MemoryStream();
            foreach (var m in messages)
                m.Pack(stream);
            return stream.ToArray();
        }

        static FromEngineMessage Cart(string sku, string name)
        {
            // A single row with quantity 2, whose row price is twice the unit price. The tests
            // read back its sku and formatted row price.
            var item = new CartItem(7, sku, 2, name, "$4.99", "USD", "4.99", "$9.98", "USD", "9.98");
            return new FromEngineMessage { cartUpdated = new CartUpdated(true, 0, "", new[] { item }, "9.98") };
        }

        [Fact]
        public void AppMessageGoesToTheEnginePackedAndUnpacksWhole()
        {
            var message = new ToEngineMessage
            {
                addMultipleCartItems = new AddMultipleCartItems(new[] { new CartItemUpdate(12, 3, "cap-\u00e9t\u00e9"), new CartItemUpdate(40, 1, "wheel") })
            };

            var dispatcher = new EngineSide();
            dispatcher.SendMessage(message);
            dispatcher.Update(); // packs the queue into the plug-in's ExternalInterfaceReceiveMessages
            // Zero pending shows that Update drained the queue.
            Assert.Equal(0, dispatcher.Pending);

            var stream = new MemoryStream();
            message.Pack(stream);
            var bytes = stream.ToArray();
            Assert.Equal(75, bytes[0]); // the wire number of addMultipleCartItems

            // Unpacking the packed bytes must give back the tag and every field, including the
            // accented sku, which takes more UTF-8 bytes than characters.
            var back = new ToEngineMessage(new MemoryStream(bytes));
            Assert.Equal(ToEngineMessage.Tag.addMultipleCartItems, back.GetTag());
            var updates = back.addMultipleCartItems.cartItemUpdates;
            Assert.Equal(2, updates.Length);
            Assert.Equal("cap-\u00e9t\u00e9", updates[0].sku);
            Assert.Equal((ushort)3, updates[0].quantity);
            Assert.Equal(40u, updates[1].itemId);
            Assert.Equal("wheel", updates[1].sku);
        }

        [Fact]
        public void EngineMessagesReachTheHandlersOfTheirTags()
        {
            var dispatcher = new EngineSide();
            var carts = new List<CartUpdated>();
            var texts = new List<string>();
            int stores = 0;
            // Each handler records only its own tag's payload. storeUpdated is subscribed but
            // never sent, so its count must stay zero.
            dispatcher.Subscribe(FromEngineMessage.Tag.cartUpdated, this, m => carts.Add(m.cartUpdated));
            dispatcher.Subscribe(FromEngineMessage.Tag.keyboardTextUpdated, this, m => texts.Add(m.keyboardTextUpdated.keyboardText));
            dispatcher.Subscribe(FromEngineMessage.Tag.storeUpdated, this, m => stores++);

            var keyboard = new FromEngineMessage { keyboardTextUpdated = new KeyboardTextUpdated("Zo\u00eb") };
            // Two messages share one buffer, which checks that Deliver finds the second right
            // after the first.
            var bytes = Packed(Cart("wheel-\u00e9", "Wheel"), keyboard);
            Assert.Equal(15, bytes[0]); // the wire number of cartUpdated
            dispatcher.Deliver(bytes);

            Assert.Single(carts);
            Assert.True(carts[0].success);
            Assert.Equal("wheel-\u00e9", carts[0].cartItems[0].sku);
            Assert.Equal("$9.98", carts[0].cartItems[0].formattedRowPrice);
            Assert.Equal("9.98", carts[0].subtotal);
            Assert.Equal(new[] { "Zo\u00eb" }, texts);
            Assert.Equal(0, stores);
        }

        [Fact]
        public void AnUnknownTagReadsNoPayloadAndReachesNoHandler()
        {
            var dispatcher = new EngineSide();
            var seen = new List<FromEngineMessage.Tag>();
            dispatcher.Subscribe(FromEngineMessage.Tag.cartUpdated, this, m => seen.Add(m.GetTag()));
            // Ping is subscribed too. Only cartUpdated in the result shows that the unknown byte
            // reached neither handler.
            dispatcher.Subscribe(FromEngineMessage.Tag.Ping, this, m => seen.Add(m.GetTag()));

            var cart = Packed(Cart("a", "b"));
            // One extra byte at the front holds the unknown tag, and the rest is a whole cart
            // message.
            var bytes = new byte[cart.Length + 1];
            bytes[0] = 0xF0; // no message has this number
            cart.CopyTo(bytes, 1);
            dispatcher.Deliver(bytes);

            // The next message is read from the byte right after the unknown one.
            Assert.Equal(new[] { FromEngineMessage.Tag.cartUpdated }, seen);
        }

        [Fact]
        public void StringsAreLimitedByTheirUtf8Length()
        {
            var update = new CartItemUpdate();
            update.sku = new string('\u00e9', 127); // 254 bytes fit the one-byte length
            Assert.Throws<System.ArgumentException>(() => update.sku = new string('\u00e9', 128)); // 256 bytes do not
            // The rejected assignment leaves the earlier 127-character value in place.
            Assert.Equal(127, update.sku.Length);
        }
    }
}
