namespace TLWin
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
		#region Windows フォーム デザイナーで生成されたコード
		
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            this.btnRun = new System.Windows.Forms.Button();
            this.txtInputFile = new System.Windows.Forms.ComboBox();
            this.txtTemplateFile = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cboOutSelect = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnOpen1 = new System.Windows.Forms.Button();
            this.btnOpen2 = new System.Windows.Forms.Button();
            this.cboEnc = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.chkBom = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkDataRowBase = new System.Windows.Forms.CheckBox();
            this.label15 = new System.Windows.Forms.Label();
            this.txtShp = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.txtEtc = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.txtKakutyoshi = new System.Windows.Forms.TextBox();
            this.rdoSheetPtnAll = new System.Windows.Forms.RadioButton();
            this.rdoSheetPtnSelect = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.txtSheetName = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.txtDataStart = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.chkTitleTwo = new System.Windows.Forms.CheckBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTitleEnd = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTitleStart = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnRun
            // 
            this.btnRun.Location = new System.Drawing.Point(596, 260);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(75, 23);
            this.btnRun.TabIndex = 14;
            this.btnRun.Text = "実行";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // txtInputFile
            // 
            this.txtInputFile.AllowDrop = true;
            this.txtInputFile.Location = new System.Drawing.Point(79, 6);
            this.txtInputFile.Name = "txtInputFile";
            this.txtInputFile.Size = new System.Drawing.Size(506, 20);
            this.txtInputFile.TabIndex = 1;
            this.txtInputFile.TextChanged += new System.EventHandler(this.txtInputFile_TextChanged);
            this.txtInputFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtFile_DragDrop);
            this.txtInputFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtFile_DragEnter);
            this.txtInputFile.Leave += new System.EventHandler(this.txtInputFile_Leave);
            // 
            // txtTemplateFile
            // 
            this.txtTemplateFile.AllowDrop = true;
            this.txtTemplateFile.Location = new System.Drawing.Point(79, 235);
            this.txtTemplateFile.Name = "txtTemplateFile";
            this.txtTemplateFile.Size = new System.Drawing.Size(506, 20);
            this.txtTemplateFile.TabIndex = 7;
            this.txtTemplateFile.DragDrop += new System.Windows.Forms.DragEventHandler(this.txtFile_DragDrop);
            this.txtTemplateFile.DragEnter += new System.Windows.Forms.DragEventHandler(this.txtFile_DragEnter);
            this.txtTemplateFile.Leave += new System.EventHandler(this.txtTemplateFile_Leave);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "CSVファイル:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 238);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 12);
            this.label2.TabIndex = 6;
            this.label2.Text = "テンプレート:";
            // 
            // cboOutSelect
            // 
            this.cboOutSelect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboOutSelect.FormattingEnabled = true;
            this.cboOutSelect.Items.AddRange(new object[] {
            "ファイル",
            "クリップボード"});
            this.cboOutSelect.Location = new System.Drawing.Point(78, 263);
            this.cboOutSelect.Name = "cboOutSelect";
            this.cboOutSelect.Size = new System.Drawing.Size(102, 20);
            this.cboOutSelect.TabIndex = 10;
            this.cboOutSelect.SelectedIndexChanged += new System.EventHandler(this.cboOutSelect_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 268);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(43, 12);
            this.label3.TabIndex = 9;
            this.label3.Text = "出力先:";
            // 
            // btnOpen1
            // 
            this.btnOpen1.Location = new System.Drawing.Point(596, 4);
            this.btnOpen1.Name = "btnOpen1";
            this.btnOpen1.Size = new System.Drawing.Size(75, 23);
            this.btnOpen1.TabIndex = 2;
            this.btnOpen1.Text = "開く";
            this.btnOpen1.UseVisualStyleBackColor = true;
            this.btnOpen1.Click += new System.EventHandler(this.btnOpen1_Click);
            // 
            // btnOpen2
            // 
            this.btnOpen2.Location = new System.Drawing.Point(596, 233);
            this.btnOpen2.Name = "btnOpen2";
            this.btnOpen2.Size = new System.Drawing.Size(75, 23);
            this.btnOpen2.TabIndex = 8;
            this.btnOpen2.Text = "開く";
            this.btnOpen2.UseVisualStyleBackColor = true;
            this.btnOpen2.Click += new System.EventHandler(this.btnOpen2_Click);
            // 
            // cboEnc
            // 
            this.cboEnc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboEnc.FormattingEnabled = true;
            this.cboEnc.Items.AddRange(new object[] {
            "sjis",
            "utf8",
            "unicode"});
            this.cboEnc.Location = new System.Drawing.Point(260, 263);
            this.cboEnc.Name = "cboEnc";
            this.cboEnc.Size = new System.Drawing.Size(83, 20);
            this.cboEnc.TabIndex = 12;
            this.cboEnc.SelectedIndexChanged += new System.EventHandler(this.cboEnc_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(196, 268);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(58, 12);
            this.label4.TabIndex = 11;
            this.label4.Text = "文字コード:";
            // 
            // chkBom
            // 
            this.chkBom.AutoSize = true;
            this.chkBom.Enabled = false;
            this.chkBom.Location = new System.Drawing.Point(349, 267);
            this.chkBom.Name = "chkBom";
            this.chkBom.Size = new System.Drawing.Size(110, 16);
            this.chkBom.TabIndex = 13;
            this.chkBom.Text = "BOMを有効にする";
            this.chkBom.UseVisualStyleBackColor = true;
            this.chkBom.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkDataRowBase);
            this.groupBox1.Controls.Add(this.label15);
            this.groupBox1.Controls.Add(this.txtShp);
            this.groupBox1.Controls.Add(this.label16);
            this.groupBox1.Controls.Add(this.label12);
            this.groupBox1.Controls.Add(this.txtEtc);
            this.groupBox1.Controls.Add(this.label14);
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.txtKakutyoshi);
            this.groupBox1.Controls.Add(this.rdoSheetPtnAll);
            this.groupBox1.Controls.Add(this.rdoSheetPtnSelect);
            this.groupBox1.Controls.Add(this.label11);
            this.groupBox1.Controls.Add(this.txtSheetName);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.txtDataStart);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.chkTitleTwo);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.txtTitleEnd);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.txtTitleStart);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Location = new System.Drawing.Point(81, 29);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(505, 198);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "CSVファイルが、xls,xlsxの場合の設定";
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // chkDataRowBase
            // 
            this.chkDataRowBase.AutoSize = true;
            this.chkDataRowBase.Location = new System.Drawing.Point(18, 116);
            this.chkDataRowBase.Name = "chkDataRowBase";
            this.chkDataRowBase.Size = new System.Drawing.Size(334, 16);
            this.chkDataRowBase.TabIndex = 23;
            this.chkDataRowBase.Text = "タイトル行がデータ行の項目数（列数）より少ない場合チェックする。";
            this.chkDataRowBase.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(273, 169);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(147, 12);
            this.label15.TabIndex = 22;
            this.label15.Text = "例：Rectangle 1,Rectangle 2";
            // 
            // txtShp
            // 
            this.txtShp.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtShp.Location = new System.Drawing.Point(109, 166);
            this.txtShp.Name = "txtShp";
            this.txtShp.Size = new System.Drawing.Size(158, 19);
            this.txtShp.TabIndex = 21;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(6, 169);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(97, 12);
            this.label16.TabIndex = 20;
            this.label16.Text = "シェイプオブジェクト：";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(437, 142);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(53, 12);
            this.label12.TabIndex = 19;
            this.label12.Text = "例：A1,A2";
            // 
            // txtEtc
            // 
            this.txtEtc.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtEtc.Location = new System.Drawing.Point(326, 139);
            this.txtEtc.Name = "txtEtc";
            this.txtEtc.Size = new System.Drawing.Size(107, 19);
            this.txtEtc.TabIndex = 18;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(230, 141);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(90, 12);
            this.label14.TabIndex = 17;
            this.label14.Text = "その他データセル：";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(437, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(37, 12);
            this.label13.TabIndex = 16;
            this.label13.Text = "例：txt";
            // 
            // txtKakutyoshi
            // 
            this.txtKakutyoshi.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtKakutyoshi.Location = new System.Drawing.Point(397, 18);
            this.txtKakutyoshi.Name = "txtKakutyoshi";
            this.txtKakutyoshi.Size = new System.Drawing.Size(34, 19);
            this.txtKakutyoshi.TabIndex = 1;
            // 
            // rdoSheetPtnAll
            // 
            this.rdoSheetPtnAll.AutoSize = true;
            this.rdoSheetPtnAll.Location = new System.Drawing.Point(8, 18);
            this.rdoSheetPtnAll.Name = "rdoSheetPtnAll";
            this.rdoSheetPtnAll.Size = new System.Drawing.Size(395, 16);
            this.rdoSheetPtnAll.TabIndex = 0;
            this.rdoSheetPtnAll.Text = "全シート対象 ※シート名＋左入力欄で指定した拡張子でファイルを保存する。";
            this.rdoSheetPtnAll.UseVisualStyleBackColor = true;
            this.rdoSheetPtnAll.CheckedChanged += new System.EventHandler(this.rdoSheetPtnAll_CheckedChanged);
            // 
            // rdoSheetPtnSelect
            // 
            this.rdoSheetPtnSelect.AutoSize = true;
            this.rdoSheetPtnSelect.Checked = true;
            this.rdoSheetPtnSelect.Location = new System.Drawing.Point(8, 40);
            this.rdoSheetPtnSelect.Name = "rdoSheetPtnSelect";
            this.rdoSheetPtnSelect.Size = new System.Drawing.Size(69, 16);
            this.rdoSheetPtnSelect.TabIndex = 2;
            this.rdoSheetPtnSelect.TabStop = true;
            this.rdoSheetPtnSelect.Text = "シート名：";
            this.rdoSheetPtnSelect.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(273, 42);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(105, 12);
            this.label11.TabIndex = 3;
            this.label11.Text = "例：テストデータシート";
            // 
            // txtSheetName
            // 
            this.txtSheetName.Location = new System.Drawing.Point(78, 39);
            this.txtSheetName.Name = "txtSheetName";
            this.txtSheetName.Size = new System.Drawing.Size(189, 19);
            this.txtSheetName.TabIndex = 3;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(174, 141);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(37, 12);
            this.label9.TabIndex = 13;
            this.label9.Text = "例：C6";
            // 
            // txtDataStart
            // 
            this.txtDataStart.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtDataStart.Location = new System.Drawing.Point(109, 138);
            this.txtDataStart.Name = "txtDataStart";
            this.txtDataStart.Size = new System.Drawing.Size(61, 19);
            this.txtDataStart.TabIndex = 12;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 141);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(95, 12);
            this.label10.TabIndex = 11;
            this.label10.Text = "データ行開始セル：";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkTitleTwo
            // 
            this.chkTitleTwo.AutoSize = true;
            this.chkTitleTwo.Location = new System.Drawing.Point(18, 94);
            this.chkTitleTwo.Name = "chkTitleTwo";
            this.chkTitleTwo.Size = new System.Drawing.Size(461, 16);
            this.chkTitleTwo.TabIndex = 10;
            this.chkTitleTwo.Text = "タイトル行が2行かつ、2行目の方がデータ行と項目数（列数）が一致している場合チェックする。";
            this.chkTitleTwo.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(437, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(36, 12);
            this.label7.TabIndex = 9;
            this.label7.Text = "例：J6";
            // 
            // txtTitleEnd
            // 
            this.txtTitleEnd.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtTitleEnd.Location = new System.Drawing.Point(372, 69);
            this.txtTitleEnd.Name = "txtTitleEnd";
            this.txtTitleEnd.Size = new System.Drawing.Size(61, 19);
            this.txtTitleEnd.TabIndex = 8;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(268, 72);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(102, 12);
            this.label8.TabIndex = 7;
            this.label8.Text = "タイトル行終了セル：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(174, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(37, 12);
            this.label6.TabIndex = 6;
            this.label6.Text = "例：C5";
            // 
            // txtTitleStart
            // 
            this.txtTitleStart.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtTitleStart.Location = new System.Drawing.Point(109, 69);
            this.txtTitleStart.Name = "txtTitleStart";
            this.txtTitleStart.Size = new System.Drawing.Size(61, 19);
            this.txtTitleStart.TabIndex = 5;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 72);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(102, 12);
            this.label5.TabIndex = 4;
            this.label5.Text = "タイトル行開始セル：";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(676, 292);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkBom);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboEnc);
            this.Controls.Add(this.cboOutSelect);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtTemplateFile);
            this.Controls.Add(this.txtInputFile);
            this.Controls.Add(this.btnOpen2);
            this.Controls.Add(this.btnOpen1);
            this.Controls.Add(this.btnRun);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
            this.Text = "テンプレート作成支援言語（T言語）1.5.0";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.ComboBox txtInputFile;
        private System.Windows.Forms.ComboBox txtTemplateFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboOutSelect;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnOpen1;
        private System.Windows.Forms.Button btnOpen2;
        private System.Windows.Forms.ComboBox cboEnc;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox chkBom;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtTitleStart;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtTitleEnd;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.CheckBox chkTitleTwo;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtDataStart;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox txtSheetName;
        private System.Windows.Forms.RadioButton rdoSheetPtnAll;
        private System.Windows.Forms.RadioButton rdoSheetPtnSelect;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtKakutyoshi;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtEtc;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtShp;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.CheckBox chkDataRowBase;
		
	}
}
