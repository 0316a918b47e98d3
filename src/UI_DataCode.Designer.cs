namespace ZenviNo
{
    partial class UI_DataCode
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.hWindow_Final1 = new ViewWindow.Model.HWindow_Final();
            this.dgv_barcodeFindResult = new System.Windows.Forms.DataGridView();
            this.label1 = new System.Windows.Forms.Label();
            this.linkControls1 = new ZenviNo.LinkControls();
            this.label2 = new System.Windows.Forms.Label();
            this.linkControls2 = new ZenviNo.LinkControls();
            this.tbx_imagePath = new System.Windows.Forms.TextBox();
            this.btn_selectPath = new System.Windows.Forms.Button();
            this.Allcheck = new System.Windows.Forms.CheckBox();
            this.DataMatrixECC200 = new System.Windows.Forms.CheckBox();
            this.QRCode = new System.Windows.Forms.CheckBox();
            this.MicroQRCode = new System.Windows.Forms.CheckBox();
            this.PDF417 = new System.Windows.Forms.CheckBox();
            this.AztecCode = new System.Windows.Forms.CheckBox();
            this.GS1DataMatrix = new System.Windows.Forms.CheckBox();
            this.GS1QRCode = new System.Windows.Forms.CheckBox();
            this.GS1AztecCode = new System.Windows.Forms.CheckBox();
            this.btn_createModel = new System.Windows.Forms.Button();
            this.Modelselect = new System.Windows.Forms.ComboBox();
            this.btn_deleteModel = new System.Windows.Forms.Button();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.btn_writeModel = new System.Windows.Forms.Button();
            this.btn_standard = new System.Windows.Forms.Button();
            this.btn_enhanced = new System.Windows.Forms.Button();
            this.btn_maximum = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cNumericUpDown6 = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.cCheckBox2 = new System.Windows.Forms.CheckBox();
            this.cCheckBox3 = new System.Windows.Forms.CheckBox();
            this.cCheckBox4 = new System.Windows.Forms.CheckBox();
            this.cRadioBox1 = new System.Windows.Forms.RadioButton();
            this.cRadioBox2 = new System.Windows.Forms.RadioButton();
            this.btn_run = new System.Windows.Forms.Button();
            this.cTextBox1 = new ZenviNo.CTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_barcodeFindResult)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cNumericUpDown6)).BeginInit();
            this.SuspendLayout();
            // 
            // hWindow_Final1
            // 
            this.hWindow_Final1.Location = new System.Drawing.Point(10, 10);
            this.hWindow_Final1.Size = new System.Drawing.Size(560, 420);
            // 
            // dgv_barcodeFindResult
            // 
            this.dgv_barcodeFindResult.AllowUserToAddRows = false;
            this.dgv_barcodeFindResult.ReadOnly = true;
            this.dgv_barcodeFindResult.Columns.Add("ResultString", "字符");
            this.dgv_barcodeFindResult.Columns.Add("Length", "长度");
            this.dgv_barcodeFindResult.Columns.Add("Type", "类型");
            this.dgv_barcodeFindResult.Columns.Add("Row", "行");
            this.dgv_barcodeFindResult.Columns.Add("Col", "列");
            this.dgv_barcodeFindResult.Columns.Add("Angle", "角度");
            this.dgv_barcodeFindResult.Location = new System.Drawing.Point(10, 440);
            this.dgv_barcodeFindResult.Size = new System.Drawing.Size(560, 170);
            // 
            // label1, linkControls1: the image link
            // 
            this.label1.Location = new System.Drawing.Point(580, 13);
            this.label1.Size = new System.Drawing.Size(60, 20);
            this.label1.Text = "输入图像";
            this.linkControls1.DataType = ZenviNo.DataType.Image;
            this.linkControls1.Location = new System.Drawing.Point(645, 10);
            this.linkControls1.Size = new System.Drawing.Size(300, 21);
            // 
            // label2, linkControls2: the position link
            // 
            this.label2.Location = new System.Drawing.Point(580, 41);
            this.label2.Size = new System.Drawing.Size(60, 20);
            this.label2.Text = "位置跟随";
            this.linkControls2.DataType = ZenviNo.DataType.XYU;
            this.linkControls2.Location = new System.Drawing.Point(645, 38);
            this.linkControls2.Size = new System.Drawing.Size(300, 21);
            // 
            // tbx_imagePath, btn_selectPath
            // 
            this.tbx_imagePath.Location = new System.Drawing.Point(580, 68);
            this.tbx_imagePath.Size = new System.Drawing.Size(285, 21);
            this.btn_selectPath.Location = new System.Drawing.Point(870, 66);
            this.btn_selectPath.Size = new System.Drawing.Size(75, 25);
            this.btn_selectPath.Text = "选择图像";
            // 
            // symbol kinds
            // 
            this.Allcheck.Location = new System.Drawing.Point(580, 96);
            this.Allcheck.Text = "全部";
            this.DataMatrixECC200.Location = new System.Drawing.Point(700, 96);
            this.DataMatrixECC200.Text = "DataMatrix";
            this.QRCode.Location = new System.Drawing.Point(820, 96);
            this.QRCode.Text = "QR Code";
            this.MicroQRCode.Location = new System.Drawing.Point(580, 121);
            this.MicroQRCode.Text = "Micro QR";
            this.PDF417.Location = new System.Drawing.Point(700, 121);
            this.PDF417.Text = "PDF417";
            this.AztecCode.Location = new System.Drawing.Point(820, 121);
            this.AztecCode.Text = "Aztec";
            this.GS1DataMatrix.AutoSize = true;
            this.GS1DataMatrix.Location = new System.Drawing.Point(580, 146);
            this.GS1DataMatrix.Text = "GS1 DataMatrix";
            this.GS1QRCode.Location = new System.Drawing.Point(700, 146);
            this.GS1QRCode.Text = "GS1 QR Code";
            this.GS1AztecCode.Location = new System.Drawing.Point(820, 146);
            this.GS1AztecCode.Text = "GS1 Aztec";
            this.btn_createModel.Location = new System.Drawing.Point(580, 174);
            this.btn_createModel.Size = new System.Drawing.Size(365, 25);
            this.btn_createModel.Text = "创建模型";
            // 
            // Modelselect, btn_deleteModel
            // 
            this.Modelselect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Modelselect.Location = new System.Drawing.Point(580, 208);
            this.Modelselect.Size = new System.Drawing.Size(285, 21);
            this.btn_deleteModel.Location = new System.Drawing.Point(870, 206);
            this.btn_deleteModel.Size = new System.Drawing.Size(75, 25);
            this.btn_deleteModel.Text = "删除模型";
            // 
            // dataGridView1: the selected model's parameters
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.Columns.Add("ParamName", "参数名称");
            this.dataGridView1.Columns.Add("ParamValue", "参数值");
            this.dataGridView1.Columns[0].ReadOnly = true;
            this.dataGridView1.Columns[0].Width = 200;
            this.dataGridView1.Columns[1].Width = 120;
            this.dataGridView1.Location = new System.Drawing.Point(580, 238);
            this.dataGridView1.Size = new System.Drawing.Size(365, 200);
            // 
            // btn_writeModel, btn_standard, btn_enhanced, btn_maximum
            // 
            this.btn_writeModel.Location = new System.Drawing.Point(580, 444);
            this.btn_writeModel.Size = new System.Drawing.Size(86, 25);
            this.btn_writeModel.Text = "写入参数";
            this.btn_standard.Location = new System.Drawing.Point(673, 444);
            this.btn_standard.Size = new System.Drawing.Size(86, 25);
            this.btn_standard.Text = "标准";
            this.btn_enhanced.Location = new System.Drawing.Point(766, 444);
            this.btn_enhanced.Size = new System.Drawing.Size(86, 25);
            this.btn_enhanced.Text = "增强";
            this.btn_maximum.Location = new System.Drawing.Point(859, 444);
            this.btn_maximum.Size = new System.Drawing.Size(86, 25);
            this.btn_maximum.Text = "最大识别";
            // 
            // label3, cNumericUpDown6: how many codes; label4, comboBox1: the text colour
            // 
            this.label3.Location = new System.Drawing.Point(580, 481);
            this.label3.Size = new System.Drawing.Size(60, 20);
            this.label3.Text = "数量";
            this.cNumericUpDown6.Location = new System.Drawing.Point(645, 478);
            this.cNumericUpDown6.Minimum = 1;
            this.cNumericUpDown6.Size = new System.Drawing.Size(80, 21);
            this.label4.Location = new System.Drawing.Point(760, 481);
            this.label4.Size = new System.Drawing.Size(60, 20);
            this.label4.Text = "颜色";
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.Items.AddRange(new object[] { "#339933", "#FF0000", "#0000FF", "#FFFF00", "#00FFFF", "#FFFFFF" });
            this.comboBox1.Location = new System.Drawing.Point(825, 478);
            this.comboBox1.Size = new System.Drawing.Size(120, 21);
            // 
            // cCheckBox2, cCheckBox3, cCheckBox4: what the run shows
            // 
            this.cCheckBox2.Location = new System.Drawing.Point(580, 510);
            this.cCheckBox2.Text = "显示轮廓";
            this.cCheckBox3.Location = new System.Drawing.Point(700, 510);
            this.cCheckBox3.Text = "显示字符";
            this.cCheckBox4.Location = new System.Drawing.Point(820, 510);
            this.cCheckBox4.Text = "显示区域";
            // 
            // cRadioBox1, cRadioBox2: where the run searches
            // 
            this.cRadioBox1.Location = new System.Drawing.Point(580, 540);
            this.cRadioBox1.Text = "全图搜索";
            this.cRadioBox2.Location = new System.Drawing.Point(700, 540);
            this.cRadioBox2.Text = "自定义区域";
            // 
            // btn_run, cTextBox1: the time of the run in ms
            // 
            this.btn_run.Location = new System.Drawing.Point(580, 580);
            this.btn_run.Size = new System.Drawing.Size(120, 28);
            this.btn_run.Text = "运行";
            this.cTextBox1.Location = new System.Drawing.Point(715, 584);
            this.cTextBox1.ReadOnly = true;
            this.cTextBox1.Size = new System.Drawing.Size(230, 21);
            // 
            // UI_DataCode
            // 
            this.ClientSize = new System.Drawing.Size(960, 620);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                this.hWindow_Final1, this.dgv_barcodeFindResult, this.label1, this.linkControls1, this.label2, this.linkControls2,
                this.tbx_imagePath, this.btn_selectPath, this.Allcheck, this.DataMatrixECC200, this.QRCode, this.MicroQRCode,
                this.PDF417, this.AztecCode, this.GS1DataMatrix, this.GS1QRCode, this.GS1AztecCode, this.btn_createModel,
                this.Modelselect, this.btn_deleteModel, this.dataGridView1, this.btn_writeModel, this.btn_standard, this.btn_enhanced,
                this.btn_maximum, this.label3, this.cNumericUpDown6, this.label4, this.comboBox1, this.cCheckBox2, this.cCheckBox3,
                this.cCheckBox4, this.cRadioBox1, this.cRadioBox2, this.btn_run, this.cTextBox1 });
            this.Text = "识别二维码";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_barcodeFindResult)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cNumericUpDown6)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        internal ViewWindow.Model.HWindow_Final hWindow_Final1;
        internal System.Windows.Forms.DataGridView dgv_barcodeFindResult;
        private System.Windows.Forms.Label label1;
        internal ZenviNo.LinkControls linkControls1;
        private System.Windows.Forms.Label label2;
        internal ZenviNo.LinkControls linkControls2;
        internal System.Windows.Forms.TextBox tbx_imagePath;
        internal System.Windows.Forms.Button btn_selectPath;
        internal System.Windows.Forms.CheckBox Allcheck;
        internal System.Windows.Forms.CheckBox DataMatrixECC200;
        internal System.Windows.Forms.CheckBox QRCode;
        internal System.Windows.Forms.CheckBox MicroQRCode;
        internal System.Windows.Forms.CheckBox PDF417;
        internal System.Windows.Forms.CheckBox AztecCode;
        internal System.Windows.Forms.CheckBox GS1DataMatrix;
        internal System.Windows.Forms.CheckBox GS1QRCode;
        internal System.Windows.Forms.CheckBox GS1AztecCode;
        internal System.Windows.Forms.Button btn_createModel;
        internal System.Windows.Forms.ComboBox Modelselect;
        internal System.Windows.Forms.Button btn_deleteModel;
        internal System.Windows.Forms.DataGridView dataGridView1;
        internal System.Windows.Forms.Button btn_writeModel;
        internal System.Windows.Forms.Button btn_standard;
        internal System.Windows.Forms.Button btn_enhanced;
        internal System.Windows.Forms.Button btn_maximum;
        private System.Windows.Forms.Label label3;
        internal System.Windows.Forms.NumericUpDown cNumericUpDown6;
        private System.Windows.Forms.Label label4;
        internal System.Windows.Forms.ComboBox comboBox1;
        internal System.Windows.Forms.CheckBox cCheckBox2;
        internal System.Windows.Forms.CheckBox cCheckBox3;
        internal System.Windows.Forms.CheckBox cCheckBox4;
        internal System.Windows.Forms.RadioButton cRadioBox1;
        internal System.Windows.Forms.RadioButton cRadioBox2;
        internal System.Windows.Forms.Button btn_run;
        internal ZenviNo.CTextBox cTextBox1;
    }
}
