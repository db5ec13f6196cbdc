using System;
using System.IO;
using BaseStation;
using Xunit;

namespace Cyvavio.Tests
{
    public class BaseStationTests
    {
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

            Assert.Equal(stream.Length, stream.Position);
            Assert.Equal(new object[] { (byte)3, 2, 1, 12.5f, (byte)80, true },
                         new object[] { got.playerId, got.rank, got.teamRank, got.teamScore, got.playerProgress, got.isKing });
            Assert.Equal(new[] { 1.5f, 0f, 7.25f }, got.trackers);
            Assert.Equal(new[] { 11, 2, 40, 1 }, new int[] { got.medals[0].medalId, got.medals[0].count, got.medals[1].medalId, got.medals[1].count });
            Assert.Equal(sent, got);
        }

        [Fact]
        public void TrackersTakeAOneByteLengthAndMedalsATwoByteLength()
        {
            var state = new SavedPlayerGameState();
            Assert.Throws<ArgumentException>(() => state.trackers = new float[256]);

            var medals = new SavedPlayerMedal[256];
            for (int i = 0; i < medals.Length; i++) medals[i] = new SavedPlayerMedal { medalId = (ushort)i };
            state.medals = medals;
            var stream = Packed(state.Pack);
            Assert.Equal(state.Size, stream.Length);

            var got = new SavedPlayerGameState(stream);
            Assert.Empty(got.trackers);
            Assert.Equal(256, got.medals.Length);
            Assert.Equal(255, got.medals[255].medalId);
        }
    }
}
