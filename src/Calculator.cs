/*
 * Prices container cases held past a start date under one tariff chosen at construction. Calc
 * checks that the rows' counts sum to the expected total. It then splits each row's days across
 * the tariff's tiers and writes the days and charge into columns 3 and 4.
 */
using System;
using System.Data;

namespace Calculator
{
    public class Calculator
    {

        /// <summary>
        /// These fields hold the Formula tables themselves, not copies, so writing through them
        /// changes the tables for every Calculator of that tariff.
        /// </summary>
        public CaseType[] CaseTypes;
        public int[, ,] CaseCost;

        private int Costs;

        public Calculator(Formula.TYPE type)
        {
            Formula.GetFormulas(type, out CaseTypes, out CaseCost, out Costs);
        }

        public double Calc(DateTime aDate, int cases, int fDuration, DataTable dTable)
        {
            if (!CheckConsistent(cases, dTable)) throw new InconsistentCaseNumException();
            double total = 0;
            foreach (DataRow dRow in dTable.Rows)
            {

                int typeNo, count;
                count = int.Parse(dRow[1].ToString());
                typeNo = int.Parse(dRow[0].ToString());
                TimeSpan days = DateTime.Parse(dRow[2].ToString()) - aDate;
                double daysLeft = days.TotalDays;

                double itotal = 0;

                dRow[3] = daysLeft;

                // Example on Normal type 0, fDuration 5, 35 days, count 2: tier 0 takes
                // max(5,10)=10 days at rate 0, leaving 25 days. Tier 1 takes 10 days at 5, giving
                // 100. Tier 2 takes 15 days at 10, giving 300. daysLeft then reaches 0 and the
                // loop stops, so itotal is 400. Tier 0 is not capped by daysLeft, and the last
                // tier takes all the days that remain.
                for (int x = 0; x < Costs && daysLeft > 0; x++)
                {
                    double days2Use = 0;
                    if (x == 0)
                        days2Use = fDuration > CaseCost[typeNo, x, 0] ? fDuration : CaseCost[typeNo, x, 0];
                    else if (x == Costs - 1)
                        days2Use = daysLeft;
                    else
                        days2Use = daysLeft > CaseCost[typeNo, x, 0] ? CaseCost[typeNo, x, 0] : daysLeft;
                    itotal += days2Use * CaseCost[typeNo, x, 1] * count;
                    daysLeft -= days2Use;
                }

                dRow[4] = itotal.ToString("N");
                total += itotal;
            }
            return total;
        }

        private static bool CheckConsistent(int cases, DataTable dTable)
        {
            int tcase = 0;
            foreach (DataRow dRow in dTable.Rows)
                tcase += int.Parse(dRow[1].ToString());

            return tcase == cases;
        }
    }

    public class InconsistentCaseNumException : Exception
    {
        public InconsistentCaseNumException():base() {}
    }
}
