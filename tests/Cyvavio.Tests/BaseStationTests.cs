/*
 * Round-trips base station messages through Pack and the stream-reading constructors. Each test
 * checks that Size predicts the bytes written and that a reader stops exactly at the end of its
 * own message. It also checks how a nested SDK message, an unknown tag and the list length
 * prefixes read back.
 */
using System;
using System.IO;
using BaseStation;
using Xunit;

namespace Cyvavio.Tests
{
    /// <summary>
    /// Each test packs into memory and reads the bytes back, so the expected values can be compared
    /// with the decoded ones.
    /// </summary>
    public class BaseStationTests
    {
        /// <summary>
        /// Runs a Pack method against a fresh MemoryStream and rewinds it to position 0. The
        /// reading constructor that follows then starts at the first byte written, and
        /// stream.Length is the packed size.
        /// </summary>
        static MemoryStream Packed(Action<BinaryWriter> pack)
        {
            var stream = new MemoryStream();
            pack(new BinaryWriter(stream));
            stream.Position = 0;
            return stream;
        }

        [Fact]
        public void PlayerGameStateWithTrackersAndMedalsReadsBackWhatWentIn()
        {
            var sent = new SavedPlayerGameState(3, 2, 1, 12.5f, 80, new[] { 1.5f, 0f, 7.25f },
                new[] { new SavedPlayerMedal { medalId = 11, count = 2 }, new SavedPlayerMedal { medalId = 40, count = 1 } }, true);

            var stream = Packed(sent.Pack);
            Assert.Equal(sent.Size, stream.Length);
            var got = new SavedPlayerGameState(stream);

            // Position equal to Length shows the reader consumed every packed byte and no more,
            // the same count that Size reported.
            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(new object[] { (byte)3, 2, 1, 12.5f, (byte)80, true },
                         new object[] { got.playerId, got.rank, got.teamRank, got.teamScore, got.playerProgress, got.isKing });
            Assert.Equal(new[] { 1.5f, 0f, 7.25f }, got.trackers);
            Assert.Equal(new[] { 11, 2, 40, 1 }, new int[] { got.medals[0].medalId, got.medals[0].count, got.medals[1].medalId, got.medals[1].count });
            Assert.Equal(sent, got);
        }

        [Fact]
        public void ScriptNotificationArrivesThroughBaseStationMessageAsTheSdkPanelReadsIt()
        {
            // The SDK panels send and receive SdkMessageContents inside a BsMessageContents.
            var contents = new SdkMessageContents();
            contents.notification = new SdkNotification { scriptNotification = new SdkScriptNotification(7, EScriptNotificationType.Completed, "lap done") };
            var bs = new BsMessageContents { sdkMessage = new SdkMessage(contents) };
            var sent = new BaseStation.Clad.BsMessage(2, 0, bs);

            var stream = Packed(sent.Pack);
            Assert.Equal(sent.Size, stream.Length);
            var got = new BaseStation.Clad.BsMessage(stream);

            Assert.Equal(2, got.source);
            Assert.Equal(BsMessageContents.Tag.sdkMessage, got.msg.GetTag());
            SdkMessageContents gotContents = got.msg.sdkMessage.messageContents;
            Assert.Equal(SdkMessageContents.Tag.notification, gotContents.GetTag());
            Assert.Equal(SdkNotification.Tag.scriptNotification, gotContents.notification.GetTag());
            SdkScriptNotification note = gotContents.notification.scriptNotification;
            Assert.Equal((ushort)7, note.scriptToken);
            Assert.Equal(EScriptNotificationType.Completed, note.notificationType);
            Assert.Equal("lap done", note.notification);
        }

        [Fact]
        public void UnknownTagReadsOnlyItsByteSoTheNextMessageStillReads()
        {
            // A tag byte of 200 is written straight before a packed KillMessage. The second read
            // lines up only if reading the unknown tag took exactly one byte.
            var stream = Packed(w => { w.Write((byte)200); new KillMessage(4, 9).Pack(w); });

            var unknown = new BsMessageContents(new BinaryReader(stream));
            Assert.Equal((BsMessageContents.Tag)200, unknown.GetTag());
            Assert.Equal(1, unknown.Size);
            // A contents read with an unknown tag holds no member, so asking for sdkMessage throws
            // instead of returning a default.
            Assert.Throws<InvalidOperationException>(() => unknown.sdkMessage);

            var next = new KillMessage(stream);
            Assert.Equal(new[] { 4, 9 }, new int[] { next.playerId, next.numKills });
        }

        [Fact]
        public void TrackersTakeAOneByteLengthAndMedalsATwoByteLength()
        {
            var state = new SavedPlayerGameState();
            // Trackers carry a one-byte count, so 256 entries, one past 255, are refused when
            // assigned.
            Assert.Throws<ArgumentException>(() => state.trackers = new float[256]);

            // 256 medals pass because their count has two bytes. Each medal's medalId is its
            // index, so reading 255 back at the last slot shows the order held.
            var medals = new SavedPlayerMedal[256];
            for (int i = 0; i < medals.Length; i++) medals[i] = new SavedPlayerMedal { medalId = (ushort)i };
            state.medals = medals;
            var stream = Packed(state.Pack);
            Assert.Equal(state.Size, stream.Length);

            var got = new SavedPlayerGameState(stream);
            // Trackers never assigned come back as an empty array after the round trip.
            Assert.Empty(got.trackers);
            Assert.Equal(256, got.medals.Length);
            Assert.Equal(255, got.medals[255].medalId);
        }
    }
}
