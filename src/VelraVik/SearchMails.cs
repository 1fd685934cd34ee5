/*
 * Runs a one-criterion search over a list of MAPI messages supplied by the caller, shows the
 * matches in a ListView, and lets the user open, save or export them. A Search click starts a
 * background thread that walks the message list and, through Invoke, adds one row per match.
 * BuildListItem appends each match to searchResultList at the same moment, so a row's index in
 * mailList equals its message's index in that list. The double-click, save-as and export handlers
 * rely on that pairing to map a selected row back to its MapiMessage. The four save-as handlers
 * first check the license state held in tlli, and open the activation form instead of saving when
 * no license or a trial license is found.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using Aspose.Email.Mail;
namespace VelraVik
{
    public partial class SearchMails : Form
    {
        /// <summary>
        /// Created anew on every Search click; Stop and New Search abort whichever thread it holds
        /// last.
        /// </summary>
        private Thread searchThread;
        /// <summary>
        /// Replaced in the constructor by the caller's list reference; the search only reads it.
        /// </summary>
        private List<MapiMessage> Messages = new List<MapiMessage>();
        /// <summary>
        /// Kept parallel to mailList.Items: entry i is the message shown in row i, and it is
        /// cleared whenever the rows are cleared.
        /// </summary>
        private List<MapiMessage> searchResultList = new List<MapiMessage>();
        public SearchMails(List<MapiMessage> messages)
        {
            InitializeComponent();
            Messages = messages;
        }
        private void buttonSearch_Click(object sender, EventArgs e)
        {
            // Search stays disabled, and Stop enabled, until the search finishes or is stopped.
            buttonSearch.Enabled = false;
            buttonStop.Enabled = true;
            mailList.Items.Clear();
            searchThread = new Thread(Search);
            // Only the three text boxes and the date and attachment options are tested here. Since
            // radioButtonTo is checked by default, empty text with no other option selected
            // refuses the search. Typing into a box whose radio button is not selected is enough
            // to pass this check.
            if (TO.Text == "" && From.Text == "" && Subject.Text == "" && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
            { MessageBox.Show("Please Select A Search Criteria!");
                buttonSearch.Enabled = true; }
            else
            { searchThread.Start(); }
        }
        public void Search()
        {
            // Search runs on searchThread, so changes to the ListView and the result list are
            // marshalled to the UI thread with Invoke. Each BuildListItem call below goes through
            // Invoke for the same reason.
            this.Invoke((MethodInvoker)(() =>
            {
                mailList.Items.Clear();
                searchResultList.Clear();
            }));
            SearchMail();
            if (mailList.Items.Count > 0)
            { MessageBox.Show($"{mailList.Items.Count} Messages Found!"); }
            else
            { MessageBox.Show("No Results Found!"); }
            // Stop is disabled, and Search enabled, through Invoke because this runs on the search thread.
            this.Invoke((MethodInvoker)(() =>
            {
                buttonStop.Enabled = false;
                buttonSearch.Enabled = true;
            }));
        }
        private void SearchMail()
        {
            // The box texts are read on the UI thread inside Invoke and lower-cased once, so each
            // comparison below is case-insensitive.
            string toText = "", fromText = "", subjectText = "";
            this.Invoke((MethodInvoker)(() =>
            {
                mailList.Items.Clear();
                searchResultList.Clear();
                toText = TO.Text.ToLower();
                fromText = From.Text.ToLower();
                subjectText = Subject.Text.ToLower();
            }));
            try
            {
            
                // Radio buttons in one group box are mutually exclusive, so at most one of these
                // flags is set. Each branch requires exactly one of them; if none is checked, no
                // branch runs and the list stays empty.
                if (radioButtonTo.Checked == true && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        // Both sides are lower-cased, so typing "sales" matches a DisplayTo of
                        // "Sales Team". An empty box matches every message, because Contains("")
                        // is true.
                        if (message.DisplayTo.ToLower().Contains(toText))
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == true && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        // Matches on the sender's display name, not on an address field.
                        if (message.SenderName.ToLower().Contains(fromText))
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == true && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        if (message.Subject.ToLower().Contains(subjectText))
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == true && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        // Strict comparison against the picker's Value, which carries a time of
                        // day as well as a date.
                        if (message.DeliveryTime < dateTimeBefore.Value)
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if (radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == true && receivedOn.Checked == false && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        // Strict greater-than, so a message delivered exactly at the picker's
                        // value is left out.
                        if (message.DeliveryTime > dateTimeAfter.Value)
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if(radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == true && hasAttachments.Checked == false)
                {
                    foreach (var message in Messages)
                    {
                        // Compares only the day: messages delivered at 08:15 and at 22:40 on the
                        // picker's date both match.
                        if (message.DeliveryTime.ToLongDateString() == dateTimeOn.Value.ToLongDateString())
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
                else if(radioButtonTo.Checked == false && radioButtonFrom.Checked == false && radioButtonSubject.Checked == false && receivedBefore.Checked == false && receivedAfter.Checked == false && receivedOn.Checked == false && hasAttachments.Checked == true)
                {
                    foreach (var message in Messages)
                    {
                        // Uses the attachment flag on the message itself; the attachments are not
                        // read.
                        if (message.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                        {
                            this.Invoke((MethodInvoker)(() => { mailList.Items.Add(BuildListItem(message)); }));
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Runs inside Invoke on the UI thread. The message is added to searchResultList before
        /// anything that can throw, so a row whose columns fail to fill still keeps its pairing
        /// with the message. The item is returned even when only partly built.
        /// </summary>
        public ListViewItem BuildListItem(MapiMessage mail)
        {
            searchResultList.Add(mail);
            ListViewItem item = new ListViewItem();
            try
            {
                // The four branches cover every read/attachment combination and choose images 0 to
                // 3 of imageListMail; for example, a read message with an attachment gets index 1.
                if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && !mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    item.ImageIndex = 0;
                }
                else if (mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    item.ImageIndex = 1;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && !mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    item.ImageIndex = 2;
                }
                else if (!mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_READ) && mail.Flags.HasFlag(MapiMessageFlags.MSGFLAG_HASATTACH))
                {
                    item.ImageIndex = 3;
                }
                // The first column holds only the icon, so these subitems fill the designer's
                // FROM, TO, SUBJECT and DATE/TIME columns in that order.
                item.SubItems.Add(mail.SenderName);
                item.SubItems.Add(mail.DisplayTo);
                item.SubItems.Add(mail.Subject);
                // Uses the current culture's long date and long time patterns, joined by a space.
                item.SubItems.Add(mail.DeliveryTime.ToLongDateString() + " " + mail.DeliveryTime.ToLongTimeString());
            }
            catch (Exception)
            {
                
            }
            return item;
        }
        /// <summary>
        /// A radio button fires CheckedChanged both when it becomes checked and when it is cleared.
        /// Each handler therefore enables its own box or picker and disables the previous one.
        /// </summary>
        private void radioButtonTo_CheckedChanged(object sender, EventArgs e)
        {
            TO.Enabled=radioButtonTo.Checked;
        }
        private void radioButtonFrom_CheckedChanged(object sender, EventArgs e)
        {
            From.Enabled = radioButtonFrom.Checked;
        }
        private void radioButtonSubject_CheckedChanged(object sender, EventArgs e)
        {
            Subject.Enabled = radioButtonSubject.Checked;
        }
        private void receivedBefore_CheckedChanged(object sender, EventArgs e)
        {
            dateTimeBefore.Enabled = receivedBefore.Checked;
        }
        private void receivedOn_CheckedChanged(object sender, EventArgs e)
        {
            dateTimeOn.Enabled = receivedOn.Checked;
        }
        private void receivedAfter_CheckedChanged(object sender, EventArgs e)
        {
            dateTimeAfter.Enabled = receivedAfter.Checked;
        }
        /// <summary>
        /// This option has no input control to enable.
        /// </summary>
        private void hasAttachments_CheckedChanged(object sender, EventArgs e)
        {
        }
        private void mailList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (mailList.SelectedItems.Count > 0)
            {
                // The row index works as an index into searchResultList because of the pairing
                // kept by BuildListItem; reordering columns does not change row indexes.
                int index = mailList.Items.IndexOf(mailList.SelectedItems[0]);
                MapiMessage message = searchResultList[index];
                Mail mailForm = new Mail(message);
                // Opened modally, so this form waits until the message window closes.
                mailForm.ShowDialog();
            }
            else
            {
                MessageBox.Show("Please Select A File To Save!");
            }
        }
        private void saveAsEMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // When no license object is loaded yet, IsLicenseValid is called first.
            if (tlli.MyLicense == null)
            {
                string msg = "";
                // Neither the return value nor msg is used; only MyLicense, checked afterward,
                // decides the branch.
                bool tlli_Valid = tlli.IsLicenseValid(ref msg);
            }
            // A missing or trial license opens the activation dialog, and nothing is saved.
            if (tlli.MyLicense == null || tlli.MyLicense.Restrictions == "TRIAL")
            {
                ActivateNow newfrm = new ActivateNow();
                newfrm.ShowDialog();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!");
            }
            else
            {
                // The same row-to-message pairing used by the double-click handler.
                MapiMessage mapi = searchResultList[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                // The subject is offered as the file name; the dialog adds the filter's extension.
                saveFileDialog.FileName = mapi.Subject;
                saveFileDialog.Filter = ".eml|*.eml";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The interpreter is picked by message class, converts the MAPI message to a
                    // MailMessage, and that is written out as EML.
                    var customInterpretor = MailMessageInterpretorFactory.Instance.GetIntepretor(mapi.MessageClass);
                    MailMessage mailMessage = customInterpretor.Interpret(mapi);
                    mailMessage.Save(saveFileDialog.FileName, SaveOptions.DefaultEml);
                }
            }
        }
        private void saveAsRTFToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same license gate as the EML handler.
            if (tlli.MyLicense == null)
            {
                string msg = "";
                bool tlli_Valid = tlli.IsLicenseValid(ref msg);
            }
            if (tlli.MyLicense == null || tlli.MyLicense.Restrictions == "TRIAL")
            {
                ActivateNow newfrm = new ActivateNow();
                newfrm.ShowDialog();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!");
            }
            else
            {
                MapiMessage mapi = searchResultList[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                saveFileDialog.FileName = mapi.Subject;
                saveFileDialog.Filter = ".rtf|*.rtf";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // FileMode.Create overwrites an existing file. The RTF body is written as text
                    // by a StreamWriter, and closing the writer also closes the stream.
                    FileStream fsSource = new FileStream(saveFileDialog.FileName, FileMode.Create);
                    TextWriter writer = new StreamWriter(fsSource);
                    writer.Write(mapi.BodyRtf);
                    writer.Flush();
                    writer.Close();
                }
            }
        }
        private void saveAsHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same license gate as the EML handler.
            if (tlli.MyLicense == null)
            {
                string msg = "";
                bool tlli_Valid = tlli.IsLicenseValid(ref msg);
            }
            if (tlli.MyLicense == null || tlli.MyLicense.Restrictions == "TRIAL")
            {
                ActivateNow newfrm = new ActivateNow();
                newfrm.ShowDialog();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!");
            }
            else
            {
                MapiMessage mapi = searchResultList[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                saveFileDialog.FileName = mapi.Subject;
                saveFileDialog.Filter = ".html|*.html";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The same conversion as the EML save, written as HTML.
                    var customInterpretor = MailMessageInterpretorFactory.Instance.GetIntepretor(mapi.MessageClass);
                    MailMessage mailMessage = customInterpretor.Interpret(mapi);
                    mailMessage.Save(saveFileDialog.FileName, SaveOptions.DefaultHtml);
                }
            }
        }
        private void saveAsMHTMLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The same license gate as the EML handler.
            if (tlli.MyLicense == null)
            {
                string msg = "";
                bool tlli_Valid = tlli.IsLicenseValid(ref msg);
            }
            if (tlli.MyLicense == null || tlli.MyLicense.Restrictions == "TRIAL")
            {
                ActivateNow newfrm = new ActivateNow();
                newfrm.ShowDialog();
            }
            else if (mailList.SelectedItems.Count == 0)
            {
                MessageBox.Show("Please Select A File To Save!");
            }
            else
            {
                MapiMessage mapi = searchResultList[mailList.Items.IndexOf(mailList.SelectedItems[0])];
                saveFileDialog.FileName = mapi.Subject;
                saveFileDialog.Filter = ".mhtml|*.mhtml";
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The same conversion as the EML save, written as MHTML.
                    var customInterpretor = MailMessageInterpretorFactory.Instance.GetIntepretor(mapi.MessageClass);
                    MailMessage mailMessage = customInterpretor.Interpret(mapi);
                    mailMessage.Save(saveFileDialog.FileName, SaveOptions.DefaultMhtml);
                }
            }
        }
        /// <summary>
        /// Runs on the UI thread. The result count reports only the rows added before the thread
        /// was stopped.
        /// </summary>
        private void buttonStop_Click(object sender, EventArgs e)
        {
            searchThread.Abort();
            if (mailList.Items.Count > 0)
            { MessageBox.Show($"{mailList.Items.Count} Messages Found!"); }
            else
            { MessageBox.Show("No Results Found!"); }
            // Called from the UI thread, so Invoke runs the delegate right away.
            this.Invoke((MethodInvoker)(() =>
            {
                buttonStop.Enabled = false;
                buttonSearch.Enabled = true;
            }));
        }
        /// <summary>
        /// The hover handlers swap the background and text colors set in the designer; the
        /// MouseLeave handlers restore them.
        /// </summary>
        private void buttonSearch_MouseEnter(object sender, EventArgs e)
        {
            buttonSearch.BackColor = Color.FromArgb(67, 130, 197);
            buttonSearch.ForeColor = Color.White;
        }
        private void buttonSearch_MouseLeave(object sender, EventArgs e)
        {
            buttonSearch.BackColor = Color.White;
            buttonSearch.ForeColor = Color.FromArgb(67, 130, 197);
        }
        private void buttonStop_MouseEnter(object sender, EventArgs e)
        {
            buttonStop.BackColor = Color.FromArgb(67, 130, 197);
            buttonStop.ForeColor = Color.White;
        }
        private void buttonStop_MouseLeave(object sender, EventArgs e)
        {
            buttonStop.BackColor = Color.White;
            buttonStop.ForeColor = Color.FromArgb(67, 130, 197);
        }
        private void buttonNewSearch_MouseEnter(object sender, EventArgs e)
        {
            buttonNewSearch.BackColor = Color.FromArgb(67, 130, 197);
            buttonNewSearch.ForeColor = Color.White;
        }
        private void buttonNewSearch_MouseLeave(object sender, EventArgs e)
        {
            buttonNewSearch.BackColor = Color.White;
            buttonNewSearch.ForeColor = Color.FromArgb(67, 130, 197);
        }
        /// <summary>
        /// Clears the texts, the pickers, the rows and the result list together, so the
        /// row-to-message pairing stays intact. The selected radio button is left as it is.
        /// </summary>
        private void buttonNewSearch_Click(object sender, EventArgs e)
        {
            TO.Text = "";
            From.Text = "";
            Subject.Text = "";
            dateTimeBefore.ResetText();
            dateTimeAfter.ResetText();
            dateTimeOn.ResetText();
            mailList.Items.Clear();
            searchResultList.Clear();
            // No thread exists until the first Search click that passes the empty-criteria check.
            if (searchThread != null)
                searchThread.Abort();
            buttonSearch.Enabled = true;
        }
        private void btnExport_MouseEnter(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.FromArgb(67, 130, 197);
            btnExport.ForeColor = Color.White;
        }
        private void btnExport_MouseLeave(object sender, EventArgs e)
        {
            btnExport.BackColor = Color.White;
            btnExport.ForeColor = Color.FromArgb(67, 130, 197);
        }
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Disabled while the modal Export dialog is open, then re-enabled after the try/catch
            // whether or not the export failed.
            btnExport.Enabled = false;
            try
            {
                // The full result list is passed, not the selection; with no results, nothing
                // opens.
                if (searchResultList.Count > 0)
                {
                    Export exp = new Export(searchResultList);
                    exp.ShowDialog();
                }
            }
            catch (Exception x)
            {
                // An exception from creating or showing the Export dialog is shown to the user
                // instead of ending the click handler.
                MessageBox.Show(x.Message);
            }
            btnExport.Enabled = true;
        }
        private void btnCancel_MouseEnter(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.FromArgb(67, 130, 197);
            btnCancel.ForeColor = Color.White;
        }

        private void btnCancel_MouseLeave(object sender, EventArgs e)
        {
            btnCancel.BackColor = Color.White;
            btnCancel.ForeColor = Color.FromArgb(67, 130, 197);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // When this form is shown with ShowDialog, setting DialogResult closes it and returns
            // Cancel to the caller.
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// One instance per form, shared by the four save handlers, so a license loaded by one
        /// handler is seen by the others.
        /// </summary>
        private TLLInterface tlli = new TLLInterface();
    }
}
