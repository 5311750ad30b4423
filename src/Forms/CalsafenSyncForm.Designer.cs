namespace OutlookAddInCalsafen.Forms
{
    partial class CalsafenSyncForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsafenSyncForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnNacistzCalsafen = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.dgvUdalosti = new System.Windows.Forms.DataGridView();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvUdalosti)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnNacistzCalsafen);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 236);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(482, 31);
            this.panel1.TabIndex = 2;
            // 
            // btnNacistzCalsafen
            // 
            this.btnNacistzCalsafen.Location = new System.Drawing.Point(3, 5);
            this.btnNacistzCalsafen.Name = "btnNacistzCalsafen";
            this.btnNacistzCalsafen.Size = new System.Drawing.Size(103, 23);
            this.btnNacistzCalsafen.TabIndex = 2;
            this.btnNacistzCalsafen.Text = "Načíst Události";
            this.btnNacistzCalsafen.UseVisualStyleBackColor = true;
            this.btnNacistzCalsafen.Click += new System.EventHandler(this.btnNacistzCalsafen_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgvUdalosti);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(482, 236);
            this.panel2.TabIndex = 3;
            // 
            // dgvUdalosti
            // 
            this.dgvUdalosti.AllowUserToAddRows = false;
            this.dgvUdalosti.AllowUserToDeleteRows = false;
            this.dgvUdalosti.AllowUserToResizeRows = false;
            this.dgvUdalosti.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvUdalosti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvUdalosti.Location = new System.Drawing.Point(0, 0);
            this.dgvUdalosti.Name = "dgvUdalosti";
            this.dgvUdalosti.ReadOnly = true;
            this.dgvUdalosti.Size = new System.Drawing.Size(482, 236);
            this.dgvUdalosti.TabIndex = 1;
            // 
            // CalsafenSyncForm
            // 
            this.AcceptButton = this.btnNacistzCalsafen;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(482, 267);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CalsafenSyncForm";
            this.Text = "CalsafenSyncForm";
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvUdalosti)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnNacistzCalsafen;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridView dgvUdalosti;
    }
}
