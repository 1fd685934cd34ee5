using System.Windows.Forms;
using Aspose.Email.Outlook;

namespace VelraVik
{
    /// <summary>
    /// Shows one message: sender, recipients, subject, date and text body.
    /// </summary>
    public class Mail : Form
    {
        internal Label labelHeader;
        internal TextBox textBody;

        public Mail(MapiMessage message)
        {
            InitializeComponent();
            this.Text = message.Subject;
            labelHeader.Text = "FROM : " + message.SenderName + " < " + message.SenderEmailAddress + " >\n" +
                "TO : " + message.DisplayTo + "\n" +
                "SUBJECT : " + message.Subject + "\n" +
                "DATE : " + message.DeliveryTime.ToLongDateString() + " " + message.DeliveryTime.ToLongTimeString();
            textBody.Text = message.Body;
        }

        private void InitializeComponent()
        {
            this.labelHeader = new System.Windows.Forms.Label();
            this.textBody = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // labelHeader
            // 
            this.labelHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.labelHeader.Name = "labelHeader";
            this.labelHeader.Padding = new System.Windows.Forms.Padding(6);
            this.labelHeader.Size = new System.Drawing.Size(600, 80);
            // 
            // textBody
            // 
            this.textBody.BackColor = System.Drawing.Color.White;
            this.textBody.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBody.Multiline = true;
            this.textBody.Name = "textBody";
            this.textBody.ReadOnly = true;
            this.textBody.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBody.TabIndex = 0;
            // 
            // Mail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(600, 450);
            this.Controls.Add(this.textBody);
            this.Controls.Add(this.labelHeader);
            this.Name = "Mail";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
