using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// one counter channel value
    public struct stChCount
    {
        public stChCount(string colName, double value) { } // channel value
        public stChCount(string colName, double value, double valueSubDark) { } // channel value and dark-subtracted value
        public double dCh; // counter value
        public double dChSubDark; // counter value minus dark
        public string sColName; // counter column name
    }
}
