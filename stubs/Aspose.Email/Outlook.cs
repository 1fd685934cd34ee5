// Stand-in for Aspose.Email (Outlook part) built on MsgReader/MimeKit, with OpenMcdf for what MsgReader does not expose.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MimeKit;
using MsgReader.Outlook;
using OpenMcdf;
using Storage = MsgReader.Outlook.Storage;

namespace Aspose.Email.Outlook
{
    [Flags]
    public enum MapiMessageFlags
    {
        MSGFLAG_READ = 0x1,
        MSGFLAG_HASATTACH = 0x10
    }

    public class MapiMessage
    {
        public string Subject { get; private set; }
        public string SenderName { get; private set; }
        public string SenderEmailAddress { get; private set; }
        public string SentRepresentingName { get; private set; }
        public string DisplayTo { get; private set; }
        public string MessageClass { get; private set; }
        public DateTime DeliveryTime { get; private set; }
        public MapiMessageFlags Flags { get; private set; }
        public string Body { get; private set; }
        public string BodyRtf { get; private set; }

        internal string BodyHtml;
        internal DateTimeOffset? SentTime;
        internal List<MailboxAddress> To = new List<MailboxAddress>();
        internal List<MailboxAddress> Cc = new List<MailboxAddress>();
        internal List<KeyValuePair<string, byte[]>> Attachments = new List<KeyValuePair<string, byte[]>>();

        public static MapiMessage FromFile(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            var m = new MapiMessage();
            using (var root = RootStorage.Open(new MemoryStream(bytes)))
            {
                m.MessageClass = ReadString(root, "001A");
                m.Flags = (MapiMessageFlags)ReadLong(root, 0x0E070003);
            }
            using (var msg = new Storage.Message(new MemoryStream(bytes)))
            {
                m.Subject = msg.Subject ?? "";
                m.SenderName = msg.Sender?.DisplayName ?? "";
                m.SenderEmailAddress = msg.Sender?.Email ?? "";
                m.SentRepresentingName = msg.SenderRepresenting?.DisplayName ?? "";
                m.SentTime = msg.SentOn;
                m.DeliveryTime = (msg.ReceivedOn ?? msg.SentOn)?.LocalDateTime ?? DateTime.MinValue;
                m.Body = msg.BodyText ?? "";
                m.BodyRtf = msg.BodyRtf ?? "";
                m.BodyHtml = msg.BodyHtml ?? "";
                foreach (var r in msg.Recipients)
                {
                    var address = new MailboxAddress(r.DisplayName ?? "", r.Email ?? "");
                    if (r.Type == RecipientType.To)
                    {
                        m.To.Add(address);
                    }
                    else if (r.Type == RecipientType.Cc)
                    {
                        m.Cc.Add(address);
                    }
                }
                m.DisplayTo = string.Join("; ", m.To.Select(a => a.Name != "" ? a.Name : a.Address));
                foreach (var a in msg.Attachments.OfType<Storage.Attachment>())
                {
                    m.Attachments.Add(new KeyValuePair<string, byte[]>(a.FileName ?? "attachment", a.Data ?? new byte[0]));
                }
            }
            return m;
        }

        private static string ReadString(RootStorage root, string id)
        {
            if (root.TryOpenStream("__substg1.0_" + id + "001F", out CfbStream s))
            {
                return Encoding.Unicode.GetString(ReadAll(s)).TrimEnd('\0');
            }
            if (root.TryOpenStream("__substg1.0_" + id + "001E", out s))
            {
                return Encoding.Default.GetString(ReadAll(s)).TrimEnd('\0');
            }
            return "";
        }

        private static int ReadLong(RootStorage root, uint tag)
        {
            if (root.TryOpenStream("__properties_version1.0", out CfbStream s))
            {
                byte[] b = ReadAll(s);
                for (int i = 32; i + 16 <= b.Length; i += 16)
                {
                    if (BitConverter.ToUInt32(b, i) == tag)
                    {
                        return BitConverter.ToInt32(b, i + 8);
                    }
                }
            }
            return 0;
        }

        private static byte[] ReadAll(Stream s)
        {
            using (s)
            using (var ms = new MemoryStream())
            {
                s.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }

    public class MailMessageInterpretor
    {
        public Aspose.Email.Mail.MailMessage Interpret(MapiMessage message)
        {
            return new Aspose.Email.Mail.MailMessage(message);
        }
    }

    public class MailMessageInterpretorFactory
    {
        public static MailMessageInterpretorFactory Instance { get; } = new MailMessageInterpretorFactory();

        /// <summary>
        /// In this stub messageClass is ignored and every call returns the same plain interpretor.
        /// Aspose's factory instead picks the interpretor by message class.
        /// </summary>
        public MailMessageInterpretor GetIntepretor(string messageClass)
        {
            return new MailMessageInterpretor();
        }
    }
}
