/*
 * Pairs an information code with the file path it concerns; SumFile adds one for each file whose
 * factor is negative.
 */
using System.Collections.Generic; //List

namespace Flounder
{
    public struct stErrItem
    {
        public emInformationMode ErrType;
        public string File;

        public stErrItem(emInformationMode emType, string sFile)
        {
            ErrType = emType;
            File = sFile;
        }
    }
}
