/*
 * Tests Calculator.Calc directly against a table laid out like the form's detail table. A fixed
 * arrival date makes each return date a known day offset. One test checks that days inside the
 * special period and a return before arrival cost nothing, while Dates and Amount are still filled
 * in. The other checks that a case count that does not match the lines throws and leaves Amount
 * untouched.
 */
using System;
using System.Data;
using Xunit;

namespace Calculator.Tests
{
    public class CalculatorTests
    {
        /// <summary>
        /// A fixed date, so AddDays(n) gives a line of exactly n days.
        /// </summary>
        readonly DateTime arrival = new DateTime(2024, 1, 1);

        /// <summary>
        /// The detail table's columns in FormMain's order: type, count, return date, days, amount.
        /// </summary>
        static DataTable Table()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Type", typeof(Int32));
            table.Columns.Add("Number", typeof(Int32));
            table.Columns.Add("Return Date", typeof(DateTime));
            table.Columns.Add("Dates", typeof(Int32));
            // The "0.00" default is what lets the second test see that no amount was written.
            table.Columns.Add("Amount", typeof(String)).DefaultValue = "0.00";
            return table;
        }

        [Fact]
        public void Calc_ChargesNothingWithinTheSpecialPeriodOrForAReturnBeforeArrival()
        {
            DataTable table = Table();
            // 15 days lie past the tariff's 10 free days but inside the special 20.
            table.Rows.Add(0, 1, arrival.AddDays(15));
            table.Rows.Add(0, 1, arrival.AddDays(-3));

            // The case count of 2 equals the lines' counts, 1 + 1, unlike the mismatch in the next
            // test.
            double total = new Calculator(Formula.TYPE.Normal).Calc(arrival, 2, 20, table);

            Assert.Equal(0, total);
            Assert.Equal(15, table.Rows[0]["Dates"]);
            Assert.Equal(-3, table.Rows[1]["Dates"]);
            // The written zero uses the "N" format of the current culture, not the column's "0.00"
            // default.
            Assert.Equal((0.0).ToString("N"), table.Rows[1]["Amount"]);
        }

        [Fact]
        public void Calc_CaseCountMismatch_ThrowsBeforeAnyLineIsCharged()
        {
            DataTable table = Table();
            table.Rows.Add(0, 2, arrival.AddDays(30));

            // 3 cases are declared, but the single line holds 2.
            Assert.Throws<InconsistentCaseNumException>(() => new Calculator(Formula.TYPE.Normal).Calc(arrival, 3, -1, table));
            Assert.Equal("0.00", table.Rows[0]["Amount"]);
        }
    }
}
