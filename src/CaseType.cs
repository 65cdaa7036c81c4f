/*
 * Pairs a display name with a type number. In Formula the numbers run from 0 in the same order as
 * the rows of each cost table.
 */
using System;

namespace Calculator
{
    public struct CaseType
    {
        private string DName;
        private int TNo;

        public CaseType(string dname, int no)
        {
            DName = dname;
            TNo = no;
        }

        public string DisplayName
        {
            get { return DName; }
        }

        public int TypeNo
        {
            get { return TNo; }
        }

        public override string ToString()
        {
            return "Case Type: " + TNo + " " + DName;
        }
    }
}
