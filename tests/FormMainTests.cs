/*
 * Tests FormMain end to end through its controls. Each test gets a new form, shown in the
 * constructor and disposed afterwards. It sets inputs by control Name, presses buttons with
 * PerformClick, and reads results back from text boxes and the grid's DetailTable. Grid editing is
 * driven by moving CurrentCell, which makes the grid call the column styles' Edit and Commit, and
 * by setting the hosted combo or picker directly. Parallel runs are turned off for the assembly
 * because FormMain keeps its carrier type in a static field that all forms share.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calculator.Tests
{
    /// <summary>
    /// Drives FormMain as Main creates it: a shown form, its controls by Name, the detail table
    /// through GridDetail's DataSource.
    /// </summary>
    public class FormMainTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so no test sees another's form.
        /// </summary>
        readonly FormMain form = new FormMain();
        readonly DateTime arrival = new DateTime(2024, 1, 1);

        public FormMainTests()
        {
            form.Show();
        }

        public void Dispose()
        {
            // FormMain.type is static: back to 其他, so no carrier leaks into the next test.
            Find<RadioButton>("RBtnOther").Checked = true;
            form.Dispose();
        }

        T Find<T>(string name) where T : Control
        {
            // Searches nested controls too. Indexing [0] throws when no control has the name, and
            // the cast throws when the control has another type.
            return (T)form.Controls.Find(name, true)[0];
        }

        string Text(string name)
        {
            return Find<Control>(name).Text;
        }

        void SetText(string name, string text)
        {
            Find<Control>(name).Text = text;
        }

        DataGrid Grid
        {
            get { return Find<DataGrid>("GridDetail"); }
        }

        DataTable Table
        {
            get { return ((DataSet)Grid.DataSource).Tables["DetailTable"]; }
        }

        DataGridColumnStyle Column(string mappingName)
        {
            return Grid.TableStyles[0].GridColumnStyles[mappingName];
        }

        DataGridComboBox EditingCombo()
        {
            // Single throws unless exactly one hosted combo is visible, that is, unless a combo
            // cell is in edit.
            return Grid.Controls.OfType<DataGridComboBox>().Single(c => c.Visible);
        }

        void Arrive(string cases, bool firstDayCounts)
        {
            Find<DateTimePicker>("TxtArrival").Value = arrival;
            SetText("TxtCases", cases);
            Find<CheckBox>("ChkFDateIncl").Checked = firstDayCounts;
        }

        void Calc()
        {
            Find<Button>("BtnCalc").PerformClick();
        }

        static string N(double amount)
        {
            // Amounts are compared as text in the same "N" format the form writes, so the expected
            // values follow the current culture.
            return amount.ToString("N");
        }

        [Fact]
        public void Calc_Other_ChargesEachLineAndFillsBothTotals()
        {
            Arrive("5", false);
            Find<CheckBox>("chkSpecialDays").Checked = true;
            SetText("TxtFreeDays", "8");
            SetText("TxtDiscount", "90");
            // 1-干货箱20' keeps its 10 free days; 6-冷藏/罐箱等特殊用途箱20' gets 8 instead of 4.
            Table.Rows.Add(0, 2, arrival.AddDays(45));
            Table.Rows.Add(5, 3, arrival.AddDays(30));

            Calc();

            // 2 × (10×5 + 20×10 + 5×20) = 700 and 3 × (6×20 + 10×35 + 6×70) = 2670.
            Assert.Equal(45, Table.Rows[0]["Dates"]);
            Assert.Equal(N(700), Table.Rows[0]["Amount"]);
            Assert.Equal(30, Table.Rows[1]["Dates"]);
            Assert.Equal(N(2670), Table.Rows[1]["Amount"]);
            // 700 + 2670 = 3370 before the discount.
            Assert.Equal(N(3370), Text("TxtBAmtUS"));
            // The total is multiplied by TxtBRate's default of 8.15.
            Assert.Equal(N(3370 * 8.15), Text("TxtBAmtRMB"));
            // A discount of 90 leaves 90 percent: 3370 × 0.9 = 3033.
            Assert.Equal(N(3033), Text("TxtAmtUS"));
            Assert.Equal(N(3033 * 8.15), Text("TxtAmtRMB"));
        }

        [Fact]
        public void Calc_FirstDayCounted_AddsTheArrivalDay()
        {
            Arrive("1", false);
            Table.Rows.Add(0, 1, arrival.AddDays(12));

            Calc();
            // With the first day not counted, 12 days against 10 free leave 2 charged days at 5,
            // which is 10.
            Assert.Equal(12, Table.Rows[0]["Dates"]);
            Assert.Equal(N(10), Text("TxtBAmtUS"));

            Find<CheckBox>("ChkFDateIncl").Checked = true;
            Calc();
            // Counting the arrival day makes 13 days, so 3 charged days at 5 give 15.
            Assert.Equal(13, Table.Rows[0]["Dates"]);
            Assert.Equal(N(15), Text("TxtBAmtUS"));
        }

        [Fact]
        public void Carriers_MaerskChargesRmbWithoutRate_MscUsesItsOwnTariff()
        {
            Find<RadioButton>("RBtnMsk").Checked = true;
            Arrive("1", false);
            SetText("TxtDiscount", "50");
            Table.Rows.Add(1, 1, arrival.AddDays(40));

            Calc();

            // 2-干货柜40': 7 free, 3×90 + 5×90 + 5×270 + 10×270, then 10×540 in the open tier.
            Assert.Equal("小计(RMB)", Column("Amount").HeaderText);
            Assert.Equal(N(10170), Table.Rows[0]["Amount"]);
            Assert.Equal(N(10170), Text("TxtBAmtRMB"));
            // A discount of 50 halves 10170 to 5085.
            Assert.Equal(N(5085), Text("TxtAmtRMB"));
            // Under the RBtnMsk carrier every USD and rate field and its label is hidden.
            foreach (string name in new[] { "TxtBAmtUS", "TxtBRate", "TxtRate", "TxtAmtUS", "LblAmtUS", "LblBAmtUS", "LblBRate", "LblRate" })
                Assert.False(Find<Control>(name).Visible, name);

            Find<RadioButton>("RBtnMsc").Checked = true;
            Table.Rows.Add(5, 1, arrival.AddDays(40));
            Calc();

            // 6-冷藏箱20': 4 free, 10×50, then 26×75.
            Assert.Equal("小计(USD)", Column("Amount").HeaderText);
            // After switching to RBtnMsc, the USD fields are back and the RMB total is again the
            // USD total times 8.15.
            Assert.Equal(N(2450), Text("TxtBAmtUS"));
            Assert.Equal(N(2450 * 8.15), Text("TxtBAmtRMB"));
            Assert.True(Find<Control>("TxtBAmtUS").Visible);
        }

        [Fact]
        public void TypeColumn_ShowsTheCarriersNames_AndWritesThePickedTypeNo()
        {
            Find<RadioButton>("RBtnMsk").Checked = true;
            Arrive("1", false);

            // The pick on the grid's blank line adds the line.
            Grid.Select();
            EditingCombo().SelectedIndex = 2;
            // Leaving the row makes the grid call Commit, which adds the row and stores the picked
            // item's value.
            Grid.CurrentCell = new DataGridCell(0, 1);
            Assert.Equal(1, Table.Rows.Count);
            Assert.Equal(2, Table.Rows[0]["Type"]);

            Grid.CurrentCell = new DataGridCell(0, 0);
            // Re-entering the cell loads the stored 2 into the combo, which shows that item's
            // text.
            Assert.Equal("3-超高柜40'", EditingCombo().Text);

            Table.Rows[0]["Number"] = 1;
            Table.Rows[0]["Return Date"] = arrival.AddDays(10);
            Calc();
            // MAERSK's third row: 7 free days, then 3×120.
            Assert.Equal(N(360), Text("TxtBAmtRMB"));
        }

        [Fact]
        public void DateColumn_WritesThePickedDate_AndResetsOneBeforeArrival()
        {
            Arrive("1", false);
            DateTimePicker picker = ((DataGridTimePickerColumn)Column("Return Date")).customDateTimePicker1;

            // Passing through the blank line's date cell adds no line; a date picked there stays.
            Grid.CurrentCell = new DataGridCell(0, 2);
            Grid.CurrentCell = new DataGridCell(0, 1);
            Assert.Equal(0, Table.Rows.Count);
            Grid.CurrentCell = new DataGridCell(0, 2);
            picker.Value = arrival.AddDays(25);
            // Moving to another column commits the picked date.
            Grid.CurrentCell = new DataGridCell(1, 2);
            Assert.Equal(arrival.AddDays(25), Table.Rows[0]["Return Date"]);

            Table.Rows[0]["Number"] = 1;
            Calc();
            Assert.Equal(25, Table.Rows[0]["Dates"]);

            Grid.CurrentCell = new DataGridCell(0, 2);
            picker.Value = arrival.AddDays(-5);
            // The test expects a date before arrival to be put back to the arrival date in the
            // picker itself.
            Assert.Equal(arrival, picker.Value);
            Grid.CurrentCell = new DataGridCell(0, 1);
            // The reset arrival date, not the date typed before arrival, is what gets committed.
            Assert.Equal(arrival, Table.Rows[0]["Return Date"]);
        }

        [Fact]
        public void InputChecks_FallBackAsNumCheckSays()
        {
            SetText("TxtDiscount", "abc");
            // Text that is not a number falls back to a discount of 100.
            Assert.Equal("100", Text("TxtDiscount"));

            SetText("TxtBRate", "x");
            Assert.Equal(8.15.ToString(), Text("TxtBRate"));
            SetText("TxtBRate", "7.5");
            // TxtRate follows TxtBRate as it is typed.
            Assert.Equal("7.5", Text("TxtRate"));

            SetText("TxtCases", "x");
            Assert.Equal("0", Text("TxtCases"));
            TextBox count = ((DataGridTextBoxColumn)Column("Number")).TextBox;
            count.Text = "x";
            // The grid's count cell falls back to "0", as TxtCases does.
            Assert.Equal("0", count.Text);

            Find<CheckBox>("chkSpecialDays").Checked = true;
            SetText("TxtFreeDays", "x");
            // Free days fall back to empty rather than to "0".
            Assert.Equal("", Text("TxtFreeDays"));

            // Counts and free days are read as whole numbers, so a decimal falls back too.
            SetText("TxtCases", "2.5");
            Assert.Equal("0", Text("TxtCases"));
            count.Text = "2.5";
            Assert.Equal("0", count.Text);
            SetText("TxtFreeDays", "2.5");
            Assert.Equal("", Text("TxtFreeDays"));

            // A cleared rate is put back to the default when 计算 reads it.
            SetText("TxtBRate", "");
            Calc();
            Assert.Equal(8.15.ToString(), Text("TxtBRate"));
        }

        [Fact]
        public void Reset_RestoresTheDefaultsAndEmptiesTheGrid()
        {
            Arrive("1", true);
            Find<CheckBox>("chkSpecialDays").Checked = true;
            SetText("TxtFreeDays", "20");
            SetText("TxtDiscount", "80");
            SetText("TxtBRate", "7");
            Table.Rows.Add(0, 1, arrival.AddDays(60));
            Calc();

            // BtnReset is pressed after a calculation, so every field checked below has moved away
            // from its default.
            Find<Button>("BtnReset").PerformClick();

            // Only the date is compared, because the picker's time part can differ.
            Assert.Equal(DateTime.Today, Find<DateTimePicker>("TxtArrival").Value.Date);
            Assert.Equal("0", Text("TxtCases"));
            Assert.False(Find<CheckBox>("chkSpecialDays").Checked);
            Assert.False(Find<Control>("TxtFreeDays").Enabled);
            Assert.Equal("", Text("TxtFreeDays"));
            Assert.False(Find<CheckBox>("ChkFDateIncl").Checked);
            Assert.Equal("100", Text("TxtDiscount"));
            Assert.Equal(8.15.ToString(), Text("TxtBRate"));
            Assert.Equal(8.15.ToString(), Text("TxtRate"));
            foreach (string name in new[] { "TxtBAmtUS", "TxtBAmtRMB", "TxtAmtUS", "TxtAmtRMB" })
                Assert.Equal("0.00", Text(name));
            // Reset also removes the calculated line from the detail table.
            Assert.Equal(0, Table.Rows.Count);
        }
    }
}
