/*
 * Runs each user job through the program's own forms, by clicking their buttons or firing their
 * handlers by name, and checks what the forms show, which windows and messages come up and which
 * files are written. JobTests covers the splash screen, dashboard, mail view, search, save-as and
 * export. LicenceJobTests covers the trial, online activation and offline licence dialogs, whose
 * refusals are expected to quote the licence server's answer. The xUnit collection attribute keeps
 * the licence tests from running in parallel with one another.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Aspose.Email.Outlook;
using MimeKit;
using TREEKS_LICENSING_NET_LIBRARY;
using VelraVik;
using Xunit;

/// <summary>One test a job, through the program's own forms. The licence check stays in force, so
/// the jobs behind it start behind it.</summary>
public class JobTests
{
    [Fact]
    public void Splash_without_a_licence_opens_the_licence_dialog_then_exits()
    {
        using (var splash = new Initialize())
        using (var windows = new Windows(splash))
        {
            // The timer's tick handler is fired once by name rather than by waiting for the timer.
            // With no licence present, the licence dialog must be the first window opened, and
            // exactly one message may appear.
            Ui.Call(splash, "timer1_Tick", null, EventArgs.Empty);
            Assert.IsType<frmLicense>(windows.Opened.First());
            Assert.Equal("This application can't run without valid license.", windows.Messages.Single());
        }
    }

    [Fact]
    public void Dashboard_lists_the_messages_and_names_an_unreadable_file()
    {
        string folder = Ui.NewFolder();
        string bad = Path.Combine(folder, "broken.msg");
        File.WriteAllText(bad, "not a message");
        // The unreadable file sits between two good ones. The loader must skip it and still keep
        // the other two in their order, First then Second. It must also raise just one message,
        // and that message must name the bad file.
        string[] files = { Ui.Msg(folder, "Alice Able", "Bob Builder", "First", DateTime.Now), bad, Ui.Msg(folder, "Bob Builder", "Carol Cook", "Second", DateTime.Now) };
        using (var dashboard = new Dashboard())
        using (var windows = new Windows())
        {
            dashboard.LoadFiles(files);
            // In the dashboard's list the subject is sub-item 2. The list and the Messages
            // collection must agree in content and in order.
            Assert.Equal(new[] { "First", "Second" }, dashboard.mailList.Items.Cast<ListViewItem>().Select(i => i.SubItems[2].Text));
            Assert.Equal(new[] { "First", "Second" }, dashboard.Messages.Select(m => m.Subject));
            Assert.Contains("broken.msg", windows.Messages.Single());
        }
    }

    [Fact]
    public void Mail_shows_sender_subject_and_body()
    {
        MapiMessage message = Ui.Three()[0];
        using (var mail = new Mail(message))
        {
            // The header is expected to be written as "Name < address >", with a space inside each
            // angle bracket.
            Assert.Contains("Alice Able < alice@example.com >", mail.labelHeader.Text);
            Assert.Contains("Quarterly Report", mail.labelHeader.Text);
            Assert.Contains("Hello from Alice Able", mail.textBody.Text);
        }
    }

    [Fact]
    public void Search_by_from_lists_the_matches_in_step_with_the_results()
    {
        using (var search = new SearchMails(Ui.Three()))
        using (var windows = new Windows(search))
        {
            Ui.Get<RadioButton>(search, "radioButtonFrom").Checked = true;
            // Upper-case "BOB" must still match "Bob Builder", so the sender filter is expected to
            // ignore case.
            Ui.Get<TextBox>(search, "From").Text = "BOB";
            Button searchButton = Ui.Get<Button>(search, "buttonSearch");
            searchButton.PerformClick();
            // While it runs, Search can't start a second search beside it.
            Assert.False(searchButton.Enabled);
            // This second click comes while the button is disabled, so it must not start another
            // search. The single "1 Messages Found!" message is what proves that only one search
            // ran.
            searchButton.PerformClick();
            windows.WaitFor(() => searchButton.Enabled);
            Assert.Equal("1 Messages Found!", windows.Messages.Single());
            ListView list = Ui.Get<ListView>(search, "mailList");
            // In the search list the sender is sub-item 1. The visible list and the private
            // searchResultList must hold the same single match.
            Assert.Equal(new[] { "Bob Builder" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[1].Text));
            Assert.Equal(new[] { "Bob Builder" }, Ui.Get<System.Collections.Generic.List<MapiMessage>>(search, "searchResultList").Select(m => m.SenderName));
            // New Search empties the results too, so Export has nothing left to export.
            Ui.Get<Button>(search, "buttonNewSearch").PerformClick();
            Ui.Get<Button>(search, "btnExport").PerformClick();
            Assert.DoesNotContain(windows.Opened, f => f is Export);
        }
    }

    [Fact]
    public void Save_as_unlicensed_opens_the_activation_window_and_writes_nothing()
    {
        using (var search = new SearchMails(Ui.Three()))
        using (var windows = new Windows(search))
        {
            // SearchMail is called by name so that the results are in place at once. The test then
            // selects the first row, so the save-as command has a message to act on.
            Ui.Call(search, "SearchMail");
            ListView list = Ui.Get<ListView>(search, "mailList");
            list.Items[0].Selected = true;
            Ui.Get<ToolStripMenuItem>(search, "saveAsEMLToolStripMenuItem").PerformClick();
            Assert.IsType<ActivateNow>(windows.Opened.Single());
            // An empty file name shows that the save dialog was never given a name, because the
            // unlicensed save stopped at the activation window.
            Assert.Equal("", Ui.Get<SaveFileDialog>(search, "saveFileDialog").FileName);
        }
    }

    [Fact]
    public void Export_writes_each_message_as_eml_named_by_subject()
    {
        string folder = Ui.NewFolder();
        using (var export = new Export(Ui.Three().Take(2).ToList()))
        using (var windows = new Windows(export) { LeaveOpen = typeof(quadeLix.ProgressExport) })
        {
            export.comboFormat.SelectedItem = "eml";
            export.comboNaming.SelectedItem = "Subject";
            export.textDestination.Text = folder;
            export.btnExport.PerformClick();
            Assert.Equal(DialogResult.OK, export.DialogResult);
        }
        // Directory.GetFiles does not guarantee any order, so the names are sorted before they are
        // compared. The second assertion loads each file with MimeKit, to prove that it is a
        // readable message with the matching subject.
        Assert.Equal(new[] { "Lunch.eml", "Quarterly Report.eml" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        Assert.Equal(new[] { "Lunch", "Quarterly Report" }, Directory.GetFiles(folder).Select(f => MimeMessage.Load(f).Subject).OrderBy(s => s));
    }
}

/// <summary>The licence jobs, against the stand-in licence server.</summary>
[Collection("licence server")]
public class LicenceJobTests
{
    [Fact]
    public void Start_trial_is_refused_and_the_dialog_stays_open()
    {
        using (var dialog = new frmLicense())
        using (var windows = new Windows(dialog))
        {
            // The expected text is the dialog's own prefix followed by the server's refusal, which
            // begins "Refused: " and then the request type, here activate-trial.
            dialog.btnTrial.PerformClick();
            Assert.StartsWith("The trial could not be started: Refused: activate-trial", windows.Messages.Single());
            // DialogResult None together with Visible true means the refused trial leaves the
            // dialog open instead of closing it.
            Assert.Equal(DialogResult.None, dialog.DialogResult);
            Assert.True(dialog.Visible);
        }
    }

    [Fact]
    public void Activate_looks_up_this_computer_then_asks_for_a_serial_that_is_refused()
    {
        using (var activate = new ActivateNow())
        using (var windows = new Windows(activate))
        {
            Assert.False(activate.TextBox1.Visible);
            // The first click only looks up this computer. It runs in the background, so the test
            // waits until the serial box becomes visible and its label changes to "Serial
            // number:".
            activate.Button3.PerformClick();
            windows.WaitFor(() => activate.TextBox1.Visible);
            Assert.Equal("Serial number:", activate.Label4.Text);
            activate.TextBox1.Text = "ABCDE-12345";
            activate.Button3.PerformClick();
            windows.WaitFor(() => windows.Messages.Count > 0);
            Assert.StartsWith("We were unable to activate your license: Refused: activate-serial", windows.Messages.Single());
            // The serial turns up in the message because the server echoes it back as " with
            // serial ABCDE-12345" in its refusal.
            Assert.Contains("ABCDE-12345", windows.Messages.Single());
        }
    }

    [Fact]
    public void Offline_dialog_shows_the_hardware_id_and_refuses_unsigned_or_altered_licences()
    {
        TLLInterface tlli = new TLLInterface();
        string keyFile = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\registration_msg_viewer.key";
        // The key file is deleted first, so the final assertion proves that neither rejected
        // licence wrote one.
        File.Delete(keyFile);
        // The private static MyLicenseXML field is read by reflection to get a signed licence to
        // tamper with.
        string signed = (string)typeof(TLLInterface).GetField("MyLicenseXML", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        string licenceFile = Path.Combine(Ui.NewFolder(), "licence.xml");
        using (var dialog = new frmOfflineLicense())
        using (var windows = new Windows(dialog))
        {
            Assert.Equal(tlli.GetActualHardwareID(), dialog.txtHardwareID.Text);
            // The first licence is cut off at "<Signature" and closed again, so it has no
            // signature. The second changes owner text, so its signature no longer matches. The
            // second case only tests anything if the sample licence really contains "Sample
            // Owner".
            foreach (string licence in new[] { signed.Substring(0, signed.IndexOf("<Signature")) + "</License>", signed.Replace("Sample Owner", "Other Owner") })
            {
                File.WriteAllText(licenceFile, licence);
                dialog.txtLicenseFile.Text = licenceFile;
                dialog.btnRegister.PerformClick();
            }
            Assert.Equal(2, windows.Messages.Count);
            Assert.All(windows.Messages, m => Assert.StartsWith("The license file was not accepted: License ", m));
            // Messages[1] is the altered licence, so its error must speak of the signature rather
            // than of a missing one.
            Assert.Contains("signature", windows.Messages[1]);
            Assert.Equal(DialogResult.None, dialog.DialogResult);
        }
        Assert.False(File.Exists(keyFile));
    }
}
