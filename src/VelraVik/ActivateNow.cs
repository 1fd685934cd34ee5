/*
 * Runs a license activation dialog. The Activate button starts a background STA thread that asks
 * TLLInterface for either a hardware-based or a serial-number activation, and every control change
 * made from that thread goes back through Invoke. While the serial box is hidden, a click uses the
 * hardware path; a reply that is neither "OK" nor prefixed "error|" reveals the box, so the next
 * click sends the typed serial instead. "OK" closes the dialog with DialogResult.OK, an "error|"
 * reply opens frmOfflineLicense modally, and the serial path shows any other reply in a message
 * box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VelraVik
{
    public class ActivateNow : Form
    {

        #region " Windows Form Designer generated code "
        internal GroupBox GroupBox4;
        internal TextBox TextBox1;
        internal Label Label4;
        internal Button Button3;
        private PictureBox pictureBox1;
        private Label label1;
        internal GroupBox GroupBox3;
        internal Label Label3;
        internal Button Button2;
        /// <summary>
        /// Container for designer components; Dispose releases it only when it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public ActivateNow()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the purchase page through Process.Start, which hands the address to the system's
        /// default handler.
        /// </summary>
        private void Button2_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.nordelix.com/free-msg-viewer/upgrade.php");
        }
        private void Button3_Click(object sender, EventArgs e)
        {
            // TextBox1.Visible serves as the mode flag. It becomes true only after a hardware
            // attempt gets an unrecognised reply, and AsyncActivateSerial sets it false again.
            if (TextBox1.Visible)
            {
                AsyncActivateSerial();
            }
            else {
                AsyncActivateHWID();
            }
        }
        /// <summary>
        /// Asynchronous to activate the Application with the help of HwId
        /// </summary>
        private void AsyncActivateHWID()
        { 

            // The worker thread keeps the TLLInterface call off the UI thread, so the form stays
            // responsive and can show the wait cursor.
            System.Threading.Thread i = new System.Threading.Thread(new System.Threading.ThreadStart(ActivateHWID));
            i.TrySetApartmentState(System.Threading.ApartmentState.STA);
            i.Start();
        } 
        /// <summary>
        /// Pack and Send Serial Number and System Mac String to Server to Validate then Unlock Application Functionality
        /// </summary>
        private void ActivateHWID()
        {
            TLLInterface oTLLInterface = new TLLInterface();

            // Invoke blocks until the UI thread has run the lambda, so the button is already
            // disabled before the activation call starts.
            this.Invoke(((MethodInvoker)(() =>
            {
                Button3.Enabled = false;
                this.UseWaitCursor = true;
                Label4.Text = "Ĺooking for purchased license...";
            })));

            string newStrRes = oTLLInterface.ActivateHWID();
            if (newStrRes=="OK") {
                this.Invoke(((MethodInvoker)(() =>
                {
                    MessageBox.Show(this, "Your license was successfully activated.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    Close();
                })));
            }
            else if (newStrRes.StartsWith("error|")) {
                this.Invoke(((MethodInvoker)(() =>
                {
                    // Because it is created inside Invoke, the offline form belongs to the UI
                    // thread; ShowDialog blocks the worker until it closes.
                    frmOfflineLicense newfrm = new frmOfflineLicense();
                    newfrm.Owner = this;
                    if (newfrm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    this.UseWaitCursor = false;
                    Button3.Enabled = true;
                    Label4.Text = "Activate purchased license right now";

                })));

            }
            else {
                this.Invoke(((MethodInvoker)(() =>
                {
                    Label4.Text = "Serial number:";
                    this.UseWaitCursor = false;
                    Button3.Enabled = true;
                })));

                // This code runs on the worker thread, so InvokeRequired is true here and the call
                // is marshalled; the else branch covers a direct call from the UI thread.
                if (this.InvokeRequired)
                {
                    this.Invoke(((MethodInvoker)SetSerialTextBoxVisible));
                }
                else
                {
                    SetSerialTextBoxVisible();
                }
            }
        }
        /// <summary>
        /// Asynchronous to activate the Application with the help of Serial Number
        /// </summary>
        private void AsyncActivateSerial()
        {

            System.Threading.Thread i = new System.Threading.Thread(new System.Threading.ThreadStart(ActivateSerial));
            i.TrySetApartmentState(System.Threading.ApartmentState.STA);
            i.Start();
            // Because the box is hidden, the next click returns to the hardware path unless a
            // later hardware attempt shows it again.
            TextBox1.Visible = false;
        }
        /// <summary>
         /// To Activate Application with the help of Serial Number
         /// </summary>
        private void ActivateSerial()
        {
            TLLInterface oTLLInterface = new TLLInterface();
            this.Invoke(((MethodInvoker)(() =>
            {
                Button3.Enabled = false;
                this.UseWaitCursor = true;
                Label4.Text = "Validating entered serial number...";
            })));
            

            string strRes = oTLLInterface.ActivateSerial(TextBox1.Text);
            if (strRes == "OK")
            {
                this.Invoke(((MethodInvoker)(() =>
                {
                    MessageBox.Show(this, "Your license was successfully activated.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    DialogResult = DialogResult.OK;
                    Close();
                })));
            }
            else if (strRes.StartsWith("error|"))
            {
                frmOfflineLicense newfrm = new frmOfflineLicense();
                newfrm.Owner = this;
                this.Invoke(((MethodInvoker)(() =>
                {
                    if (newfrm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                    this.UseWaitCursor = false;
                    Button3.Enabled = true;
                    Label4.Text = "Activate purchased license right now";
                    // Clearing the serial means the user must type it again once the box is shown
                    // later.
                    TextBox1.Text = "";
                })));

            }
            else {
                this.Invoke(((MethodInvoker)(() =>
                {
                    // Unlike the hardware path, which just reveals the serial box, any
                    // unrecognised reply is shown to the user after a fixed prefix.
                    MessageBox.Show(this, "We were unable to activate your license: " + strRes, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Label4.Text = "Activate purchased license right now";
                    this.UseWaitCursor = false;
                    Button3.Enabled = true;
                    TextBox1.Text = "";
                })));

            }
        }
        /// <summary>
        /// Must run on the UI thread; focusing the box lets the user type the serial immediately.
        /// </summary>
        private void SetSerialTextBoxVisible()
        {
            TextBox1.Visible = true;
            TextBox1.Focus();
        }

        /// <summary>
        /// Standard pattern: managed components are released only when disposing is true, then the
        /// base Form cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. TextBox1 starts hidden, so the first Activate click always takes the
        /// hardware path. Equal minimum and maximum sizes keep the window at a fixed 493 by 285.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VelraVik.ActivateNow));
            this.GroupBox4 = new System.Windows.Forms.GroupBox();
            this.TextBox1 = new System.Windows.Forms.TextBox();
            this.Label4 = new System.Windows.Forms.Label();
            this.Button3 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.GroupBox3 = new System.Windows.Forms.GroupBox();
            this.Label3 = new System.Windows.Forms.Label();
            this.Button2 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.GroupBox4.SuspendLayout();
            this.GroupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // GroupBox4
            // 
            this.GroupBox4.BackColor = System.Drawing.Color.White;
            this.GroupBox4.Controls.Add(this.TextBox1);
            this.GroupBox4.Controls.Add(this.Label4);
            this.GroupBox4.Controls.Add(this.Button3);
            this.GroupBox4.Location = new System.Drawing.Point(12, 161);
            this.GroupBox4.MaximumSize = new System.Drawing.Size(453, 63);
            this.GroupBox4.MinimumSize = new System.Drawing.Size(453, 63);
            this.GroupBox4.Name = "GroupBox4";
            this.GroupBox4.Size = new System.Drawing.Size(453, 63);
            this.GroupBox4.TabIndex = 27;
            this.GroupBox4.TabStop = false;
            this.GroupBox4.Text = "Activate license";
            // 
            // TextBox1
            // 
            this.TextBox1.Location = new System.Drawing.Point(199, 22);
            this.TextBox1.Name = "TextBox1";
            this.TextBox1.Size = new System.Drawing.Size(154, 20);
            this.TextBox1.TabIndex = 2;
            this.TextBox1.Visible = false;
            // 
            // Label4
            // 
            this.Label4.AutoSize = true;
            this.Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.Label4.Location = new System.Drawing.Point(4, 22);
            this.Label4.Name = "Label4";
            this.Label4.Size = new System.Drawing.Size(182, 18);
            this.Label4.TabIndex = 1;
            this.Label4.Text = "Activate purchased license";
            // 
            // Button3
            // 
            this.Button3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.Button3.Location = new System.Drawing.Point(364, 15);
            this.Button3.Name = "Button3";
            this.Button3.Size = new System.Drawing.Size(83, 31);
            this.Button3.TabIndex = 0;
            this.Button3.Text = "Activate";
            this.Button3.UseVisualStyleBackColor = true;
            this.Button3.Click += new System.EventHandler(this.Button3_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.label1.Location = new System.Drawing.Point(45, 69);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(402, 18);
            this.label1.TabIndex = 24;
            this.label1.Text = "Buy Licensed Version of the Software to Unlock all Features";
            // 
            // GroupBox3
            // 
            this.GroupBox3.BackColor = System.Drawing.Color.White;
            this.GroupBox3.Controls.Add(this.Label3);
            this.GroupBox3.Controls.Add(this.Button2);
            this.GroupBox3.Location = new System.Drawing.Point(12, 99);
            this.GroupBox3.Name = "GroupBox3";
            this.GroupBox3.Size = new System.Drawing.Size(453, 56);
            this.GroupBox3.TabIndex = 26;
            this.GroupBox3.TabStop = false;
            this.GroupBox3.Text = "Buy license";
            // 
            // Label3
            // 
            this.Label3.AutoSize = true;
            this.Label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.Label3.Location = new System.Drawing.Point(6, 24);
            this.Label3.Name = "Label3";
            this.Label3.Size = new System.Drawing.Size(179, 18);
            this.Label3.TabIndex = 1;
            this.Label3.Text = "Buy the license via PayPal";
            // 
            // Button2
            // 
            this.Button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            this.Button2.Location = new System.Drawing.Point(364, 18);
            this.Button2.Name = "Button2";
            this.Button2.Size = new System.Drawing.Size(83, 31);
            this.Button2.TabIndex = 0;
            this.Button2.Text = "Buy now";
            this.Button2.UseVisualStyleBackColor = true;
            this.Button2.Click += new System.EventHandler(this.Button2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::VelraVik.Properties.Resources.nordelix_small;
            this.pictureBox1.Location = new System.Drawing.Point(157, 23);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(168, 35);
            this.pictureBox1.TabIndex = 25;
            this.pictureBox1.TabStop = false;
            // 
            // ActivateNow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(477, 246);
            this.Controls.Add(this.GroupBox4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.GroupBox3);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(493, 285);
            this.MinimumSize = new System.Drawing.Size(493, 285);
            this.Name = "ActivateNow";
            this.Text = "ActivateNow";
            this.GroupBox4.ResumeLayout(false);
            this.GroupBox4.PerformLayout();
            this.GroupBox3.ResumeLayout(false);
            this.GroupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
