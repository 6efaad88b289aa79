extern alias PPV;
using Xunit;

namespace Tests
{
    public class PlotDataTests
    {
        [Fact]
        public void StIntRange_MinMax_ReadStartLast()
        {
            var r = new PPV::PointPickViewer.stIntRange(3, 9);
            Assert.Equal(3, r.Min);
            Assert.Equal(9, r.Max);
        }
    }
}
