/*
 * Shows a coded row value as the matching text from a bound list, and edits it with a drop-down
 * laid over the grid cell. The column owns one hidden DataGridComboBox, which becomes a child of
 * the grid when the column joins it. DataSource, DisplayMember and ValueMember pass straight
 * through to that combo. Edit loads the row's value into the combo and shows it, a user pick flags
 * the edit and tells the grid, and Commit writes SelectedValue back only when that flag is set.
 * Paint reads only the combo's list, not the control, to find each row's text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Calculator
{
    /// <summary>
    /// Grid column that shows the DisplayMember text of the list item whose ValueMember equals the
    /// row's value, and edits it with a drop-down list over the cell.
    /// </summary>
    public class DataGridComboBoxColumnStyle : DataGridColumnStyle
    {
        /// <summary>
        /// One editor serves the whole column, and Edit moves it to the current cell, so only one
        /// cell is edited at a time.
        /// </summary>
        private DataGridComboBox comboBox = new DataGridComboBox();
        /// <summary>
        /// Set only by a pick made while the combo is shown; Commit and Abort clear it, and Commit
        /// skips the write while it is false.
        /// </summary>
        private bool isEditing;

        public DataGridComboBoxColumnStyle() : base()
        {
            // DropDownList lets the user pick only from the list, so no typed text can fail to
            // match an item.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.Visible = false;
            comboBox.SelectedIndexChanged += new EventHandler(ComboBox_SelectedIndexChanged);
        }

        public object DataSource
        {
            get { return comboBox.DataSource; }
            set { comboBox.DataSource = value; }
        }

        public string DisplayMember
        {
            get { return comboBox.DisplayMember; }
            set { comboBox.DisplayMember = value; }
        }

        public string ValueMember
        {
            get { return comboBox.ValueMember; }
            set { comboBox.ValueMember = value; }
        }

        private void ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Binding the list selects its first item too, which is no pick.
            if (!comboBox.Visible)
                return;
            // ColumnStartedEditing marks the cell as edited, so the grid calls Commit when the
            // user leaves it.
            isEditing = true;
            ColumnStartedEditing(comboBox);
        }

        protected override void Abort(int rowNum)
        {
            isEditing = false;
            comboBox.Hide();
            Invalidate();
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // Hidden before the flag check, so the combo leaves the cell even when nothing was
            // picked and Commit returns early.
            comboBox.Hide();
            if (!isEditing)
                return true;
            isEditing = false;
            // The grid's blank last line may not be in the list yet.
            if (rowNum == dataSource.Count)
                dataSource.AddNew();
            // The picked item's ValueMember value is stored, not its display text; for example,
            // picking the item whose ValueMember is 2 writes 2 into the row.
            SetColumnValueAtRow(dataSource, rowNum, comboBox.SelectedValue);
            // Ending the row's edit keeps a line picked on the grid's blank last line.
            dataSource.EndCurrentEdit();
            Invalidate();
            return true;
        }

        protected override void ConcedeFocus()
        {
            comboBox.Hide();
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            // Set while the combo is still hidden, so the SelectedIndexChanged this raises hits
            // the Visible guard and is not taken as a pick. Showing the combo first would mark a
            // cell as edited just by entering it.
            comboBox.SelectedValue = GetColumnValueAtRow(source, rowNum);
            comboBox.Bounds = bounds;
            // A cell that is scrolled out of view still gets its value loaded, but the combo stays
            // hidden.
            comboBox.Visible = cellIsVisible;
            comboBox.Focus();
        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            if (value == null)
                return;
            // As a child of the grid, the combo takes the cell bounds passed to Edit as grid
            // coordinates.
            value.Controls.Add(comboBox);
            // Mono gives a hidden child no binding context, and the list binds only through one.
            comboBox.BindingContext = value.BindingContext;
        }

        protected override int GetMinimumHeight()
        {
            // Rows are made at least as tall as the combo, so the overlay covers the cell.
            return comboBox.PreferredHeight;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return comboBox.PreferredHeight;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(Width, comboBox.PreferredHeight);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum)
        {
            Paint(g, bounds, source, rowNum, false);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, bool alignToRight)
        {
            // The shorter overloads draw with the table style's background and text colours.
            Paint(g, bounds, source, rowNum, new SolidBrush(DataGridTableStyle.BackColor), new SolidBrush(DataGridTableStyle.ForeColor), alignToRight);
        }

        protected override void Paint(Graphics g, Rectangle bounds, CurrencyManager source, int rowNum, Brush backBrush, Brush foreBrush, bool alignToRight)
        {
            object value = GetColumnValueAtRow(source, rowNum);
            string text = NullText;
            CurrencyManager list = comboBox.ComboBoxCurrencyManager;
            // ValueMember must name a property of the list items, because the lookup below reads
            // each item through it.
            PropertyDescriptor valueProperty = list.GetItemProperties()[ValueMember];
            // A row whose value matches no item shows NullText. If several items match, the last
            // one's text is drawn.
            foreach (object item in list.List)
                if (valueProperty.GetValue(item).Equals(value))
                    text = comboBox.GetItemText(item);
            g.FillRectangle(backBrush, bounds);
            g.DrawString(text, DataGridTableStyle.DataGrid.Font, foreBrush, bounds);
        }
    }
}
