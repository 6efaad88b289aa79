using System;
using System.Collections.Generic;
using System.Drawing;

namespace Flounder
{
    public struct stTabPageItem { public stTabPageItem(string sName, string sDisplay) { this.sName = sName; this.sDisplay = sDisplay; } public string sName; public string sDisplay; }
}
