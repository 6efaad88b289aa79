/*
 * Declares two private nested enums naming this control's category columns and row kinds, numbered
 * from zero.
 */
using System.Windows.Forms;

namespace Flounder
{
    public partial class uclSub2Control : UserControl
    {
        enum emCategoryColumn
        {
            Category, Button, FileNum, CounterFile, I0, I1, Average, Transmittance
        }
        enum emCategoryRow
        {
            /// <summary>
            /// Count has value 5, one past Sample.
            /// </summary>
            Dark, Air, Cell, Background, Sample, Count
        }
    }
}
