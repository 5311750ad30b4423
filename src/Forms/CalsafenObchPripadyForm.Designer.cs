namespace OutlookAddInCalsafen.Forms
{
    partial class CalsafenObchPripadyForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                // A search still due from the last keystroke would run on the disposed form.
                timer.Dispose();
                foreach (System.Drawing.SolidBrush brush in new[] { itemForegroundBrushSelected, itemForegroundBrush, itemBackgroundBrushSelected, itemBackgroundBrush1, itemBackgroundBrush2 })
                    brush.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsafenObchPripadyForm));
            this.tbSearch = new System.Windows.Forms.TextBox();
            this.lbObchPrip = new System.Windows.Forms.ListBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.chbActiveOnly = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lPocet = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // tbSearch
            // 
            resources.ApplyResources(this.tbSearch, "tbSearch");
            this.tbSearch.Name = "tbSearch";
            this.tbSearch.TextChanged += new System.EventHandler(this.tbSearch_TextChanged);
            // 
            // lbObchPrip
            // 
            this.lbObchPrip.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbObchPrip.FormattingEnabled = true;
            resources.ApplyResources(this.lbObchPrip, "lbObchPrip");
            this.lbObchPrip.Name = "lbObchPrip";
            this.lbObchPrip.Click += new System.EventHandler(this.lbObchPrip_Click);
            this.lbObchPrip.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbObchPrip_DrawItem);
            this.lbObchPrip.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbObchPrip_MeasureItem);
            this.lbObchPrip.SelectedIndexChanged += new System.EventHandler(this.lbObchPrip_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chbActiveOnly
            // 
            resources.ApplyResources(this.chbActiveOnly, "chbActiveOnly");
            this.chbActiveOnly.Checked = true;
            this.chbActiveOnly.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbActiveOnly.Name = "chbActiveOnly";
            this.chbActiveOnly.UseVisualStyleBackColor = true;
            this.chbActiveOnly.Click += new System.EventHandler(this.chbActiveOnly_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lPocet
            // 
            resources.ApplyResources(this.lPocet, "lPocet");
            this.lPocet.Name = "lPocet";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // CalsafenObchPripadyForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.lPocet);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chbActiveOnly);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lbObchPrip);
            this.Controls.Add(this.tbSearch);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CalsafenObchPripadyForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox tbSearch;
        private System.Windows.Forms.ListBox lbObchPrip;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.CheckBox chbActiveOnly;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lPocet;
        private System.Windows.Forms.Label label2;
    }
}
