using System;
using System.IO;
using System.Windows.Forms;

namespace VelraVik
{
    /// <summary>
    /// Offline licence dialog, shown when the licence server can't be reached: it shows this
    /// computer's hardware ID for the user to send, and registers the licence file the user picks.
    /// </summary>
    public class frmOfflineLicense : Form
    {
        internal Label Label1;
        internal TextBox txtHardwareID;
        internal Label Label2;
        internal TextBox txtLicenseFile;
        internal Button btnBrowse;
        internal Button btnRegister;
        private OpenFileDialog openFileDialog;
        private TLLInterface tlli = new TLLInterface();

        public frmOfflineLicense()
        {
            InitializeComponent();
            txtHardwareID.Text = tlli.GetActualHardwareID();
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) == DialogResult.OK)
            {
                txtLicenseFile.Text = openFileDialog.FileName;
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            string strRes;
            try
            {
                strRes = tlli.Register(File.ReadAllText(txtLicenseFile.Text));
            }
            catch (Exception ex)
            {
                strRes = ex.Message;
            }
            if (strRes == "OK")
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, "The license file was not accepted: " + strRes, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void InitializeComponent()
        {
            this.Label1 = new System.Windows.Forms.Label();
            this.txtHardwareID = new System.Windows.Forms.TextBox();
            this.Label2 = new System.Windows.Forms.Label();
            this.txtLicenseFile = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnRegister = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // Label1
            // 
            this.Label1.Location = new System.Drawing.Point(12, 12);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(430, 30);
            this.Label1.Text = "The license server can't be reached. Send this computer's hardware ID to get a license file, then register the file below.";
            // 
            // txtHardwareID
            // 
            this.txtHardwareID.Location = new System.Drawing.Point(12, 45);
            this.txtHardwareID.Name = "txtHardwareID";
            this.txtHardwareID.ReadOnly = true;
            this.txtHardwareID.Size = new System.Drawing.Size(430, 20);
            this.txtHardwareID.TabIndex = 0;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.Label2.Location = new System.Drawing.Point(12, 80);
            this.Label2.Name = "Label2";
            this.Label2.Text = "License file:";
            // 
            // txtLicenseFile
            // 
            this.txtLicenseFile.Location = new System.Drawing.Point(12, 98);
            this.txtLicenseFile.Name = "txtLicenseFile";
            this.txtLicenseFile.Size = new System.Drawing.Size(345, 20);
            this.txtLicenseFile.TabIndex = 1;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(363, 96);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(79, 23);
            this.btnBrowse.TabIndex = 2;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(363, 130);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(79, 27);
            this.btnRegister.TabIndex = 3;
            this.btnRegister.Text = "Register";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "License files (*.key;*.xml)|*.key;*.xml|All files (*.*)|*.*";
            // 
            // frmOfflineLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(454, 170);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.txtHardwareID);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.txtLicenseFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnRegister);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmOfflineLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Offline license";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
