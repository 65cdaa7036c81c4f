/*
 * A Windows Forms calculator for container fees: the user enters an arrival date, a total case
 * count, optional special free days and, in a grid, rows of case type, count and return date, then
 * picks a company. Those rows live in a DataTable that is bound to the grid and handed to a
 * Calculator built for the chosen company. Calculator fills in each row's days and amount and
 * returns a total. The form then applies an exchange rate and a percentage discount. For MAERSK
 * the amounts are shown in RMB only, and for the other companies in USD and converted RMB.
 * Text-change handlers coerce typed input back to parseable values, and Print lays the same
 * figures out as fixed-width text for a Printer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;

namespace Calculator
{
    public class FormMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Static, so it is shared by every FormMain instance. CompanyChanged sets it, and
        /// ResetTable, BtnCalc_Click and BtnPrint_Click read it; Normal matches RBtnOther being
        /// checked at start.
        /// </summary>
        static Formula.TYPE type = Formula.TYPE.Normal;
        /// <summary>
        /// Rebuilt by each ResetTable() for the current type. Its CaseTypes list feeds the grid's
        /// type combo and the printed type names.
        /// </summary>
        Calculator calculator;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker TxtArrival;
        private System.Windows.Forms.TextBox TxtCases;
        private System.Windows.Forms.CheckBox chkSpecialDays;
        private System.Windows.Forms.TextBox TxtFreeDays;
        private System.Windows.Forms.TextBox TxtAmtUS;
        private System.Windows.Forms.TextBox TxtDiscount;
        private System.Windows.Forms.TextBox TxtRate;
        private System.Windows.Forms.TextBox TxtAmtRMB;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.DataGrid GridDetail;
        /// <summary>
        /// Replaced by each ResetTable, so any rows entered are dropped when the company changes or
        /// Reset is pressed.
        /// </summary>
        private System.Data.DataTable DTableDetail;
        private System.Windows.Forms.Button BtnExit;
        private System.Windows.Forms.Button BtnCalc;
        private System.Windows.Forms.Button BtnPrint;
        private System.Windows.Forms.Button BtnReset;
        private System.Windows.Forms.CheckBox ChkFDateIncl;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox TxtBAmtRMB;
        private System.Windows.Forms.TextBox TxtBRate;
        private System.Windows.Forms.TextBox TxtBAmtUS;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.GroupBox CompanyGroup;
        private System.Windows.Forms.RadioButton RBtnOther;
        private System.Windows.Forms.RadioButton RBtnMsc;
        private System.Windows.Forms.RadioButton RBtnMsk;
        private System.Windows.Forms.Label LblAmtUS;
        private System.Windows.Forms.Label LblRate;
        private System.Windows.Forms.Label LblBRate;
        private System.Windows.Forms.Label LblBAmtUS;
        /// <summary>
        /// Default exchange rate, restored into the rate boxes on reset and when the base rate box
        /// gets unparseable text.
        /// </summary>
        readonly double RATE = 8.15;
        /// <summary>
        /// Discount in percent; 100 leaves the amount unchanged, because BtnCalc_Click multiplies
        /// by DISCOUNT * 0.01.
        /// </summary>
        readonly int DISCOUNT = 100;

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public FormMain()
        {
            // InitializeComponent must run first, because ResetTable assigns to GridDetail, which
            // it creates.
            InitializeComponent();
            ResetTable();
        }

        /// <summary>
        /// Creates a Calculator for the current type and picks the amount column header: RMB for
        /// MAERSK, USD otherwise.
        /// </summary>
        private void ResetTable()
        {
            calculator = new Calculator(type);
            if (type == Formula.TYPE.MAERSK)
                ResetTable("小计(RMB)");
            else
                ResetTable("小计(USD)");
        }

        /// <summary>
        /// The five columns are added in a fixed order (Type, Number, Return Date, Dates, Amount),
        /// and BtnPrint_Click reads rows by index 0 to 4, so the order must stay.
        /// </summary>
        private void ResetTable(string text)
        {
            DTableDetail = new DataTable("DetailTable");
            DataColumn dc = new DataColumn("Type", typeof(Int32));
            // Defaults give each new grid row values that Calc and the print loop can parse.
            dc.DefaultValue = 0;
            DTableDetail.Columns.Add(dc);
            dc = new DataColumn("Number", typeof(Int32));
            dc.DefaultValue = 0;
            DTableDetail.Columns.Add(dc);
            dc = new DataColumn("Return Date", typeof(DateTime));
            dc.DefaultValue = DateTime.Today;
            DTableDetail.Columns.Add(dc);
            dc = new DataColumn("Dates", typeof(Int32));
            dc.DefaultValue = 0;
            DTableDetail.Columns.Add(dc);
            dc = new DataColumn("Amount", typeof(String));
            dc.DefaultValue = "0.00";
            DTableDetail.Columns.Add(dc);
            DataSet ds = new DataSet();
            ds.Tables.Add(DTableDetail);
            // The grid binds through a DataSet with DataMember "DetailTable", and the table style
            // below must use that same MappingName or its column styles are not applied.
            GridDetail.DataSource = ds;
            GridDetail.DataMember = "DetailTable";

            DataGridTableStyle ts = new DataGridTableStyle();
            ts.MappingName = "DetailTable";
            ts.AllowSorting = false;
            ts.GridLineStyle = DataGridLineStyle.None;
            DataGridComboBoxColumnStyle tpst = new DataGridComboBoxColumnStyle();
            tpst.MappingName = "Type";
            tpst.HeaderText = "箱型";
            // The combo stores TypeNo in the row. BtnPrint_Click uses that stored number as a list
            // position in CaseTypes.
            tpst.DataSource = calculator.CaseTypes;
            tpst.DisplayMember = "DisplayName";
            tpst.ValueMember = "TypeNo";
            tpst.Width = 200;
            ts.GridColumnStyles.Add(tpst);
            DataGridTextBoxColumn Numst = new DataGridTextBoxColumn();
            Numst.Alignment = HorizontalAlignment.Right;
            Numst.MappingName = "Number";
            Numst.HeaderText = "箱数";
            Numst.Width = 35;
            ts.GridColumnStyles.Add(Numst);
            // The Number cell editor shares TxtCases_TextChanged, which casts sender to TextBox,
            // so grid counts get the same integer check as the total box.
            Numst.TextBox.TextChanged += new System.EventHandler(this.TxtCases_TextChanged);
            DataGridTimePickerColumn Datest = new DataGridTimePickerColumn();
            Datest.MappingName = "Return Date";
            Datest.Alignment = HorizontalAlignment.Right;
            Datest.HeaderText = "还箱日期";
            Datest.Width = 100;
	        // The return-date editor goes through TxtDate_TextChanged, which keeps it from falling
	        // before the arrival date.
	        Datest.customDateTimePicker1.TextChanged += new System.EventHandler(this.TxtDate_TextChanged);
            ts.GridColumnStyles.Add(Datest);
            DataGridTextBoxColumn Daysst = new DataGridTextBoxColumn();
            Daysst.Alignment = HorizontalAlignment.Right;
            Daysst.MappingName = "Dates";
            Daysst.HeaderText = "滞留天数";
            // Days and Amount are read-only here because Calc writes them.
            Daysst.ReadOnly = true;            
            Daysst.Width = 60;
            ts.GridColumnStyles.Add(Daysst);                        
            DataGridTextBoxColumn Amtst = new DataGridTextBoxColumn();
            Amtst.Alignment = HorizontalAlignment.Right;
            Amtst.MappingName = "Amount";
            Amtst.HeaderText = text;
            Amtst.Width = 100;
            Amtst.ReadOnly = true;
            ts.GridColumnStyles.Add(Amtst);

            // Clearing first matters: on a second ResetTable the old style with the same
            // MappingName is still present, and adding a duplicate mapping name is rejected by the
            // collection.
            GridDetail.TableStyles.Clear();
            GridDetail.TableStyles.Add(ts);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

		#region Windows 窗体设计器生成的代码
		/// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.TxtArrival = new System.Windows.Forms.DateTimePicker();
            this.TxtCases = new System.Windows.Forms.TextBox();
            this.chkSpecialDays = new System.Windows.Forms.CheckBox();
            this.TxtFreeDays = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.BtnCalc = new System.Windows.Forms.Button();
            this.BtnPrint = new System.Windows.Forms.Button();
            this.BtnReset = new System.Windows.Forms.Button();
            this.TxtAmtUS = new System.Windows.Forms.TextBox();
            this.TxtDiscount = new System.Windows.Forms.TextBox();
            this.TxtRate = new System.Windows.Forms.TextBox();
            this.TxtAmtRMB = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.LblAmtUS = new System.Windows.Forms.Label();
            this.LblRate = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.GridDetail = new System.Windows.Forms.DataGrid();
            this.BtnExit = new System.Windows.Forms.Button();
            this.ChkFDateIncl = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.LblBRate = new System.Windows.Forms.Label();
            this.LblBAmtUS = new System.Windows.Forms.Label();
            this.TxtBAmtRMB = new System.Windows.Forms.TextBox();
            this.TxtBRate = new System.Windows.Forms.TextBox();
            this.TxtBAmtUS = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.label12 = new System.Windows.Forms.Label();
            this.CompanyGroup = new System.Windows.Forms.GroupBox();
            this.RBtnOther = new System.Windows.Forms.RadioButton();
            this.RBtnMsk = new System.Windows.Forms.RadioButton();
            this.RBtnMsc = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.GridDetail)).BeginInit();
            this.CompanyGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // TxtArrival
            // 
            this.TxtArrival.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.TxtArrival.Location = new System.Drawing.Point(104, 8);
            this.TxtArrival.Name = "TxtArrival";
            this.TxtArrival.Size = new System.Drawing.Size(128, 20);
            this.TxtArrival.TabIndex = 1;
            this.TxtArrival.Value = new System.DateTime(2006, 2, 8, 0, 0, 0, 0);
            // 
            // TxtCases
            // 
            this.TxtCases.AcceptsTab = true;
            this.TxtCases.Location = new System.Drawing.Point(368, 8);
            this.TxtCases.Name = "TxtCases";
            this.TxtCases.Size = new System.Drawing.Size(40, 20);
            this.TxtCases.TabIndex = 2;
            this.TxtCases.Text = "0";
            this.TxtCases.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtCases.TextChanged += new System.EventHandler(this.TxtCases_TextChanged);
            // 
            // chkSpecialDays
            // 
            this.chkSpecialDays.Location = new System.Drawing.Point(32, 40);
            this.chkSpecialDays.Name = "chkSpecialDays";
            this.chkSpecialDays.Size = new System.Drawing.Size(88, 24);
            this.chkSpecialDays.TabIndex = 3;
            this.chkSpecialDays.Text = "特殊免费期";
            this.chkSpecialDays.CheckedChanged += new System.EventHandler(this.chkSpecialDays_CheckedChanged);
            // 
            // TxtFreeDays
            // 
            this.TxtFreeDays.Enabled = false;
            this.TxtFreeDays.Location = new System.Drawing.Point(128, 40);
            this.TxtFreeDays.Name = "TxtFreeDays";
            this.TxtFreeDays.Size = new System.Drawing.Size(48, 20);
            this.TxtFreeDays.TabIndex = 4;
            this.TxtFreeDays.Text = "";
            this.TxtFreeDays.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtFreeDays.TextChanged += new System.EventHandler(this.TxtFreeDays_TextChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "到港日期:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(312, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(48, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "总箱数:";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(184, 48);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 16);
            this.label3.TabIndex = 6;
            this.label3.Text = "天";
            // 
            // BtnCalc
            // 
            this.BtnCalc.Location = new System.Drawing.Point(176, 424);
            this.BtnCalc.Name = "BtnCalc";
            this.BtnCalc.TabIndex = 14;
            this.BtnCalc.Text = "计算";
            this.BtnCalc.Click += new System.EventHandler(this.BtnCalc_Click);
            // 
            // BtnPrint
            // 
            this.BtnPrint.Location = new System.Drawing.Point(264, 424);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.TabIndex = 15;
            this.BtnPrint.Text = "打印";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // BtnReset
            // 
            this.BtnReset.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnReset.Location = new System.Drawing.Point(352, 424);
            this.BtnReset.Name = "BtnReset";
            this.BtnReset.TabIndex = 16;
            this.BtnReset.Text = "重置";
            this.BtnReset.Click += new System.EventHandler(this.BtnReset_Click);
            // 
            // TxtAmtUS
            // 
            this.TxtAmtUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtAmtUS.Location = new System.Drawing.Point(400, 328);
            this.TxtAmtUS.Name = "TxtAmtUS";
            this.TxtAmtUS.ReadOnly = true;
            this.TxtAmtUS.Size = new System.Drawing.Size(120, 20);
            this.TxtAmtUS.TabIndex = 11;
            this.TxtAmtUS.Text = "0.00";
            this.TxtAmtUS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TxtDiscount
            // 
            this.TxtDiscount.Location = new System.Drawing.Point(400, 304);
            this.TxtDiscount.Name = "TxtDiscount";
            this.TxtDiscount.Size = new System.Drawing.Size(120, 20);
            this.TxtDiscount.TabIndex = 12;
            this.TxtDiscount.Text = "100";
            this.TxtDiscount.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtDiscount.TextChanged += new System.EventHandler(this.TxtDiscount_TextChanged);
            // 
            // TxtRate
            // 
            this.TxtRate.Location = new System.Drawing.Point(400, 352);
            this.TxtRate.Name = "TxtRate";
            this.TxtRate.ReadOnly = true;
            this.TxtRate.Size = new System.Drawing.Size(120, 20);
            this.TxtRate.TabIndex = 12;
            this.TxtRate.Text = "8.15";
            this.TxtRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TxtAmtRMB
            // 
            this.TxtAmtRMB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtAmtRMB.ForeColor = System.Drawing.SystemColors.Highlight;
            this.TxtAmtRMB.Location = new System.Drawing.Point(400, 376);
            this.TxtAmtRMB.Name = "TxtAmtRMB";
            this.TxtAmtRMB.ReadOnly = true;
            this.TxtAmtRMB.Size = new System.Drawing.Size(120, 20);
            this.TxtAmtRMB.TabIndex = 13;
            this.TxtAmtRMB.Text = "0.00";
            this.TxtAmtRMB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(312, 304);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(72, 24);
            this.label4.TabIndex = 14;
            this.label4.Text = "折扣(%):";
            // 
            // LblAmtUS
            // 
            this.LblAmtUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LblAmtUS.ForeColor = System.Drawing.SystemColors.Highlight;
            this.LblAmtUS.Location = new System.Drawing.Point(312, 328);
            this.LblAmtUS.Name = "LblAmtUS";
            this.LblAmtUS.Size = new System.Drawing.Size(80, 16);
            this.LblAmtUS.TabIndex = 15;
            this.LblAmtUS.Text = "总金额(USD):";
            // 
            // LblRate
            // 
            this.LblRate.Location = new System.Drawing.Point(312, 352);
            this.LblRate.Name = "LblRate";
            this.LblRate.Size = new System.Drawing.Size(64, 16);
            this.LblRate.TabIndex = 16;
            this.LblRate.Text = "汇率:";
            // 
            // label7
            // 
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label7.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label7.Location = new System.Drawing.Point(312, 376);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(80, 23);
            this.label7.TabIndex = 17;
            this.label7.Text = "总金额(RMB):";
            // 
            // GridDetail
            // 
            this.GridDetail.CaptionVisible = false;
            this.GridDetail.DataMember = "";
            this.GridDetail.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.GridDetail.Location = new System.Drawing.Point(16, 88);
            this.GridDetail.Name = "GridDetail";
            this.GridDetail.Size = new System.Drawing.Size(536, 160);
            this.GridDetail.TabIndex = 10;
            // 
            // BtnExit
            // 
            this.BtnExit.Location = new System.Drawing.Point(440, 424);
            this.BtnExit.Name = "BtnExit";
            this.BtnExit.TabIndex = 19;
            this.BtnExit.Text = "退出";
            this.BtnExit.Click += new System.EventHandler(this.BtnExit_Click);
            // 
            // ChkFDateIncl
            // 
            this.ChkFDateIncl.Checked = true;
            this.ChkFDateIncl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkFDateIncl.Location = new System.Drawing.Point(32, 64);
            this.ChkFDateIncl.Name = "ChkFDateIncl";
            this.ChkFDateIncl.Size = new System.Drawing.Size(88, 24);
            this.ChkFDateIncl.TabIndex = 5;
            this.ChkFDateIncl.Text = "  首日起算";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label8.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.label8.Location = new System.Drawing.Point(16, 256);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(496, 24);
            this.label8.TabIndex = 20;
            this.label8.Text = "注意事项:　返回日期必须晚于到港日期. 箱子总数必须和总箱数相符.";
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.label9.ForeColor = System.Drawing.SystemColors.Highlight;
            this.label9.Location = new System.Drawing.Point(48, 376);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 23);
            this.label9.TabIndex = 26;
            this.label9.Text = "总金额(RMB):";
            // 
            // LblBRate
            // 
            this.LblBRate.Location = new System.Drawing.Point(48, 352);
            this.LblBRate.Name = "LblBRate";
            this.LblBRate.Size = new System.Drawing.Size(64, 16);
            this.LblBRate.TabIndex = 25;
            this.LblBRate.Text = "汇率:";
            // 
            // LblBAmtUS
            // 
            this.LblBAmtUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.LblBAmtUS.ForeColor = System.Drawing.SystemColors.Highlight;
            this.LblBAmtUS.Location = new System.Drawing.Point(48, 328);
            this.LblBAmtUS.Name = "LblBAmtUS";
            this.LblBAmtUS.Size = new System.Drawing.Size(80, 16);
            this.LblBAmtUS.TabIndex = 24;
            this.LblBAmtUS.Text = "总金额(USD):";
            // 
            // TxtBAmtRMB
            // 
            this.TxtBAmtRMB.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtBAmtRMB.ForeColor = System.Drawing.SystemColors.Highlight;
            this.TxtBAmtRMB.Location = new System.Drawing.Point(128, 376);
            this.TxtBAmtRMB.Name = "TxtBAmtRMB";
            this.TxtBAmtRMB.ReadOnly = true;
            this.TxtBAmtRMB.Size = new System.Drawing.Size(120, 20);
            this.TxtBAmtRMB.TabIndex = 23;
            this.TxtBAmtRMB.Text = "0.00";
            this.TxtBAmtRMB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // TxtBRate
            // 
            this.TxtBRate.Location = new System.Drawing.Point(128, 352);
            this.TxtBRate.Name = "TxtBRate";
            this.TxtBRate.Size = new System.Drawing.Size(120, 20);
            this.TxtBRate.TabIndex = 11;
            this.TxtBRate.Text = "8.15";
            this.TxtBRate.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TxtBRate.TextChanged += new System.EventHandler(this.TxtBRate_TextChanged);
            // 
            // TxtBAmtUS
            // 
            this.TxtBAmtUS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.TxtBAmtUS.Location = new System.Drawing.Point(128, 328);
            this.TxtBAmtUS.Name = "TxtBAmtUS";
            this.TxtBAmtUS.ReadOnly = true;
            this.TxtBAmtUS.Size = new System.Drawing.Size(120, 20);
            this.TxtBAmtUS.TabIndex = 21;
            this.TxtBAmtUS.Text = "0.00";
            this.TxtBAmtUS.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(40, 280);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(224, 128);
            this.groupBox1.TabIndex = 27;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "总价";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(304, 280);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(224, 128);
            this.groupBox2.TabIndex = 28;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "折扣价";
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 448);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(168, 16);
            this.label12.TabIndex = 29;
            this.label12.Text = "v2.0 * 版权所有 2005 * 示例团队";
            // 
            // CompanyGroup
            // 
            this.CompanyGroup.Controls.Add(this.RBtnOther);
            this.CompanyGroup.Controls.Add(this.RBtnMsk);
            this.CompanyGroup.Controls.Add(this.RBtnMsc);
            this.CompanyGroup.Location = new System.Drawing.Point(304, 40);
            this.CompanyGroup.Name = "CompanyGroup";
            this.CompanyGroup.Size = new System.Drawing.Size(232, 40);
            this.CompanyGroup.TabIndex = 6;
            this.CompanyGroup.TabStop = false;
            this.CompanyGroup.Text = "航运公司";
            // 
            // RBtnOther
            // 
            this.RBtnOther.BackColor = System.Drawing.Color.Transparent;
            this.RBtnOther.Checked = true;
            this.RBtnOther.Location = new System.Drawing.Point(24, 16);
            this.RBtnOther.Name = "RBtnOther";
            this.RBtnOther.Size = new System.Drawing.Size(56, 24);
            this.RBtnOther.TabIndex = 1;
            this.RBtnOther.TabStop = true;
            this.RBtnOther.Text = "其他";
            this.RBtnOther.CheckedChanged += new System.EventHandler(this.RBtnOther_CheckedChanged);
            // 
            // RBtnMsk
            // 
            this.RBtnMsk.BackColor = System.Drawing.Color.Transparent;
            this.RBtnMsk.Location = new System.Drawing.Point(88, 16);
            this.RBtnMsk.Name = "RBtnMsk";
            this.RBtnMsk.Size = new System.Drawing.Size(80, 24);
            this.RBtnMsk.TabIndex = 2;
            this.RBtnMsk.Text = "MAERSK";
            this.RBtnMsk.CheckedChanged += new System.EventHandler(this.RBtnMsk_CheckedChanged);
            // 
            // RBtnMsc
            // 
            this.RBtnMsc.BackColor = System.Drawing.Color.Transparent;
            this.RBtnMsc.Location = new System.Drawing.Point(168, 16);
            this.RBtnMsc.Name = "RBtnMsc";
            this.RBtnMsc.Size = new System.Drawing.Size(56, 24);
            this.RBtnMsc.TabIndex = 3;
            this.RBtnMsc.Text = "MSC";
            this.RBtnMsc.CheckedChanged += new System.EventHandler(this.RBtnMsc_CheckedChanged);
            // 
            // FormMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(568, 466);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.LblBRate);
            this.Controls.Add(this.LblBAmtUS);
            this.Controls.Add(this.TxtBAmtRMB);
            this.Controls.Add(this.TxtBRate);
            this.Controls.Add(this.TxtBAmtUS);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.ChkFDateIncl);
            this.Controls.Add(this.BtnExit);
            this.Controls.Add(this.GridDetail);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.LblRate);
            this.Controls.Add(this.LblAmtUS);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.TxtAmtRMB);
            this.Controls.Add(this.TxtRate);
            this.Controls.Add(this.TxtDiscount);
            this.Controls.Add(this.TxtAmtUS);
            this.Controls.Add(this.BtnReset);
            this.Controls.Add(this.BtnPrint);
            this.Controls.Add(this.BtnCalc);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.TxtFreeDays);
            this.Controls.Add(this.chkSpecialDays);
            this.Controls.Add(this.TxtCases);
            this.Controls.Add(this.TxtArrival);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.CompanyGroup);
            this.Name = "FormMain";
            this.Text = "滞箱费计算器";
            ((System.ComponentModel.ISupportInitialize)(this.GridDetail)).EndInit();
            this.CompanyGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// 应用程序的主入口点。
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Runs the message loop for the main form on the STA thread that WinForms requires.
			Application.Run(new FormMain());
        }
        private void chkSpecialDays_CheckedChanged(object sender, System.EventArgs e)
        {
            // Unchecking also clears the box, which makes BtnCalc_Click pass -1 as the special
            // free days.
            if (chkSpecialDays.Checked)
            {
                TxtFreeDays.Enabled = true;
                TxtFreeDays.Focus();
            }
            else
            {
                TxtFreeDays.Enabled = false;
                TxtFreeDays.Text = "";
            }
        }

        private void BtnCalc_Click(object sender, System.EventArgs e)
        {
            // The picker text is parsed back into a date. When 首日起算 is checked, the start moves
            // back one day, so an arrival on the 10th reaches Calc as the 9th.
            DateTime dt = DateTime.Parse(TxtArrival.Text);
            if (ChkFDateIncl.Checked)
                dt = dt.AddDays(-1);
            // Int32.Parse throws on an empty string, so an empty box is first set to "0".
            if (TxtCases.Text == "")
                TxtCases.Text = "0";
            int ncases = Int32.Parse(TxtCases.Text);
            String ptxt = TxtFreeDays.Text;
            // An empty box means no special free period and is passed as -1; otherwise the typed
            // integer is passed.
            int special = ptxt == "" ? -1 : Int32.Parse(ptxt);
            
            double amt = 0;
            try
            {
                // Calc also fills each row's Dates and Amount. On InconsistentCaseNumException the
                // user is warned and all total boxes keep their earlier values.
                amt = calculator.Calc(dt, ncases, special, DTableDetail);
            }
            catch (InconsistentCaseNumException)
            {
                MessageBox.Show("箱子总数不匹配, 请检查.", "警告!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Mono's grid is not told of the days and amounts Calc wrote into the rows.
            GridDetail.Invalidate();

            // MAERSK totals are already RMB, so no rate is used. For example, 1000 with discount
            // 80 shows 1,000.00, then 1000 × 0.8 = 800.00, formatted with "N" (group separators,
            // two decimals in the current culture).
            if (type == Formula.TYPE.MAERSK)
            {
                TxtBAmtRMB.Text = amt.ToString("N");
                if (TxtDiscount.Text == "")
                    TxtDiscount.Text = DISCOUNT.ToString();
                double disc = Double.Parse(TxtDiscount.Text) * 0.01;
                amt *= disc;
                TxtAmtRMB.Text = amt.ToString("N");
            }
            else
            {
                // For USD, 100 at rate 8.15 and discount 90 gives a base of 100.00 USD and 815.00
                // RMB, then 90.00 USD and 90 × 8.15 = 733.50 RMB discounted.
                TxtBAmtUS.Text = amt.ToString("N");
                if (TxtBRate.Text == "")
                    TxtBRate.Text = RATE.ToString();
                double amt1 = amt * Double.Parse(TxtBRate.Text);
                TxtBAmtRMB.Text = amt1.ToString("N");
                if (TxtDiscount.Text == "")
                    TxtDiscount.Text = DISCOUNT.ToString();
                double disc = Double.Parse(TxtDiscount.Text) * 0.01;
                amt *= disc;
                TxtAmtUS.Text = amt.ToString("N");
                // TxtRate is read-only and mirrors TxtBRate through TxtBRate_TextChanged, so both
                // conversions use the same rate.
                amt *= Double.Parse(TxtRate.Text);
                TxtAmtRMB.Text = amt.ToString("N");
            }
        }

        private void BtnExit_Click(object sender, System.EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Shared by TxtCases and the grid's Number editor. Invalid text is replaced whole by "0"
        /// (for example "12a" becomes "0"), and since "0" passes the check, re-entry from the
        /// assignment changes nothing.
        /// </summary>
        private void TxtCases_TextChanged(object sender, System.EventArgs e)
        {
            TextBox tx = (TextBox)sender;
            tx.Text = IntCheck(tx.Text, "0");
        }

        /// <summary>
        /// The fallback is "", so "3x" empties the box and BtnCalc_Click then sends -1.
        /// </summary>
        private void TxtFreeDays_TextChanged(object sender, System.EventArgs e)
        {
            TxtFreeDays.Text = IntCheck(TxtFreeDays.Text, "");
        }

        /// <summary>
        /// Unparseable discount text falls back to "100"; an empty box is left as is and refilled
        /// at calculation time.
        /// </summary>
        private void TxtDiscount_TextChanged(object sender, System.EventArgs e)
        {
            TxtDiscount.Text = NumCheck(TxtDiscount.Text, DISCOUNT.ToString());
        }

        /// <summary>
        /// Returns str if it is empty or parses as a double, otherwise def. Empty input is let
        /// through so the user can clear the box while typing.
        /// </summary>
        private String NumCheck(String str, String def)
        {            
            if (str == "")
                return str;
            try
            {
                Double.Parse(str);
                return str;
            }
            catch (Exception)
            {
                return def;
            }
        }
        private String NumCheck(String str)
        {
            return NumCheck(str, "");
        }

        /// <summary>
        /// NumCheck for the boxes that 计算 reads with Int32.Parse, so a decimal falls back too.
        /// </summary>
        private String IntCheck(String str, String def)
        {
            // TryParse rejects decimals, so "2.5" returns def; this matters because BtnCalc_Click
            // reads these boxes with Int32.Parse.
            int n;
            if (str == "" || Int32.TryParse(str, out n))
                return str;
            return def;
        }

        /// <summary>
        /// If the chosen return date is before the arrival date (diff &lt; 0, e.g. arrival the 10th
        /// and return the 8th gives -2), the editor is reset to the arrival date.
        /// </summary>
        private void TxtDate_TextChanged(object sender, System.EventArgs e)
        {
            DateTimePicker tx = (DateTimePicker)sender;
            DateTime arr=DateTime.Parse(TxtArrival.Text);
            DateTime dt = DateTime.Parse(tx.Text);
            double diff = (dt - arr).TotalDays;
            if(diff<0)
                tx.Text=arr.ToShortDateString();
        }

        /// <summary>
        /// Setting TxtBRate.Text also fires TxtBRate_TextChanged, which copies the rate to TxtRate.
        /// ResetTable at the end rebuilds the calculator and discards every grid row.
        /// </summary>
        private void BtnReset_Click(object sender, System.EventArgs e)
        {
            TxtArrival.Text = System.DateTime.Today.ToShortDateString();
            TxtCases.Text = "0";
            chkSpecialDays.Checked = false;
            TxtFreeDays.Enabled = false;
            TxtFreeDays.Text = "";
            TxtBRate.Text = RATE.ToString();
            TxtBAmtRMB.Text = "0.00";
            TxtBAmtUS.Text = "0.00";
            TxtDiscount.Text = DISCOUNT.ToString();
            TxtRate.Text = RATE.ToString();
            TxtAmtRMB.Text = "0.00";
            TxtAmtUS.Text = "0.00";
            ChkFDateIncl.Checked = false;
            ResetTable();
        }

        private void BtnPrint_Click(object sender, System.EventArgs e)
        {
            // The report is plain text with CRLF line breaks, passed whole to Printer.Print at the
            // end.
            String str = "滞箱费计算\r\n\r\n\r\n\r\n日期: " + System.DateTime.Today.ToShortDateString() + "\r\n\r\n";
            str = str + "到港日期: " + TxtArrival.Text + "\r\n" + "总箱数: " + TxtCases.Text + "\r\n";
            if (chkSpecialDays.Checked)
                str = str + "优惠免费期: " + TxtFreeDays.Text + " 天\t\t";
            if (ChkFDateIncl.Checked)
                str += "首日起算: 是\r\n";
            else
                str += "首日起算: 否\r\n";
            str += "公司: ";
            switch (type)
            {
                case Formula.TYPE.Normal:
                    str += "其他";
                    break;
                case Formula.TYPE.MAERSK:
                    str += "MAERSK";
                    break;
                case Formula.TYPE.MSC:
                    str += "MSC";
                    break;
            }
            str += "\r\n";
            str += "\r\n\r\n***************************详细***************************\r\n";
            String numberHeader = "箱数          ";
            String typeHeader = "箱型                               ";
            String dateHeader = "还箱日期          ";
            String daysHeader = "滞留天数  ";
            // The amount header follows the same type rule as the grid column.
            str = str + numberHeader + typeHeader + dateHeader + daysHeader + (type == Formula.TYPE.MAERSK ? "小计(RMB)   \r\n" : "小计(USD)   \r\n");
            str += "---------------------------------------------------------------\r\n";
            // Row fields are read by position: 1 count, 0 type number, 2 return date, 3 days, 4
            // amount text.
            foreach (DataRow dr in DTableDetail.Rows)
            {
                // Each value is padded with spaces up to its header's length so columns line up. A
                // value longer than its header gets no padding.
                str = str + dr[1].ToString() + GetSpaces(numberHeader.Length, dr[1].ToString().Length);
                int typeNo = Int32.Parse(dr[0].ToString());
                str = str + calculator.CaseTypes[typeNo].DisplayName + GetSpaces(typeHeader.Length, calculator.CaseTypes[typeNo].DisplayName.Length);
                DateTime retdt = DateTime.Parse(dr[2].ToString());
                str = str + retdt.ToShortDateString() + GetSpaces(dateHeader.Length, retdt.ToShortDateString().Length);
                str = str + dr[3].ToString() + GetSpaces(daysHeader.Length, dr[3].ToString().Length);
                str = str + dr[4].ToString() + "\r\n";
            }
            str += "\r\n\r\n\r\n\r\n\r\n\r\n***************************总价***************************\r\n";
            // USD and rate lines are left out for MAERSK, matching the controls CompanyChanged
            // hides.
            if (type != Formula.TYPE.MAERSK)
            {
                str = str + "总计（USD）:   " + TxtBAmtUS.Text + "\r\n";
                str = str + "汇率:          " + TxtBRate.Text + "\r\n";
            }
            str = str + "总计（RMB）:   " + TxtBAmtRMB.Text + "\r\n";
            str += "\r\n\r\n\r\n***************************折扣价***************************\r\n";
            str = str + "折扣:          " + TxtDiscount.Text + " %\r\n";
            if (type != Formula.TYPE.MAERSK)
            {
                str = str + "总计（USD）:   " + TxtAmtUS.Text + "\r\n";
                str = str + "汇率:          " + TxtRate.Text + "\r\n";
            }
            str = str + "总计（RMB）:   " + TxtAmtRMB.Text + "\r\n";
            Printer prt = new Printer();
            prt.Print(str);
        }

        /// <summary>
        /// Unparseable text falls back to RATE. The value is then mirrored into the read-only
        /// TxtRate so the discounted conversion uses the same rate.
        /// </summary>
        private void TxtBRate_TextChanged(object sender, System.EventArgs e)
        {
            TxtBRate.Text = NumCheck(TxtBRate.Text, RATE.ToString());
            TxtRate.Text = TxtBRate.Text;
        }

        /// <summary>
        /// Returns total − occupied spaces, for example 10 and 1 give 9. If occupied is equal or
        /// larger, the loop does not run and "" is returned.
        /// </summary>
        private String GetSpaces(int total, int occupied)
        {
            String str = "";
            for (int i = 0; i < total - occupied; i++)
                str += " ";
            return str;
        }

        /// <summary>
        /// A switch changes the Checked state of more than one button, so CompanyChanged can run
        /// several times per click. It reads the buttons' states, not sender, so once they settle
        /// the type is the same.
        /// </summary>
        private void RBtnOther_CheckedChanged(object sender, System.EventArgs e)
        {
            CompanyChanged();
        }

        private void RBtnMsk_CheckedChanged(object sender, System.EventArgs e)
        {
            CompanyChanged();
        }

        private void RBtnMsc_CheckedChanged(object sender, System.EventArgs e)
        {
            CompanyChanged();
        }

        /// <summary>
        /// type must be set before ResetTable, which reads it to build the Calculator and the
        /// amount header. MAERSK is the remaining case when neither other button is checked.
        /// </summary>
        private void CompanyChanged()
        {
            if (RBtnOther.Checked)
                type = Formula.TYPE.Normal;
            else if (RBtnMsc.Checked)
                type = Formula.TYPE.MSC;
            else
                type = Formula.TYPE.MAERSK;

            ResetTable();

            // For MAERSK, all USD and rate fields and their labels are hidden, since BtnCalc_Click
            // does not fill them for that type.
            TxtBAmtUS.Visible = type != Formula.TYPE.MAERSK;
            TxtBRate.Visible = type != Formula.TYPE.MAERSK;
            TxtRate.Visible = type != Formula.TYPE.MAERSK;
            TxtAmtUS.Visible = type != Formula.TYPE.MAERSK;
            LblAmtUS.Visible = type != Formula.TYPE.MAERSK;
            LblBAmtUS.Visible = type != Formula.TYPE.MAERSK;
            LblBRate.Visible = type != Formula.TYPE.MAERSK;
            LblRate.Visible = type != Formula.TYPE.MAERSK;
        }
    }
}
