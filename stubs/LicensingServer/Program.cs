// Stand-in for the licence server TLLInterface posts its forms to: it grants no licences and answers every request with a plain-text refusal.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace LicensingServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: LicensingServer.exe http://127.0.0.1:18085/");
                return;
            }

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("Stand-in licence server listening on " + args[0] + " (grants no licences)");

            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    byte[] answer = Encoding.UTF8.GetBytes(Refusal(ParseForm(body)));
                    context.Response.ContentType = "text/plain; charset=utf-8";
                    context.Response.ContentLength64 = answer.Length;
                    context.Response.OutputStream.Write(answer, 0, answer.Length);
                    context.Response.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Request failed: " + ex.Message);
                }
            }
        }

        private static string Refusal(Dictionary<string, string> form)
        {
            string text = "Refused: " + (form.ContainsKey("qt") ? form["qt"] : "unknown request");
            if (form.ContainsKey("productid"))
            {
                text += " for product " + form["productid"];
            }
            if (form.ContainsKey("serial"))
            {
                text += " with serial " + form["serial"];
            }
            return text + ": this stand-in licence server grants no licences.";
        }

        private static Dictionary<string, string> ParseForm(string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                {
                    form[Decode(pair.Substring(0, equals))] = Decode(pair.Substring(equals + 1));
                }
            }
            return form;
        }

        private static string Decode(string value)
        {
            return Uri.UnescapeDataString(value.Replace('+', ' '));
        }
    }
}
