using System;
using System.Windows.Forms;
using VelraVik;

namespace TREEKS_LICENSING_NET_LIBRARY
{
    /// <summary>
    /// Licence dialog the splash shows when no valid licence is found: start a trial, or activate a
    /// purchased licence. It closes with OK once either succeeds; closed otherwise, it returns Cancel.
    /// </summary>
    public class frmLicense : Form
    {
        internal Label Label1;
        internal Button btnTrial;
        internal Button btnActivate;

        public frmLicense()
        {
            InitializeComponent();
        }

        private void btnTrial_Click(object sender, EventArgs e)
        {
            this.UseWaitCursor = true;
            string strRes = new TLLInterface().ActivateTrial();
            this.UseWaitCursor = false;
            if (strRes == "OK")
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
            {
                MessageBox.Show(this, "The trial could not be started: " + strRes, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            ActivateNow frm = new ActivateNow();
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void InitializeComponent()
        {
            this.Label1 = new System.Windows.Forms.Label();
            this.btnTrial = new System.Windows.Forms.Button();
            this.btnActivate = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Label1
            // 
            this.Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.Label1.Location = new System.Drawing.Point(12, 15);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(400, 45);
            this.Label1.Text = "No valid license was found. Start a trial, or activate a purchased license.";
            // 
            // btnTrial
            // 
            this.btnTrial.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnTrial.Location = new System.Drawing.Point(95, 70);
            this.btnTrial.Name = "btnTrial";
            this.btnTrial.Size = new System.Drawing.Size(110, 31);
            this.btnTrial.TabIndex = 0;
            this.btnTrial.Text = "Start trial";
            this.btnTrial.UseVisualStyleBackColor = true;
            this.btnTrial.Click += new System.EventHandler(this.btnTrial_Click);
            // 
            // btnActivate
            // 
            this.btnActivate.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.btnActivate.Location = new System.Drawing.Point(215, 70);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new System.Drawing.Size(110, 31);
            this.btnActivate.TabIndex = 1;
            this.btnActivate.Text = "Activate";
            this.btnActivate.UseVisualStyleBackColor = true;
            this.btnActivate.Click += new System.EventHandler(this.btnActivate_Click);
            // 
            // frmLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(424, 115);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.btnTrial);
            this.Controls.Add(this.btnActivate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "License";
            this.ResumeLayout(false);
        }
    }
}
