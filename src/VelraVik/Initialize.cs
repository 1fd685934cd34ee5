/*
 * Shows a borderless, fixed-size splash window and, after one timer tick, checks the license
 * through the licensing library. A valid license, or an OK from the license dialog, hides this
 * form and opens the dashboard; otherwise the application exits. Minimize and close labels stand
 * in for the missing title bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using TREEKS_LICENSING_NET_LIBRARY;
namespace VelraVik
{
    public class Initialize : Form
    {
        private Label labelMinimize;
        private Label labelClose;
        private Label tasks;
        private Label bigApp;
        private Label appMini;
        private PictureBox pictureBox1;
        private Timer timer1;

        private SaveFileDialog saveFileDialog1;
        private IContainer components = null;
        public Initialize()
        {
            InitializeComponent();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the check run only once, since the modal license dialog keeps
            // processing messages and the timer would tick again.
            timer1.Stop();
            string ErrorMsg = "";
            TLLInterface m = new TLLInterface();

            if (m.IsLicenseValid(ref ErrorMsg))
            {
                RunDashBoard();

            }
            else
            {

                frmLicense frm = new frmLicense();
                frm.Owner = this;
                // An OK result is trusted as activation; the license is not checked again.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    RunDashBoard();
                }
                else
                {
                    MessageBox.Show(this, "This application can't run without valid license.");
                    Application.Exit();
                }

            }
        }

        private void RunDashBoard()
        {

            Form frm = new Dashboard();
            // The splash is hidden rather than closed, so this form stays alive behind the
            // dashboard.
            this.Hide();
            frm.Show();
        }
        private void labelMinimize_Click(object sender, EventArgs e)
        {
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
        }

        private void labelClose_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

 

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the timer, so disposing it also disposes timer1.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Initialize));
            labelMinimize = new System.Windows.Forms.Label();
            labelClose = new System.Windows.Forms.Label();
            tasks = new System.Windows.Forms.Label();
            bigApp = new System.Windows.Forms.Label();
            appMini = new System.Windows.Forms.Label();
            timer1 = new System.Windows.Forms.Timer(this.components);
            saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMinimize
            // 
            labelMinimize.AutoSize = true;
            labelMinimize.BackColor = System.Drawing.Color.Transparent;
            labelMinimize.Font = new System.Drawing.Font("Webdings", 10f);
            labelMinimize.ForeColor = System.Drawing.Color.White;
            labelMinimize.Location = new System.Drawing.Point(385, 13);
            labelMinimize.Name = "labelMinimize";
            labelMinimize.Size = new System.Drawing.Size(23, 20);
            labelMinimize.TabIndex = 18;
            labelMinimize.Text = "0";
            labelMinimize.Click += new System.EventHandler(this.labelMinimize_Click);
            // 
            // labelClose
            // 
            labelClose.AutoSize = true;
            labelClose.BackColor = System.Drawing.Color.Transparent;
            labelClose.Font = new System.Drawing.Font("Webdings", 10f);
            labelClose.ForeColor = System.Drawing.Color.White;
            labelClose.Location = new System.Drawing.Point(411, 17);
            labelClose.Name = "labelClose";
            labelClose.Size = new System.Drawing.Size(23, 20);
            labelClose.TabIndex = 17;
            labelClose.Text = "r";
            labelClose.Click += new System.EventHandler(this.labelClose_Click);
            // 
            // tasks
            // 
            tasks.AutoSize = true;
            tasks.BackColor = System.Drawing.Color.Transparent;
            tasks.Font = new System.Drawing.Font("Microsoft Sans Serif", 10f, System.Drawing.FontStyle.Italic);
            tasks.ForeColor = System.Drawing.Color.White;
            tasks.Location = new System.Drawing.Point(15, 215);
            tasks.Name = "tasks";
            tasks.Size = new System.Drawing.Size(69, 17);
            tasks.TabIndex = 16;
            tasks.Text = "Starting...";
            // 
            // bigApp
            // 
            bigApp.AutoSize = true;
            bigApp.BackColor = System.Drawing.Color.Transparent;
            bigApp.Font = new System.Drawing.Font("Monotype Corsiva", 30.75f, System.Drawing.FontStyle.Italic);
            bigApp.ForeColor = System.Drawing.Color.White;
            bigApp.Location = new System.Drawing.Point(69, 102);
            bigApp.Name = "bigApp";
            bigApp.Size = new System.Drawing.Size(286, 50);
            bigApp.TabIndex = 15;
            bigApp.Text = "Free MSG Viewer";
            // 
            // appMini
            // 
            appMini.AutoSize = true;
            appMini.BackColor = System.Drawing.Color.Transparent;
            appMini.Font = new System.Drawing.Font("Microsoft Sans Serif", 12.25f);
            appMini.ForeColor = System.Drawing.Color.White;
            appMini.Location = new System.Drawing.Point(39, 22);
            appMini.Name = "appMini";
            appMini.Size = new System.Drawing.Size(105, 20);
            appMini.TabIndex = 14;
            appMini.Text = "RenvoVan";
            // 
            // timer1
            // 
            timer1.Enabled = true;
            timer1.Interval = 3000;
            timer1.Tick += new System.EventHandler(timer1_Tick);
            // 
            // pictureBox1
            // 
            pictureBox1.BackColor = System.Drawing.Color.Transparent;
            pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            pictureBox1.Location = new System.Drawing.Point(9, 19);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(33, 30);
            pictureBox1.TabIndex = 19;
            pictureBox1.TabStop = false;
            // 
            // Initialize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(67)))), ((int)(((byte)(130)))), ((int)(((byte)(197)))));
            this.ClientSize = new System.Drawing.Size(443, 245);
            this.Controls.Add(labelMinimize);
            this.Controls.Add(labelClose);
            this.Controls.Add(tasks);
            this.Controls.Add(bigApp);
            this.Controls.Add(appMini);
            this.Controls.Add(pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximumSize = new System.Drawing.Size(443, 245);
            this.MinimumSize = new System.Drawing.Size(443, 245);
            this.Name = "Initialize";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Initialize";
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
