using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Aspose.Email.Outlook;

namespace VelraVik
{
    /// <summary>
    /// Export dialog: the user picks the format, the naming convention and the destination folder,
    /// then quadeLix.ProgressExport writes the messages. The choices are the ones ProgressExport
    /// switches on.
    /// </summary>
    public class Export : Form
    {
        internal Label labelFormat;
        internal ComboBox comboFormat;
        internal Label labelNaming;
        internal ComboBox comboNaming;
        internal Label labelDestination;
        internal TextBox textDestination;
        internal Button btnBrowse;
        internal Button btnExport;
        internal Button btnCancel;
        private FolderBrowserDialog folderBrowserDialog;
        private List<MapiMessage> Messages;

        public Export(List<MapiMessage> messages)
        {
            InitializeComponent();
            Messages = messages;
            comboFormat.SelectedIndex = 0;
            comboNaming.SelectedIndex = 0;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                textDestination.Text = folderBrowserDialog.SelectedPath;
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!Directory.Exists(textDestination.Text))
            {
                MessageBox.Show(this, "Please Select A Destination Folder!");
                return;
            }
            quadeLix.ProgressExport progress = new quadeLix.ProgressExport(Messages, comboNaming.Text, textDestination.Text, comboFormat.Text);
            if (progress.ShowDialog(this) == DialogResult.OK)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void InitializeComponent()
        {
            this.labelFormat = new System.Windows.Forms.Label();
            this.comboFormat = new System.Windows.Forms.ComboBox();
            this.labelNaming = new System.Windows.Forms.Label();
            this.comboNaming = new System.Windows.Forms.ComboBox();
            this.labelDestination = new System.Windows.Forms.Label();
            this.textDestination = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.SuspendLayout();
            // 
            // labelFormat
            // 
            this.labelFormat.AutoSize = true;
            this.labelFormat.Location = new System.Drawing.Point(12, 18);
            this.labelFormat.Name = "labelFormat";
            this.labelFormat.Text = "Format";
            // 
            // comboFormat
            // 
            this.comboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFormat.Items.AddRange(new object[] { "eml", "emlx", "html", "mhtml", "rtf" });
            this.comboFormat.Location = new System.Drawing.Point(130, 15);
            this.comboFormat.Name = "comboFormat";
            this.comboFormat.Size = new System.Drawing.Size(230, 21);
            this.comboFormat.TabIndex = 0;
            // 
            // labelNaming
            // 
            this.labelNaming.AutoSize = true;
            this.labelNaming.Location = new System.Drawing.Point(12, 51);
            this.labelNaming.Name = "labelNaming";
            this.labelNaming.Text = "Naming convention";
            // 
            // comboNaming
            // 
            this.comboNaming.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboNaming.Items.AddRange(new object[] {
            "Subject",
            "Subject+Date(YYYY-MM-DD)",
            "Subject+Date(DD-MM-YYYY)",
            "Date(YYYY-MM-DD)+Subject",
            "From+Subject+Date(DD-MM-YYYY)",
            "From+Subject+Date(YYYY-MM-DD)",
            "Date(DD-MM-YYYY)+From+Subject",
            "Date(YYYY-MM-DD)+From+Subject"});
            this.comboNaming.Location = new System.Drawing.Point(130, 48);
            this.comboNaming.Name = "comboNaming";
            this.comboNaming.Size = new System.Drawing.Size(230, 21);
            this.comboNaming.TabIndex = 1;
            // 
            // labelDestination
            // 
            this.labelDestination.AutoSize = true;
            this.labelDestination.Location = new System.Drawing.Point(12, 84);
            this.labelDestination.Name = "labelDestination";
            this.labelDestination.Text = "Destination folder";
            // 
            // textDestination
            // 
            this.textDestination.Location = new System.Drawing.Point(130, 81);
            this.textDestination.Name = "textDestination";
            this.textDestination.Size = new System.Drawing.Size(230, 20);
            this.textDestination.TabIndex = 2;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Location = new System.Drawing.Point(366, 79);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 3;
            this.btnBrowse.Text = "Browse...";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(255, 120);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(90, 27);
            this.btnExport.TabIndex = 4;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(351, 120);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // Export
            // 
            this.AcceptButton = this.btnExport;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(453, 160);
            this.Controls.Add(this.labelFormat);
            this.Controls.Add(this.comboFormat);
            this.Controls.Add(this.labelNaming);
            this.Controls.Add(this.comboNaming);
            this.Controls.Add(this.labelDestination);
            this.Controls.Add(this.textDestination);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Export";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Export";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
