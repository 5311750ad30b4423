namespace OutlookAddInCalsafen.Forms
{
    partial class CalsafenEventForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CalsafenEventForm));
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.label15 = new System.Windows.Forms.Label();
            this.btnCleanOsoba = new System.Windows.Forms.Button();
            this.btnOsoby = new System.Windows.Forms.Button();
            this.tbOsoba = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tbOrganizator = new System.Windows.Forms.TextBox();
            this.tbStatus = new System.Windows.Forms.TextBox();
            this.cbDulezitost = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.btnCleanObchPripad = new System.Windows.Forms.Button();
            this.btnCleanFirma = new System.Windows.Forms.Button();
            this.btnFirmy = new System.Windows.Forms.Button();
            this.btnObchPripady = new System.Windows.Forms.Button();
            this.tbFirma = new System.Windows.Forms.TextBox();
            this.tbObchPripad = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbLocation = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tbSubject = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbEnd = new System.Windows.Forms.TextBox();
            this.tbStart = new System.Windows.Forms.TextBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.label4 = new System.Windows.Forms.Label();
            this.tbBody = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbEntryId = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbKategorie = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbCasAktualizace = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbCasVytvoreni = new System.Windows.Forms.TextBox();
            this.chbCalsafen = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.label15);
            this.tabPage1.Controls.Add(this.btnCleanOsoba);
            this.tabPage1.Controls.Add(this.btnOsoby);
            this.tabPage1.Controls.Add(this.tbOsoba);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.tbOrganizator);
            this.tabPage1.Controls.Add(this.tbStatus);
            this.tabPage1.Controls.Add(this.cbDulezitost);
            this.tabPage1.Controls.Add(this.label7);
            this.tabPage1.Controls.Add(this.btnCleanObchPripad);
            this.tabPage1.Controls.Add(this.btnCleanFirma);
            this.tabPage1.Controls.Add(this.btnFirmy);
            this.tabPage1.Controls.Add(this.btnObchPripady);
            this.tabPage1.Controls.Add(this.tbFirma);
            this.tabPage1.Controls.Add(this.tbObchPripad);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.tbLocation);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.label3);
            this.tabPage1.Controls.Add(this.tbSubject);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.label5);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.tbEnd);
            this.tabPage1.Controls.Add(this.tbStart);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // btnCleanOsoba
            // 
            resources.ApplyResources(this.btnCleanOsoba, "btnCleanOsoba");
            this.btnCleanOsoba.Name = "btnCleanOsoba";
            this.btnCleanOsoba.UseVisualStyleBackColor = true;
            this.btnCleanOsoba.Click += new System.EventHandler(this.btnCleanOsoba_Click);
            this.btnCleanOsoba.MouseHover += new System.EventHandler(this.btnCleanOsoba_MouseHover);
            // 
            // btnOsoby
            // 
            resources.ApplyResources(this.btnOsoby, "btnOsoby");
            this.btnOsoby.Name = "btnOsoby";
            this.btnOsoby.UseVisualStyleBackColor = true;
            this.btnOsoby.Click += new System.EventHandler(this.btnOsoby_Click);
            this.btnOsoby.MouseHover += new System.EventHandler(this.btnOsoby_MouseHover);
            // 
            // tbOsoba
            // 
            resources.ApplyResources(this.tbOsoba, "tbOsoba");
            this.tbOsoba.Name = "tbOsoba";
            this.tbOsoba.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tbOrganizator
            // 
            resources.ApplyResources(this.tbOrganizator, "tbOrganizator");
            this.tbOrganizator.Name = "tbOrganizator";
            this.tbOrganizator.ReadOnly = true;
            // 
            // tbStatus
            // 
            resources.ApplyResources(this.tbStatus, "tbStatus");
            this.tbStatus.Name = "tbStatus";
            this.tbStatus.ReadOnly = true;
            // 
            // cbDulezitost
            // 
            this.cbDulezitost.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cbDulezitost, "cbDulezitost");
            this.cbDulezitost.FormattingEnabled = true;
            this.cbDulezitost.Name = "cbDulezitost";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // btnCleanObchPripad
            // 
            resources.ApplyResources(this.btnCleanObchPripad, "btnCleanObchPripad");
            this.btnCleanObchPripad.Name = "btnCleanObchPripad";
            this.btnCleanObchPripad.UseVisualStyleBackColor = true;
            this.btnCleanObchPripad.Click += new System.EventHandler(this.btnCleanObchPripad_Click);
            this.btnCleanObchPripad.MouseHover += new System.EventHandler(this.btnCleanObchPripad_MouseHover);
            // 
            // btnCleanFirma
            // 
            resources.ApplyResources(this.btnCleanFirma, "btnCleanFirma");
            this.btnCleanFirma.Name = "btnCleanFirma";
            this.btnCleanFirma.UseVisualStyleBackColor = true;
            this.btnCleanFirma.Click += new System.EventHandler(this.btnCleanFirma_Click);
            this.btnCleanFirma.MouseHover += new System.EventHandler(this.btnCleanFirma_MouseHover);
            // 
            // btnFirmy
            // 
            resources.ApplyResources(this.btnFirmy, "btnFirmy");
            this.btnFirmy.Name = "btnFirmy";
            this.btnFirmy.UseVisualStyleBackColor = true;
            this.btnFirmy.Click += new System.EventHandler(this.btnFirmy_Click);
            this.btnFirmy.MouseHover += new System.EventHandler(this.btnFirmy_MouseHover);
            // 
            // btnObchPripady
            // 
            resources.ApplyResources(this.btnObchPripady, "btnObchPripady");
            this.btnObchPripady.Name = "btnObchPripady";
            this.btnObchPripady.UseVisualStyleBackColor = true;
            this.btnObchPripady.Click += new System.EventHandler(this.btnObchPripady_Click);
            this.btnObchPripady.MouseHover += new System.EventHandler(this.btnObchPripady_MouseHover);
            // 
            // tbFirma
            // 
            resources.ApplyResources(this.tbFirma, "tbFirma");
            this.tbFirma.Name = "tbFirma";
            this.tbFirma.ReadOnly = true;
            // 
            // tbObchPripad
            // 
            resources.ApplyResources(this.tbObchPripad, "tbObchPripad");
            this.tbObchPripad.Name = "tbObchPripad";
            this.tbObchPripad.ReadOnly = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // tbLocation
            // 
            resources.ApplyResources(this.tbLocation, "tbLocation");
            this.tbLocation.Name = "tbLocation";
            this.tbLocation.ReadOnly = true;
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbSubject
            // 
            resources.ApplyResources(this.tbSubject, "tbSubject");
            this.tbSubject.Name = "tbSubject";
            this.tbSubject.ReadOnly = true;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbEnd
            // 
            resources.ApplyResources(this.tbEnd, "tbEnd");
            this.tbEnd.Name = "tbEnd";
            this.tbEnd.ReadOnly = true;
            // 
            // tbStart
            // 
            resources.ApplyResources(this.tbStart, "tbStart");
            this.tbStart.Name = "tbStart";
            this.tbStart.ReadOnly = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.tbBody);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.tbEntryId);
            this.tabPage2.Controls.Add(this.label10);
            this.tabPage2.Controls.Add(this.tbKategorie);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.tbCasAktualizace);
            this.tabPage2.Controls.Add(this.label8);
            this.tabPage2.Controls.Add(this.tbCasVytvoreni);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbBody
            // 
            resources.ApplyResources(this.tbBody, "tbBody");
            this.tbBody.Name = "tbBody";
            this.tbBody.ReadOnly = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // tbEntryId
            // 
            resources.ApplyResources(this.tbEntryId, "tbEntryId");
            this.tbEntryId.Name = "tbEntryId";
            this.tbEntryId.ReadOnly = true;
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tbKategorie
            // 
            resources.ApplyResources(this.tbKategorie, "tbKategorie");
            this.tbKategorie.Name = "tbKategorie";
            this.tbKategorie.ReadOnly = true;
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // tbCasAktualizace
            // 
            resources.ApplyResources(this.tbCasAktualizace, "tbCasAktualizace");
            this.tbCasAktualizace.Name = "tbCasAktualizace";
            this.tbCasAktualizace.ReadOnly = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // tbCasVytvoreni
            // 
            resources.ApplyResources(this.tbCasVytvoreni, "tbCasVytvoreni");
            this.tbCasVytvoreni.Name = "tbCasVytvoreni";
            this.tbCasVytvoreni.ReadOnly = true;
            // 
            // chbCalsafen
            // 
            resources.ApplyResources(this.chbCalsafen, "chbCalsafen");
            this.chbCalsafen.Name = "chbCalsafen";
            this.chbCalsafen.UseVisualStyleBackColor = true;
            // 
            // CalsafenEventForm
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.chbCalsafen);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "CalsafenEventForm";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.AddInCalsaFenForm_Shown);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cbDulezitost;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbLocation;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbSubject;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbEnd;
        private System.Windows.Forms.TextBox tbStart;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbBody;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbEntryId;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbKategorie;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbCasAktualizace;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbCasVytvoreni;
        private System.Windows.Forms.CheckBox chbCalsafen;
        private System.Windows.Forms.Button btnFirmy;
        private System.Windows.Forms.Button btnObchPripady;
        private System.Windows.Forms.TextBox tbFirma;
        private System.Windows.Forms.TextBox tbObchPripad;
        private System.Windows.Forms.Button btnCleanObchPripad;
        private System.Windows.Forms.Button btnCleanFirma;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox tbOrganizator;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox tbStatus;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Button btnCleanOsoba;
        private System.Windows.Forms.Button btnOsoby;
        private System.Windows.Forms.TextBox tbOsoba;
    }
}
