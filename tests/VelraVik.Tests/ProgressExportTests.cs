/*
 * Tests the export progress window's work on one message at a time by calling its private methods
 * by name. The Export helper builds a ProgressExport for one naming rule, format and folder,
 * exports a single message, and returns whatever files ended up in the folder. The tests cover how
 * each naming rule builds the file name, the cleaning of characters that are not allowed, the
 * numbering of names that already exist, the reporting of a failed write, and what each output
 * format contains.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Aspose.Email.Outlook;
using MimeKit;
using quadeLix;
using Xunit;

public class ProgressExportTests
{
    private static string[] Export(MapiMessage message, string naming, string format, string folder = null)
    {
        folder = folder ?? Ui.NewFolder();
        using (var progress = new ProgressExport(null, naming, folder, format))
        {
            // Reading Handle forces the form's window handle to be created without showing the
            // form. The variable itself is never used.
            var handle = progress.Handle;
            Ui.Call(progress, "ExportMessage", message);
        }
        return Directory.GetFiles(folder);
    }

    [Theory]
    [InlineData("Subject", "Re: a/b? [x]", "Re- a-b- -x-.eml")]
    [InlineData("Subject+Date(YYYY-MM-DD)", "Re: a/b? [x]", "Re- a-b- -x- (2024-03-12).eml")]
    [InlineData("Subject+Date(DD-MM-YYYY)", "Re: a/b? [x]", "Re- a-b- -x- (12-03-2024).eml")]
    [InlineData("Date(YYYY-MM-DD)+Subject", "Re: a/b? [x]", " (2024-03-12) Re- a-b- -x-.eml")]
    [InlineData("From+Subject+Date(DD-MM-YYYY)", "Re: a/b? [x]", "Boss Rep-Re- a-b- -x- (12-03-2024).eml")]
    [InlineData("From+Subject+Date(YYYY-MM-DD)", "Re: a/b? [x]", "Boss Rep-Re- a-b- -x- (2024-03-12).eml")]
    [InlineData("Date(DD-MM-YYYY)+From+Subject", "Re: a/b? [x]", " (12-03-2024) Boss Rep-Re- a-b- -x-.eml")]
    [InlineData("Date(YYYY-MM-DD)+From+Subject", "Re: a/b? [x]", " (2024-03-12) Boss Rep-Re- a-b- -x-.eml")]
    [InlineData("anything else", "Re: a/b? [x]", "Re- a-b- -x- (12-03-2024).eml")]
    [InlineData("Subject", "", "(no subject).eml")]
    public void Each_naming_convention_names_the_file(string naming, string subject, string expected)
    {
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The current culture is pinned to en-GB, so any culture-dependent formatting in the names
        // comes out the same on every machine. The finally block restores the culture even when
        // the assertion fails.
        CultureInfo.CurrentCulture = new CultureInfo("en-GB");
        try
        {
            MapiMessage message = MapiMessage.FromFile(Ui.Msg(Ui.NewFolder(), "Carol Cook", "Alice Able", subject, new DateTime(2024, 3, 12, 12, 0, 0)));
            // Characters that can't stand in a file name, brackets among them, become "-".
            Assert.Equal(expected, Path.GetFileName(Export(message, naming, "eml").Single()));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void The_file_stays_in_its_folder_and_a_failure_is_reported()
    {
        MapiMessage message = Ui.Three()[0];
        // SentRepresentingName has a private setter, so it is set by reflection. Its value appears
        // in the expected name, which shows that the "From" part comes from this field.
        typeof(MapiMessage).GetProperty("SentRepresentingName").SetValue(message, "Sales/Support");
        string folder = Path.Combine(Ui.NewFolder(), "Mail: 2024");
        Directory.CreateDirectory(folder);
        using (var windows = new Windows())
        {
            // The sender's separators become "-", and the folder's own ":" stays.
            Assert.Equal("Sales-Support-Quarterly Report (2024-03-10).eml", Path.GetFileName(Export(message, "From+Subject+Date(YYYY-MM-DD)", "eml", folder).Single()));
            Assert.Empty(windows.Messages);
            // A name too long for the file system can't be saved, and the user is told.
            typeof(MapiMessage).GetProperty("Subject").SetValue(message, new string('a', 300));
            // The 300-character subject makes the path too long. Nothing is written, and one
            // message quoting the subject is expected.
            Assert.Empty(Export(message, "Subject", "eml"));
            Assert.StartsWith("The message \"aaa", windows.Messages.Single());
        }
    }

    [Fact]
    public void A_name_that_exists_is_numbered()
    {
        string folder = Ui.NewFolder();
        using (var progress = new ProgressExport(null, "Subject", folder, "eml"))
        {
            string Next(string name)
            {
                string file = (string)Ui.Call(progress, "AppendFileNumberIfExists", Path.Combine(folder, name), ".eml");
                // Each name that comes back is written at once, so the next call finds it already
                // there.
                File.WriteAllText(file, "");
                return Path.GetFileName(file);
            }
            Assert.Equal("Note.eml", Next("Note.eml"));
            Assert.Equal("Note (1).eml", Next("Note.eml"));
            Assert.Equal("Note (2).eml", Next("Note.eml"));
            // "Note (2).eml" already exists, so the result is "Note (3).eml" and not "Note (2)
            // (1).eml". An existing number in brackets is expected to be counted on from.
            Assert.Equal("Note (3).eml", Next("Note (2).eml"));
        }
    }

    [Fact]
    public void Each_format_writes_its_file()
    {
        MapiMessage message = Ui.Three()[0];
        string Text(string format)
        {
            string file = Export(message, "Subject", format).Single();
            Assert.Equal("Quarterly Report." + format, Path.GetFileName(file));
            return File.ReadAllText(file);
        }
        Assert.Equal("Quarterly Report", MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(Text("eml")))).Subject);
        string emlx = Text("emlx");
        // The emlx file must begin with a decimal length on its own line. That many characters
        // after the newline must form the message itself, which MimeKit then loads.
        int length = int.Parse(emlx.Substring(0, emlx.IndexOf('\n')));
        Assert.Equal("Quarterly Report", MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(emlx.Substring(emlx.IndexOf('\n') + 1, length)))).Subject);
        Assert.Contains("Hello from Alice Able", Text("html"));
        MimeMessage mhtml = MimeMessage.Load(new MemoryStream(Encoding.UTF8.GetBytes(Text("mhtml"))));
        // The mhtml output must be a MIME message with a multipart/related body, and its HTML part
        // must carry the mail text.
        Assert.IsType<MultipartRelated>(mhtml.Body);
        Assert.Contains("Hello from Alice Able", mhtml.HtmlBody);
        Assert.Contains("Hello from Alice Able", Text("rtf"));
    }
}
