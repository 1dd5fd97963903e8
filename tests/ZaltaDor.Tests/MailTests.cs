/*
 * Tests the mail tool end to end against a local SMTP server run as a separate Python process. It
 * then parses the stored message with MimeKit to check the sender, every envelope recipient, the
 * subject, the body and the attachment names. Sending again after the server has stopped must
 * throw. A second test checks the lines the tool logs to describe a mail.
 */
using MimeKit;
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace ZaltaDor.Tests
{
    public class MailTests
    {
        [Fact]
        public void MailSendDeliversToEveryRecipientWithAttachments()
        {
            string first = TestSupport.PathOf("添付1.txt");
            string second = TestSupport.PathOf("attach2.csv");
            File.WriteAllText(first, "一つ目");
            File.WriteAllText(second, "a,b");
            int port = TestSupport.FreePort();
            // To addresses are separated by commas and attachment paths by a semicolon; one
            // Japanese file name checks that non-ASCII names come through.
            SYTATIAMailData data = new SYTATIAMailData("127.0.0.1", port, "from@example.com", "送信者", "to1@example.com,to2@example.com", "cc@example.com", "bcc@example.com", "件名です", "本文です", first + ";" + second);

            // Debian's aiosmtpd stores each message in a maildir, with the envelope recipients in X-RcptTo.
            string maildir = TestSupport.PathOf("maildir");
            // WhileServing waits until the port accepts connections, runs the send, then kills the
            // server, so the maildir is complete when it returns.
            TestSupport.WhileServing("/usr/bin/python3", $"-m aiosmtpd -n -l 127.0.0.1:{port} -c aiosmtpd.handlers.Mailbox \"{maildir}\"", port, () => Assert.True(new SYTATIAMailTool().mailSend(data)));

            // Assert.Single requires exactly one delivered message file in the maildir's new
            // folder.
            MimeMessage message = MimeMessage.Load(Assert.Single(Directory.GetFiles(Path.Combine(maildir, "new"))));
            Assert.Equal("from@example.com", message.From.Mailboxes.Single().Address);
            // Addresses are trimmed and sorted so the order the server writes them in does not
            // matter; Bcc shows up here as an envelope recipient.
            Assert.Equal("bcc@example.com,cc@example.com,to1@example.com,to2@example.com", string.Join(",", message.Headers["X-RcptTo"].Split(',').Select(address => address.Trim()).OrderBy(address => address)));
            Assert.Equal("件名です", message.Subject);
            Assert.Equal("本文です", message.TextBody.Trim());
            // Names are sorted for the same reason, so attachment order is not checked.
            Assert.Equal(new[] { "attach2.csv", "添付1.txt" }, message.Attachments.Select(part => part.ContentDisposition.FileName).OrderBy(name => name));

            // The server has stopped: the error is logged and thrown.
            Exception error = Assert.Throws<Exception>(() => new SYTATIAMailTool().mailSend(data));
            Assert.StartsWith("メール送信時にエラー発生", error.Message);
        }

        [Fact]
        public void WriteLogMailSendValueLogsTheMail()
        {
            // Only a few fields are set, and the checks use Contains, so lines for the other
            // fields do not matter.
            SYTATIAMailData data = new SYTATIAMailData { subject = "件名A", body = "本文B", to = "to@example.com" };

            string log = TestSupport.LogOf(() => SYTATIAMailTool.WriteLogMailSendValue(data));

            Assert.Contains("【開始】メール送信内容ログ出力", log);
            Assert.Contains("├件名：件名A", log);
            Assert.Contains("├本文：本文B", log);
            Assert.Contains("└宛先：to@example.com", log);
            Assert.Contains("【終了】メール送信内容ログ出力", log);
        }
    }
}
