using System.Collections.Generic;
using clsImgAggrPrj;
using Xunit;

namespace Tests
{
    public class CommonUtilTests
    {
        // the order of the files dropped on Sub_1, Sub_3 and PointPickViewer (their IDs); the job tests' names sort
        // the same either way
        [Fact]
        public void SortList_NumbersInNames_NaturalOrder()
        {
            List<string> lst = new List<string>();
            string sErr = "";
            Assert.True(clsCommonUtil.sortList(new[] { "img10.dat", "IMG2.dat", "img1.dat", "img02b.dat", "a.dat" }, ref lst, ref sErr));
            Assert.Equal(new[] { "a.dat", "img1.dat", "IMG2.dat", "img02b.dat", "img10.dat" }, lst);
        }
    }
}
