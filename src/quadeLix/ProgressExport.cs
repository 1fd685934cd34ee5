/*
 * Exports a list of Outlook messages to files in a chosen folder, with a worker thread doing the
 * work while this form shows progress. Loading the form starts the thread. For each message,
 * Export calls ExportMessage, which builds a file name from the naming convention and passes it to
 * SaveAs. SaveAs converts the message, writes it in the requested format and uses
 * AppendFileNumberIfExists so existing files are not overwritten. The worker never touches
 * controls directly: every UI update goes through Invoke, and Abort stops the thread from the UI
 * side.
 */
namespace quadeLix
{
    using System;
    using System.Windows.Forms;

    public partial class ProgressExport : Form
    {
        /// <summary>
        /// Characters replaced with '-' in subjects and sender names so they can be used in file
        /// names; this covers path separators and wildcards as well as brackets and a few other
        /// symbols.
        /// </summary>
        private char[] invalidFileNameChars = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|', '[', ']', '^', '`', '~' };
              private System.Collections.Generic.List<Aspose.Email.Outlook.MapiMessage> SelectedMessages;
        private string DestinationPath;
        private string Format; private string NamingConvention;

        private System.Threading.Thread ExportingThread;
        private char[] numberChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '(', ')', ' ' };
        /// <summary>
        /// Only stores the export settings. Nothing is exported until the form loads, because
        /// Invoke needs the form's window handle to exist.
        /// </summary>
        public ProgressExport(System.Collections.Generic.List<Aspose.Email.Outlook.MapiMessage> messages, string name, string path, string format)
        {
            this.InitializeComponent();
            this.SelectedMessages = messages;
            this.DestinationPath = path;
            this.NamingConvention = name;
            this.Format = format;    
        }

        private void ProgressExport_Load(object sender, EventArgs e)
        {
            // The thread is started in Load rather than in the constructor so that the handle used
            // by the worker's Invoke calls already exists.
            this.ExportingThread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Export));
            this.ExportingThread.Start();
        }

        private void Export()
        {
            // Runs on the worker thread, so each control update is marshalled to the UI thread
            // with Invoke.
            this.Invoke((MethodInvoker)delegate
            {
                this.progressBarExport.Value = 1;
            });

            foreach (Aspose.Email.Outlook.MapiMessage message in this.SelectedMessages)
            {
               
                this.ExportMessage(message);
               
                
                this.Invoke((MethodInvoker)delegate
                {
                    // The bar keeps its default maximum of 100 and gains one step per message,
                    // capped at 98, so 100 is reached only when the loop is done. With 150
                    // messages it stops at 98 after the 97th message.
                    if (this.progressBarExport.Value < 98)
                    {
                        this.progressBarExport.Value++;
                    }
                });
            }

            this.Invoke((MethodInvoker)delegate
            {
                this.progressBarExport.Value = 100;
                this.labelProgress.Text = "[ Export Completed.. ]";
                // Setting DialogResult closes the form when it was shown as a dialog, which
                // signals success to the caller.
                this.DialogResult = DialogResult.OK;

            });
        }

        private void ExportMessage(Aspose.Email.Outlook.MapiMessage message)
        {
            this.Invoke((MethodInvoker)delegate
            {
                this.labelProgress.Text = "[ Exporting Into "+this.Format+" ]"; 
                this.labelDate.Text = message.DeliveryTime.ToLongDateString();
                this.labelFrom.Text = message.SenderName + " < " + message.SenderEmailAddress + " > ";
                this.labelSubject.Text = message.Subject;
            });
            try
            {
                string messageName = message.Subject;

                // An empty subject gets a fixed placeholder name. Any other subject has its
                // unusable characters replaced with '-'.
                if(messageName=="" || messageName == null)
                {
                    messageName = "(no subject)";
                }
                else
                {
                    foreach (char cc in this.invalidFileNameChars)
                    {
                        messageName=messageName.Replace(cc, '-');
                    }
                }

                // A missing sender name becomes an empty string, so the From-based names then
                // start with '-'.
                string senderName = message.SentRepresentingName ?? string.Empty;
                foreach (char cc in this.invalidFileNameChars)
                {
                    senderName = senderName.Replace(cc, '-');
                }

                // The convention strings must match these case labels exactly; an unknown value
                // falls through to the Subject+Date(DD-MM-YYYY) form.
                switch (this.NamingConvention)
                {
                    case "Subject":
                        this.SaveAs(message, (this.DestinationPath + "/" + messageName), this.Format);
                        break;
                    case "Subject+Date(YYYY-MM-DD)":
                        // The "s" format gives yyyy-MM-ddTHH:mm:ss, and its first ten characters
                        // are the yyyy-MM-dd date.
                        this.SaveAs(message, this.DestinationPath + "/" + (messageName + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), this.Format);

                        break;
                    case "Subject+Date(DD-MM-YYYY)":
                        this.SaveAs(message, this.DestinationPath + "/" + (messageName + " (" + message.DeliveryTime.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + ")").Replace(":", "-"), this.Format);

                        break;
                    case "Date(YYYY-MM-DD)+Subject":
                        // Names with the date first begin with a space and the bracketed date,
                        // followed by the subject.
                        this.SaveAs(message, this.DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + messageName).Replace(":", "-"), this.Format);
                    
                        break;
                    case "From+Subject+Date(DD-MM-YYYY)":
                        this.SaveAs(message, this.DestinationPath + "/" + (senderName + "-" + messageName + " (" + message.DeliveryTime.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + ")").Replace(":", "-"), this.Format);

                        break;
                    case "From+Subject+Date(YYYY-MM-DD)":
                        this.SaveAs(message, this.DestinationPath + "/" + (senderName + "-" + messageName + " (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ")").Replace(":", "-"), this.Format);


                        break;
                    case "Date(DD-MM-YYYY)+From+Subject":
                        this.SaveAs(message, this.DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + ") " + senderName + "-" + messageName).Replace(":", "-"), this.Format);

                        break;
                    case "Date(YYYY-MM-DD)+From+Subject":
                        this.SaveAs(message, this.DestinationPath + "/" + (" (" + message.DeliveryTime.ToString("s").Substring(0, 10) + ") " + senderName + "-" + messageName).Replace(":", "-"), this.Format);

                        break;
                    default:
                        this.SaveAs(message, this.DestinationPath + "/" + (messageName + " (" + message.DeliveryTime.ToString("dd-MM-yyyy", System.Globalization.CultureInfo.InvariantCulture) + ")").Replace(":", "-"), this.Format);

                        break;
                }
            }
            catch (Exception x) when (!(x is System.Threading.ThreadAbortException))
            {
                this.Invoke((MethodInvoker)delegate
                {
                    MessageBox.Show(this, "The message \"" + message.Subject + "\" could not be exported: " + x.Message);
                });
            }
        }
        private void SaveAs(Aspose.Email.Outlook.MapiMessage message,string path, string Format)
        {
            // An interpreter chosen by the message class turns the MAPI message into a MailMessage
            // that can be saved in the other formats.
            Aspose.Email.Outlook.MailMessageInterpretor interpreter = Aspose.Email.Outlook.MailMessageInterpretorFactory.Instance.GetIntepretor(message.MessageClass);
            Aspose.Email.Mail.MailMessage mailMessage = interpreter.Interpret(message);
            switch (Format)
            {
                case "emlx":
                    // Each case passes the extension both on the path and as the second argument,
                    // so numbered names keep that extension.
                    mailMessage.Save(AppendFileNumberIfExists(path + ".emlx", ".emlx"), new Aspose.Email.Mail.EmlSaveOptions(Aspose.Email.Mail.MailMessageSaveType.EmlxFormat));
                    break;
                case "eml":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    break;
                case "html":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".html", ".html"), Aspose.Email.Mail.SaveOptions.DefaultHtml);
                    break;
                case "mhtml":
                    mailMessage.Save(AppendFileNumberIfExists(path + ".mhtml", ".mhtml"), Aspose.Email.Mail.SaveOptions.DefaultMhtml);
                    break;
                case "rtf":

                    // For rtf, only the message body text is written, to a new file.
                    System.IO.FileStream stream = new System.IO.FileStream(AppendFileNumberIfExists(path + ".rtf", ".rtf"), System.IO.FileMode.Create);
                    System.IO.TextWriter writer = new System.IO.StreamWriter(stream);

                    writer.Write(mailMessage.Body);
                    writer.Flush();
                    writer.Close();
                    break;
                default:
                    mailMessage.Save(AppendFileNumberIfExists(path + ".eml", ".eml"), Aspose.Email.Mail.SaveOptions.DefaultEml);
                    break;
            }
        }
        /// <summary>
        /// Returns the path unchanged if no file exists there. Otherwise it appends or increases a
        /// bracketed counter until it finds a free name. If "Report.eml" exists, it tries "Report
        /// (1).eml", then "Report (2).eml" and so on.
        /// </summary>
        private string AppendFileNumberIfExists(string file, string ext)
        {
            if (System.IO.File.Exists(file))
            {
                string directory = System.IO.Path.GetDirectoryName(file);
                string fileNameWithoutExt = System.IO.Path.GetFileNameWithoutExtension(file);
                string extension = string.Empty;
                // An empty ext means the extension is taken from the file path itself.
                if (ext == string.Empty)
                {
                    extension = System.IO.Path.GetExtension(file);
                }
                else
                {
                    extension = ext;
                }

                int i = 0;
                System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"\(([0-9]+)\)$");
                System.Text.RegularExpressions.Match match = rx.Match(fileNameWithoutExt);
                string space = " ";
                // If the name already ends in "(n)", counting continues from n and no extra space
                // is added. For an existing "Report (1).eml", the name becomes "Report " and the
                // next try is "Report (2).eml".
                if (match.Success)
                {
                    space = string.Empty;
                    string cnt = match.Groups[1].Captures[0].Value;
                    i = int.Parse(cnt);
                    fileNameWithoutExt = fileNameWithoutExt.Replace("(" + cnt + ")", "");
                }

                do
                {
                    i++;
                    file = System.IO.Path.Combine(directory, string.Format("{0}{3}({1}){2}", fileNameWithoutExt, i, extension, space));
                }
                while (System.IO.File.Exists(file));
            }
            return file;
        }

        private void btnAbort_MouseEnter(object sender, EventArgs e)
        {
            // Hovering inverts the button colours. MouseLeave restores the colours set in the
            // designer.
            this.btnAbort.BackColor = System.Drawing.Color.FromArgb(67, 130, 197);
            this.btnAbort.ForeColor = System.Drawing.Color.White;
        }

        private void btnAbort_MouseLeave(object sender, EventArgs e)
        {
            this.btnAbort.BackColor = System.Drawing.Color.White;
            this.btnAbort.ForeColor = System.Drawing.Color.FromArgb(67, 130, 197);
        }

        private void btnAbort_Click(object sender, EventArgs e)
        {
            // Raises ThreadAbortException in the worker, which ExportMessage's catch filter lets
            // through, and then closes the form with the export left partly done.
            this.ExportingThread.Abort();
            MessageBox.Show("Process Aborted!");
            this.Close();
        }
    }
}
