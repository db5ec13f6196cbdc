using System.IO;
using System.Linq;
using Cyvavio.DriveEngine.ExternalInterface;
using Cyvavio.DriveEngine.ExternalInterface.MetaGame;
using Xunit;

namespace Cyvavio.Tests
{
    public class HomeTests : PlayerTest
    {
        /// <summary>The app's dispatcher, handed what the engine would write.</summary>
        class EngineSide : ExternalInterfaceMessageDispatcher
        {
            public void Deliver(FromEngineMessage message)
            {
                var stream = new MemoryStream();
                message.Pack(stream);
                stream.Position = 0;
                var read = new FromEngineMessage();
                read.Unpack(stream);
                DispatchMessage(read);
            }
        }

        static Medal NewMedal(ushort id, ushort sortOrder, uint reward, bool enabled)
        {
            return new Medal(id, sortOrder, 0, reward, false, enabled, "medal" + id, "img" + id, "");
        }

        [Fact]
        public void MedalsFromTheEngineAreSortedWithoutDisabledOnesAndResultsKeepOnlyKnownMedals()
        {
            var engine = new EngineSide();
            var appDispatcher = ExternalInterfaceMessageDispatcher.Dispatcher;
            ExternalInterfaceMessageDispatcher.Dispatcher = engine;
            try
            {
                MedalType.RefreshMedalTypes();
                Assert.False(MedalType.IsDataRequestCompleted);

                var medals = new[] { NewMedal(501, 3, 30, true), NewMedal(502, 1, 10, true), NewMedal(503, 2, 20, false) };
                engine.Deliver(new FromEngineMessage { updateMedals = new UpdateMedals(medals) });

                Assert.True(MedalType.IsDataRequestCompleted);
                var mine = MedalType.GetSortedMedalList().Where(m => m.MedalId >= 501 && m.MedalId <= 503).Select(m => m.MedalId);
                Assert.Equal(new uint[] { 502, 501 }, mine);
                Assert.Null(MedalType.GetMedalType(503));

                // A result names medals by id with their counts; a disabled or unknown id is left out.
                var list = MedalType.GetListFromArrays(new uint[] { 501, 503, 999, 502 }, new uint[] { 2, 1, 1, 4 }, 4);
                Assert.Equal(new uint[] { 501, 502 }, list.Select(d => d.Type.MedalId));
                Assert.Equal(new uint[] { 2, 4 }, list.Select(d => d.Count));
            }
            finally
            {
                ExternalInterfaceMessageDispatcher.Dispatcher = appDispatcher;
            }
        }
    }
}
