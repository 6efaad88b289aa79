/*
 * Compares strings in natural order. Both are split into alternating runs of digits and
 * non-digits, and the runs are compared pairwise. Digit runs compare by numeric value and other
 * runs by ordinal comparison ignoring case. A full ordinal comparison breaks remaining ties.
 */
using System;
using System.Collections.Generic;

namespace clsImgAggrPrj
{
    /// <summary>
    /// natural-order string comparer: runs of digits compare by their number ("img2" before "img10"),
    /// other text compares without case.
    /// </summary>
    public class LogicalStringComparer : IComparer<string>
    {
        public int Compare(string a, string b)
        {
            // The same reference, including two nulls, is equal; a null sorts before any string.
            if (ReferenceEquals(a, b)) return 0;
            if (a == null) return -1;
            if (b == null) return 1;

            int ia = 0, ib = 0;
            while (ia < a.Length && ib < b.Length)
            {
                bool bDigitA = char.IsDigit(a[ia]);
                bool bDigitB = char.IsDigit(b[ib]);
                // Each run ends where a character switches between digit and non-digit.
                int ea = RunEnd(a, ia, bDigitA);
                int eb = RunEnd(b, ib, bDigitB);
                int iRet;
                if (bDigitA && bDigitB)
                {
                    iRet = CompareNumber(a.Substring(ia, ea - ia), b.Substring(ib, eb - ib));
                }
                else
                {
                    // Also used when one run is digits and the other is not, so a digit run sorts
                    // before a letter run, as '0' to '9' come before letters in code order.
                    iRet = string.Compare(a.Substring(ia, ea - ia), b.Substring(ib, eb - ib), StringComparison.OrdinalIgnoreCase);
                }
                if (iRet != 0) return iRet;
                ia = ea;
                ib = eb;
            }
            // If one string runs out first, it sorts first: "img" before "img2".
            if (ia < a.Length) return 1;
            if (ib < b.Length) return -1;
            // 同順位（大文字小文字、先頭ゼロの違いのみ）は文字コード順
            return string.CompareOrdinal(a, b);
        }

        private static int RunEnd(string s, int start, bool bDigit)
        {
            int i = start;
            while (i < s.Length && char.IsDigit(s[i]) == bDigit) i++;
            return i;
        }

        // 数字列を数値として比較（桁数に上限なし）
        private static int CompareNumber(string x, string y)
        {
            // Leading zeros are dropped and a longer number is larger. For example, "007" vs "10"
            // becomes "7" vs "10", and length 1 < 2 gives -1; "0" and "00" both become "" and
            // compare equal.
            x = x.TrimStart('0');
            y = y.TrimStart('0');
            if (x.Length != y.Length) return x.Length < y.Length ? -1 : 1;
            return string.CompareOrdinal(x, y);
        }
    }
}
