/*
 * Shows a row's DateTime as a short date and edits it with a date picker laid over the grid cell.
 * The column owns one hidden CustomDateTimePicker, which becomes a child of the grid when the
 * column joins it. The field is public so that callers can reach the picker. Edit moves the picker
 * to the cell and loads the row's date. A later change flags the edit and tells the grid, and
 * Commit writes the picker's Value back only when that flag is set.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Calculator
{
    /// <summary>
    /// Grid column that shows the row's date as a short date and edits it with the hosted
    /// customDateTimePicker1 over the cell.
    /// </summary>
    public class DataGridTimePickerColumn : DataGridColumnStyle
    {
        public CustomDateTimePicker customDateTimePicker1 = new CustomDateTimePicker();
        /// <summary>
        /// Set by ValueChanged; cleared by Edit, Commit and Abort. While it is false, Commit writes
        /// nothing back.
        /// </summary>
        private bool isEditing;

        public DataGridTimePickerColumn() : base()
        {
            customDateTimePicker1.Visible = false;
            customDateTimePicker1.ValueChanged += new EventHandler(TimePicker_ValueChanged);
        }

        private void TimePicker_ValueChanged(object sender, EventArgs e)
        {
            isEditing = true;
            // Marks the cell as edited, so the grid calls Commit when the user leaves it.
            ColumnStartedEditing(customDateTimePicker1);
        }

        protected override void Abort(int rowNum)
        {
            isEditing = false;
            customDateTimePicker1.Hide();
            Invalidate();
        }

        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // Hidden before the flag check, so the picker leaves the cell even when the date was
            // not changed.
            customDateTimePicker1.Hide();
            if (!isEditing)
                return true;
            isEditing = false;
            SetColumnValueAtRow(dataSource, rowNum, customDateTimePicker1.Value);
            // Ending the row's edit keeps a date picked on the grid's blank last line.
            dataSource.EndCurrentEdit();
            Invalidate();
            return true;
        }

        protected override void ConcedeFocus()
        {
            customDateTimePicker1.Hide();
        }

        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string displayText, bool cellIsVisible)
        {
            // Shown before its value is set: Mono's picker has no Text until its handle exists.
            customDateTimePicker1.Bounds = bounds;
            // A cell that is scrolled out of view gets its date loaded, but the picker stays
            // hidden.
            customDateTimePicker1.Visible = cellIsVisible;
            // Setting Value raises ValueChanged when the date differs, which sets isEditing and
            // starts an edit.
            customDateTimePicker1.Value = (DateTime)GetColumnValueAtRow(source, rowNum);
            // Clearing the flag undoes the line above, so merely entering a cell writes nothing
            // back, and passing through the blank last line adds no row.
            isEditing = false;
            customDateTimePicker1.Focus();
        }

        protected override void SetDataGridInColumn(DataGrid value)
        {
            base.SetDataGridInColumn(value);
            // As a child of the grid, the picker takes the cell bounds passed to Edit as grid
            // coordinates.
            if (value != null)
                value.Controls.Add(customDateTimePicker1);
        }

        protected override int GetMinimumHeight()
        {
            // Rows are made at least as tall as the picker, so the overlay covers the cell.
            return customDateTimePicker1.PreferredHeight;
        }

        protected override int GetPreferredHeight(Graphics g, object value)
        {
            return customDateTimePicker1.PreferredHeight;
        }

        protected override Size GetPreferredSize(Graphics g, object value)
        {
            return new Size(Width, customDateTimePicker1.PreferredHeight);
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
            StringFormat format = new StringFormat();
            // Left alignment keeps StringFormat's default of Near.
            if (Alignment == HorizontalAlignment.Right)
                format.Alignment = StringAlignment.Far;
            else if (Alignment == HorizontalAlignment.Center)
                format.Alignment = StringAlignment.Center;
            g.FillRectangle(backBrush, bounds);
            // "{0:d}" is the current culture's short date pattern. A null or DBNull cell formats
            // as an empty string, so it draws nothing.
            g.DrawString(String.Format("{0:d}", GetColumnValueAtRow(source, rowNum)), DataGridTableStyle.DataGrid.Font, foreBrush, bounds, format);
        }
    }
}
