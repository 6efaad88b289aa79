using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace clsImgAggrPrj
{
    /// set of counter channels (name -> value) for one file or an average
    public class clsCounterCh
    {
        public clsCounterCh(clsCounterCh source) { } // copy constructor
        public int ChCount;
        public stChCount GetCh(int index) => throw null; // channel by index or by column name (default stChCount if absent)
        public stChCount GetCh(string colName) => throw null; // channel by index or by column name (default stChCount if absent)
        public stChCount[] GetChAll() => throw null; // all channels
        public void SetCh(string name, double value) => throw null; // add/replace a channel value
    }
}
