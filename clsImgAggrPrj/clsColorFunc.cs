using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// colour table builder for plots
    public class clsColorFunc
    {
        public int ColorCount; // number of colours (PPV)
        public int[] m_arrColorIndex; // colour table (length = number of colours)
        public void createColorTable(int count, int start, clsColorInfo c1, clsColorInfo c2, clsColorInfo c3, clsColorInfo c4, emColorTableMode mode, bool reverse = false, bool option = false) => throw null; // build a colour table of count entries (spectrum / monochrome / custom) into m_arrColorIndex
        public clsColorInfo getColorInfo(int index) => throw null; // colour entry by index
    }
}
