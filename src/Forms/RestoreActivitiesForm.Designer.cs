namespace OutlookAddInCalsafen.Forms
{
    partial class RestoreActivitiesForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNactiData = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chbUkoly = new System.Windows.Forms.CheckBox();
            this.chbTelefonaty = new System.Windows.Forms.CheckBox();
            this.chbSchuzky = new System.Windows.Forms.CheckBox();
            this.chbUdalosti = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.gvCalsafen = new System.Windows.Forms.DataGridView();
            this.Selected = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.calsafenAktivitaType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calsafen_status = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calsafen_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.calsafen_title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvCalsafen)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Location = new System.Drawing.Point(147, 109);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Size = new System.Drawing.Size(526, 165);
            this.splitContainer1.SplitterDistance = 82;
            this.splitContainer1.TabIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnNactiData);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btnOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 285);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(685, 50);
            this.panel1.TabIndex = 10;
            // 
            // btnNactiData
            // 
            this.btnNactiData.Location = new System.Drawing.Point(393, 16);
            this.btnNactiData.Name = "btnNactiData";
            this.btnNactiData.Size = new System.Drawing.Size(75, 23);
            this.btnNactiData.TabIndex = 11;
            this.btnNactiData.Text = "Načti Data";
            this.btnNactiData.UseVisualStyleBackColor = true;
            this.btnNactiData.Click += new System.EventHandler(this.btnNactiData_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chbUkoly);
            this.groupBox1.Controls.Add(this.chbTelefonaty);
            this.groupBox1.Controls.Add(this.chbSchuzky);
            this.groupBox1.Controls.Add(this.chbUdalosti);
            this.groupBox1.Location = new System.Drawing.Point(12, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(339, 36);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Typy aktivit";
            // 
            // chbUkoly
            // 
            this.chbUkoly.AutoSize = true;
            this.chbUkoly.Checked = true;
            this.chbUkoly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbUkoly.Location = new System.Drawing.Point(231, 19);
            this.chbUkoly.Name = "chbUkoly";
            this.chbUkoly.Size = new System.Drawing.Size(53, 17);
            this.chbUkoly.TabIndex = 3;
            this.chbUkoly.Text = "Úkoly";
            this.chbUkoly.UseVisualStyleBackColor = true;
            // 
            // chbTelefonaty
            // 
            this.chbTelefonaty.AutoSize = true;
            this.chbTelefonaty.Checked = true;
            this.chbTelefonaty.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbTelefonaty.Location = new System.Drawing.Point(149, 19);
            this.chbTelefonaty.Name = "chbTelefonaty";
            this.chbTelefonaty.Size = new System.Drawing.Size(76, 17);
            this.chbTelefonaty.TabIndex = 2;
            this.chbTelefonaty.Text = "Telefonáty";
            this.chbTelefonaty.UseVisualStyleBackColor = true;
            // 
            // chbSchuzky
            // 
            this.chbSchuzky.AutoSize = true;
            this.chbSchuzky.Checked = true;
            this.chbSchuzky.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbSchuzky.Location = new System.Drawing.Point(76, 19);
            this.chbSchuzky.Name = "chbSchuzky";
            this.chbSchuzky.Size = new System.Drawing.Size(67, 17);
            this.chbSchuzky.TabIndex = 1;
            this.chbSchuzky.Text = "Schůzky";
            this.chbSchuzky.UseVisualStyleBackColor = true;
            // 
            // chbUdalosti
            // 
            this.chbUdalosti.AutoSize = true;
            this.chbUdalosti.Checked = true;
            this.chbUdalosti.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbUdalosti.Location = new System.Drawing.Point(6, 19);
            this.chbUdalosti.Name = "chbUdalosti";
            this.chbUdalosti.Size = new System.Drawing.Size(64, 17);
            this.chbUdalosti.TabIndex = 0;
            this.chbUdalosti.Text = "Události";
            this.chbUdalosti.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(583, 16);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Zavřít";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnOk.Location = new System.Drawing.Point(486, 16);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "Odeslat";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // gvCalsafen
            // 
            this.gvCalsafen.AllowUserToAddRows = false;
            this.gvCalsafen.AllowUserToDeleteRows = false;
            this.gvCalsafen.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gvCalsafen.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Selected,
            this.calsafenAktivitaType,
            this.calsafen_status,
            this.calsafen_id,
            this.calsafen_title});
            this.gvCalsafen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gvCalsafen.Location = new System.Drawing.Point(0, 0);
            this.gvCalsafen.Name = "gvCalsafen";
            this.gvCalsafen.RowHeadersVisible = false;
            this.gvCalsafen.Size = new System.Drawing.Size(685, 285);
            this.gvCalsafen.TabIndex = 11;
            // 
            // Selected
            // 
            this.Selected.FalseValue = "false";
            this.Selected.HeaderText = "";
            this.Selected.Name = "Selected";
            this.Selected.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Selected.TrueValue = "true";
            this.Selected.Width = 30;
            // 
            // calsafenAktivitaType
            // 
            this.calsafenAktivitaType.DataPropertyName = "calsafenAktivitaType";
            this.calsafenAktivitaType.HeaderText = "Typ";
            this.calsafenAktivitaType.Name = "calsafenAktivitaType";
            this.calsafenAktivitaType.ReadOnly = true;
            // 
            // calsafen_status
            // 
            this.calsafen_status.DataPropertyName = "calsafen_status";
            this.calsafen_status.HeaderText = "Pův. Status";
            this.calsafen_status.Name = "calsafen_status";
            this.calsafen_status.ReadOnly = true;
            // 
            // calsafen_id
            // 
            this.calsafen_id.DataPropertyName = "calsafen_id";
            this.calsafen_id.HeaderText = "Id";
            this.calsafen_id.Name = "calsafen_id";
            this.calsafen_id.ReadOnly = true;
            this.calsafen_id.Width = 50;
            // 
            // calsafen_title
            // 
            this.calsafen_title.DataPropertyName = "calsafen_title";
            this.calsafen_title.HeaderText = "Předmět";
            this.calsafen_title.Name = "calsafen_title";
            this.calsafen_title.Width = 200;
            // 
            // RestoreActivitiesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(685, 335);
            this.Controls.Add(this.gvCalsafen);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitContainer1);
            this.Name = "RestoreActivitiesForm";
            this.Text = "Obnovení zrušených aktivit";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RestoreActivitiesForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvCalsafen)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnNactiData;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox chbUkoly;
        private System.Windows.Forms.CheckBox chbTelefonaty;
        private System.Windows.Forms.CheckBox chbSchuzky;
        private System.Windows.Forms.CheckBox chbUdalosti;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.DataGridView gvCalsafen;
        private System.Windows.Forms.DataGridViewCheckBoxColumn Selected;
        private System.Windows.Forms.DataGridViewTextBoxColumn calsafenAktivitaType;
        private System.Windows.Forms.DataGridViewTextBoxColumn calsafen_status;
        private System.Windows.Forms.DataGridViewTextBoxColumn calsafen_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn calsafen_title;
    }
}
