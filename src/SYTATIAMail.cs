using System;
using System.Net;
using System.Net.Mail;

namespace ZaltaDor
{
    /// <summary>
    /// JSKメールデータ
    /// </summary>
    public class SYTATIAMailData
    {
        private string _smtpIpAddress;
        private int _smtpPort;
        private string _senderAddress;
        private string _senderName;
        private string _to;
        private string _cc;
        private string _bcc;
        private string _subject;
        private string _body;
        private string _attachment;
        private bool _smtpAuthFlg;
        private string _smtpUserName;
        private string _smtpPassword;
        private bool _enableSsl;

        public string smtpIpAddress { get { return _smtpIpAddress; } set { _smtpIpAddress = value; } }
        public int smtpPort { get { return _smtpPort; } set { _smtpPort = value; } }
        public string senderAddress { get { return _senderAddress; } set { _senderAddress = value; } }
        public string senderName { get { return _senderName; } set { _senderName = value; } }
        public string to { get { return _to; } set { _to = value; } }
        public string cc { get { return _cc; } set { _cc = value; } }
        public string bcc { get { return _bcc; } set { _bcc = value; } }
        public string subject { get { return _subject; } set { _subject = value; } }
        public string body { get { return _body; } set { _body = value; } }
        public string attachment { get { return _attachment; } set { _attachment = value; } }
        public bool smtpAuthFlg { get { return _smtpAuthFlg; } set { _smtpAuthFlg = value; } }
        public string smtpUserName { get { return _smtpUserName; } set { _smtpUserName = value; } }
        public string smtpPassword { get { return _smtpPassword; } set { _smtpPassword = value; } }
        public bool enableSsl { get { return _enableSsl; } set { _enableSsl = value; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SYTATIAMailData()
        {
            this._smtpIpAddress = "";
            this._smtpPort = 0;
            this._senderAddress = "";
            this._senderName = "";
            this._to = "";
            this._cc = "";
            this._bcc = "";
            this._subject = "";
            this._body = "";
            this._attachment = "";
            this._smtpAuthFlg = false;
            this._smtpUserName = "";
            this._smtpPassword = "";
            this._enableSsl = false;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="smtpIpAddress">SMTPのIPアドレス</param>
        /// <param name="smtpPort">SMTPポート番号</param>
        /// <param name="senderAddress">送信元メール(From)</param>
        /// <param name="senderName">送信元名称(Fromの名称)</param>
        /// <param name="to">宛先メール(To)、「;」で区切る</param>
        /// <param name="cc">宛先メール(Cc)、「;」で区切る</param>
        /// <param name="bcc">宛先メール(Bcc)、「;」で区切る</param>
        /// <param name="subject">件名</param>
        /// <param name="body">本文</param>
        /// <param name="attachment">添付ファイル、ファイル名を「;」で区切る</param>
        /// <param name="smtpAuthFlg">SMTP認証をおこなう場合はtrue(SMTP認証の場合は、下記のパスワードとユーザ名は必須)</param>
        /// <param name="smtpUserName">SMTPのユーザ名</param>
        /// <param name="smtpPassword">SMTPのパスワード</param>
        /// <param name="enableSsl">SSL暗号化を利用する場合はtrue</param>
        public SYTATIAMailData(string smtpIpAddress, int smtpPort, string senderAddress, string senderName, string to, string cc, string bcc, string subject, string body, string attachment = "", bool smtpAuthFlg = false, string smtpUserName = "", string smtpPassword = "", bool enableSsl = false)
        {
            this._smtpIpAddress = smtpIpAddress;
            this._smtpPort = smtpPort;
            this._senderAddress = senderAddress;
            this._senderName = senderName;
            // Commas are turned into semicolons so both separators work; a null to, cc or bcc
            // throws here.
            this._to = to.Replace(',', ';');  //違う区切り文字が来た時のため
            this._cc = cc.Replace(',', ';');
            this._bcc = bcc.Replace(',', ';');
            this._subject = subject;
            this._body = body;
            this._attachment = attachment;
            this._smtpAuthFlg = smtpAuthFlg;
            this._smtpUserName = smtpUserName;
            this._smtpPassword = smtpPassword;
            this._enableSsl = enableSsl;
        }
    }

    /// <summary>
    /// メール関連のツールをまとめたクラス
    /// </summary>
    public class SYTATIAMailTool
    {
        /// <summary>
        /// メール送信処理
        /// </summary>
        /// <param name="mailData">JSKメールデータ</param>
        public bool mailSend(SYTATIAMailData mailData)
        {
            SmtpClient smtpClient = null;
            MailMessage mailMessage = null;

            try
            {
                // メールメッセージ登録
                mailMessage = new MailMessage();

                // 送信元及び、送信先登録
                mailMessage.From = new MailAddress(mailData.senderAddress, mailData.senderName);
                // Empty entries are skipped, so "a@x;;b@x;" gives two recipients, but spaces
                // around an address are kept.
                setDestination(mailMessage.To, mailData.to);
                setDestination(mailMessage.CC, mailData.cc);
                setDestination(mailMessage.Bcc, mailData.bcc);

                // メールメッセージ登録
                mailMessage.Subject = mailData.subject;
                mailMessage.Body = mailData.body;
                // Each attachment opens its file now, and the files are released only when the
                // message is disposed.
                setAttachment(mailMessage.Attachments, mailData.attachment);

                // SMTPクライアント登録
                smtpClient = new SmtpClient();
                smtpClient.Host = mailData.smtpIpAddress;
                smtpClient.Port = mailData.smtpPort;

                // SMTP認証を行うか判定
                if (mailData.smtpAuthFlg == true)
                {
                    // Credentials are set only with authentication on; otherwise the client sends
                    // without credentials.
                    smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
                    smtpClient.Credentials = new NetworkCredential(mailData.smtpUserName, mailData.smtpPassword);
                }

                //SSLを利用するか判定
                smtpClient.EnableSsl = mailData.enableSsl;

                // メール送信
                smtpClient.Send(mailMessage);
            }
            catch (Exception ex)
            {
                // The error is logged and rethrown with the log text as message and no inner
                // exception, so the original stack is only in the log.
                throw new Exception(SYTATIALog.Err("メール送信時にエラー発生", ex));
            }
            finally
            {
                if (mailMessage != null)
                {
                    mailMessage.Dispose();
                    mailMessage = null;
                }

                if (smtpClient != null)
                {
                    smtpClient.Dispose();
                    smtpClient = null;
                }
            }

            // Always true when it returns; failures surface only as exceptions.
            return true;
        }

        /// <summary>
        /// アドレスコレクションに宛先を登録する
        /// </summary>
        /// <param name="destination">宛先リスト</param>
        /// <param name="addressStr">宛先</param>
        private static void setDestination(MailAddressCollection destination, string addressStr)
        {
            // An empty string splits to one empty entry, so an empty field adds no recipients.
            string[] addressArr = addressStr.Split(';');   //String.Splitは配列を戻す

            foreach (var tempAddress in addressArr)
            {
                if (!("".Equals(tempAddress)))  //空欄の場合は、スルー
                {
                    //宛先作成
                    destination.Add(new MailAddress(tempAddress));
                }
            }
        }

        /// <summary>
        /// 添付ファイルを登録する
        /// </summary>
        /// <param name="attachment">添付ファイルリスト</param>
        /// <param name="attachmentStr">添付ファイル</param>
        private static void setAttachment(AttachmentCollection attachment, string attachmentStr)
        {
            string[] attachmentArr = attachmentStr.Split(';');   //String.Splitは配列を戻す

            foreach (var tempAttachment in attachmentArr)
            {
                if (!("".Equals(tempAttachment)))   //空欄の場合は、スルー
                {
                    //添付ファイル作成
                    attachment.Add(new Attachment(tempAttachment));
                }
            }
        }

        /// <summary>
        /// メール送信内容の詳細をログへ出力する
        /// </summary>
        /// <param name="data">ログへ出力するメール送信データ</param>
        public static void WriteLogMailSendValue(SYTATIAMailData data)
        {
            try
            {
                SYTATIALog.Info("メール送信内容ログ出力", SYTATIALog.PREFIX.START);

                SYTATIALog.Info("├件名：" + data.subject, SYTATIALog.PREFIX.NONE);
                // The full body is written to the log at Info level.
                SYTATIALog.Info("├本文：" + data.body, SYTATIALog.PREFIX.NONE);
                SYTATIALog.Info("└宛先：" + data.to, SYTATIALog.PREFIX.NONE);

                SYTATIALog.Info("メール送信内容ログ出力", SYTATIALog.PREFIX.END);
            }
            catch (Exception ex)
            {
                // Logging failures are swallowed so they never stop the mail flow.
                SYTATIALog.Err("メール送信内容をログ出力する際にエラー発生", ex);
            }
        }
    }
}
