using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The forms share one display, and the licence server runs for one collection at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Answers the windows that open while a test runs, as a user would: each new window (a message
/// box or a dialog) is recorded and closed, except those of the types left open. The forms under
/// test are shown first.
/// </summary>
sealed class Windows : IDisposable
{
    private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
    private readonly HashSet<Form> known = new HashSet<Form>(Application.OpenForms.Cast<Form>());
    public readonly List<Form> Opened = new List<Form>();
    public readonly List<string> Messages = new List<string>();

    public Type LeaveOpen;

    public Windows(params Form[] underTest)
    {
        foreach (Form form in underTest)
        {
            form.Show();
            known.Add(form);
        }
        timer.Tick += (sender, e) =>
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(known.Add).ToList())
            {
                Opened.Add(form);
                FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Messages.Add((string)text.GetValue(form));
                }
                if (form.GetType() != LeaveOpen)
                {
                    form.Close();
                }
            }
        };
        timer.Start();
    }

    /// <summary>Pumps the message loop until the condition holds.</summary>
    public void WaitFor(Func<bool> condition)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!condition())
        {
            Assert.True(watch.Elapsed.TotalSeconds < 30, "timed out");
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    public void Dispose()
    {
        timer.Dispose();
    }
}

/// <summary>The stand-in licence server, on the address the tests' App.config names.</summary>
public sealed class LicenceServer : IDisposable
{
    private readonly Process process = Process.Start(new ProcessStartInfo("mono", "LicensingServer.exe http://127.0.0.1:18085/")
    {
        WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
        UseShellExecute = false
    });

    public LicenceServer()
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (true)
        {
            try
            {
                new TcpClient("127.0.0.1", 18085).Close();
                return;
            }
            catch (SocketException) when (watch.Elapsed.TotalSeconds < 30)
            {
                Thread.Sleep(100);
            }
        }
    }

    public void Dispose()
    {
        process.Kill();
        process.WaitForExit();
    }
}

[CollectionDefinition("licence server")]
public class LicenceServerCollection : ICollectionFixture<LicenceServer>
{
}

static class Ui
{
    public static T Get<T>(object target, string field)
    {
        return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    public static object Call(object target, string method, params object[] args)
    {
        return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    public static string NewFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "velravik-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>Writes a .msg file with MsgKit and returns its path.</summary>
    public static string Msg(string folder, string from, string to, string subject, DateTime received, bool attachment = false)
    {
        string path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".msg");
        using (var email = new MsgKit.Email(new MsgKit.Sender(from.Split(' ')[0].ToLower() + "@example.com", from), new MsgKit.Representing("rep@example.com", "Boss Rep"), subject))
        {
            email.Recipients.AddTo(to.Split(' ')[0].ToLower() + "@example.com", to);
            email.SentOn = received.AddMinutes(-1);
            email.ReceivedOn = received;
            email.BodyText = "Hello from " + from;
            if (attachment)
            {
                email.Attachments.Add(new MemoryStream(new byte[] { 1, 2, 3 }), "data.bin");
            }
            email.Save(path);
        }
        return path;
    }

    /// <summary>Three messages: two on 10 March 2024 (one with an attachment), one two days later.</summary>
    public static List<Aspose.Email.Outlook.MapiMessage> Three()
    {
        string folder = NewFolder();
        return new[]
        {
            Msg(folder, "Alice Able", "Bob Builder", "Quarterly Report", new DateTime(2024, 3, 10, 9, 15, 0), true),
            Msg(folder, "Bob Builder", "Carol Cook", "Lunch", new DateTime(2024, 3, 10, 23, 40, 0)),
            Msg(folder, "Carol Cook", "Alice Able", "Re: quarterly report", new DateTime(2024, 3, 12, 12, 0, 0))
        }.Select(Aspose.Email.Outlook.MapiMessage.FromFile).ToList();
    }
}
