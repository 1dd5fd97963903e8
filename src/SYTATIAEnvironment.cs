/*
 * Gathers details about the running application and machine, encrypts the identifying ones with
 * SYTATIAEncrypt, and posts them as form values to RegistUrl. SendEnvironmentData first checks for
 * an internet connection up to five times, then collects the fields and sends one POST. Each
 * outcome is reported as error text that is both returned and passed to onCompleted.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZaltaDor
{
    /// <summary>
    /// OS, PC名等の情報を吸い上げてサーバー側に送信する
    /// </summary>
    public class SYTATIAEnvironment
    {
        /// <summary>
        /// ユーザーID作成 （App.config等にuserIdが設定されていない場合の初期化用）
        /// </summary>
        public static string CreateUserId()
        {
            // A random GUID in its default hyphenated form, so each call gives a new ID.
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// インターネット接続確認時は5回リトライを行う
        /// </summary>
        /// <param name="assembly">送信元のアセンブリ</param>
        /// <param name="authKey">認証キー</param>
        /// <param name="exceptionMessage">エラーメッセージ（ベースフォームで例外処理が発生した際に渡される）</param>
        /// <param name="licenseKey">ライセンスキー</param>
        /// <param name="mailAddress">メールアドレス</param>
        /// <param name="userId">ユーザーID</param>
        /// <param name="installStatus">アンインストール時に使用</param>
        /// <param name="debugMode">デバッグモード起動時に使用</param>
        /// <param name="onCompleted">返却後に実行関数</param>
        /// <returns>エラーメッセージ</returns>
        public static async Task<string> SendEnvironmentData(
                                                System.Reflection.Assembly assembly,
                                                string authKey,
                                                string exceptionMessage = "",
                                                string licenseKey = "",
                                                string mailAddress = "",
                                                string userId = "",
                                                InstallStatus installStatus = InstallStatus.None,
                                                DebugMode debugMode = DebugMode.None,
                                                Action<string> onCompleted = null
                                                )
        {
            //https通信不可環境（古いOS）の場合対応
            System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12 | System.Net.SecurityProtocolType.Tls13;

            System.Text.StringBuilder errorMessage = new System.Text.StringBuilder();

            // Declared outside the try so the catch can include whatever the server returned in
            // its message.
            string responseString = "";

            try
            {
                //接続中のOSがインターネットに接続されているか判定
                //5回リトライする
                bool isConnectInternet = false;
                // Up to five checks, with a one-second pause after each failed one, including the
                // last. An offline machine therefore gives up after about five seconds plus the
                // time the checks take.
                for (int retry = 0; retry < 5; retry++)
                {
                    // ConfigureAwait(false) means the rest of the method, onCompleted included,
                    // may continue on a thread-pool thread instead of the caller's UI thread.
                    if (await SYTATIATool.ConnectInternet().ConfigureAwait(false))
                    {
                        isConnectInternet = true;
                        break;
                    }

                    await Task.Delay(1000).ConfigureAwait(false);
                }


                // If no check succeeded, the post is skipped and the failure text goes to both
                // onCompleted and the caller.
                if (!isConnectInternet)
                {
                    errorMessage.AppendLine("connected internet failed");
                    onCompleted?.Invoke(errorMessage.ToString());
                    return errorMessage.ToString();
                }

                //アプリケーション名
                string appName = assembly.GetName().Name;

                //バージョン
                string version = assembly.GetName().Version.ToString();

                //接続中のOS名称
                string os = SYTATIATool.GetOSName() + " " + SYTATIATool.GetOSDisplayVersion();

                //Bit
                string bit = SYTATIATool.GetOSBit().ToString();

                //ログイン中のユーザの言語
                string language = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                //Domain
                string domain = SYTATIAEncrypt.EncryptString(System.Environment.UserDomainName);

                //PC名
                string pcName = SYTATIAEncrypt.EncryptString(System.Net.Dns.GetHostName());

                //DPIスケール
                float dpiScale = JSKGUITool.GetDpiScale();

                //スクリーンサイズ
                string screenSize = "";
                // WorkingArea excludes taskbars. Each screen appends width x height and a comma,
                // so two screens give 1920x1040,1280x984, before trimming.
                foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
                {
                    screenSize += string.Format("{0}x{1},", screen.WorkingArea.Width, screen.WorkingArea.Height);
                }

                //100文字以上の場合は、100文字以内に切り取る（int型最大値を超えると例外発生するため）
                if (screenSize.Length > 100)
                {
                    // The cut can fall inside an entry, leaving a partial size at the end.
                    screenSize = screenSize.Substring(0, 100);
                }
                // Removes the comma left by the last entry, giving for example 1920x1040,1280x984.
                screenSize = screenSize.TrimEnd(',');

                //機器固有のWindowsUUID
                string uuid = "";
                try
                {
                    // If reading or encrypting the UUID fails, the error is logged and the post
                    // goes ahead with uuid left empty.
                    uuid = SYTATIAEncrypt.EncryptString(SYTATIATool.GetWindowsUUID());
                }
                catch (Exception exUuid)
                {
                    Console.WriteLine("UUID取得中にエラー発生。" + exUuid.ToString());
                }

                // The license key and the mail address are encrypted only when they were given;
                // otherwise they are sent empty.
                if (licenseKey != "")
                {
                    licenseKey = SYTATIAEncrypt.EncryptString(licenseKey);
                }

                if (mailAddress != "")
                {
                    mailAddress = SYTATIAEncrypt.EncryptString(mailAddress);
                }


                // The using block disposes the client once the post and the response decoding are
                // done.
                using (TimeoutWebClient wc = new TimeoutWebClient())
                {
                    //送信情報の定義
                    System.Collections.Specialized.NameValueCollection postValues = new System.Collections.Specialized.NameValueCollection()
                    {
                               { "AUTH_KEY", authKey},                                                  //認証キー
                               { "APP_NAME", appName},                                                  //アプリケーション名
                               { "VERSION", version },                                                  //Aアプリケーションバージョン
                               { "OS", os },                                                            //OS名称
                               { "BIT", bit },                                                          //Bit (32か64)
                               { "LANGUAGE",language },                                                 //ログインユーザの言語
                               { "DOMAIN", domain },                                                    //ドメイン
                               { "PC_NAME", pcName},                                                    //PC名
                               { "DPI_SCALE",dpiScale.ToString("0.00") },                               //DPIスケール
                               { "SCREEN_SIZE",screenSize },                                            //スクリーンサイズ
                               { "USER_ID", userId },                                                   //ユーザID
                               { "WINDOWS_UUID", uuid },                                                //機器固有のWindowsUUID
                               { "LICENSE_KEY", licenseKey },                                           //ライセンスキー
                               { "MAIL_ADDRESS", mailAddress },                                         //メールアドレス
                               { "INSTALL_STATUS", ((int)installStatus).ToString() },                         //アンインストール有無
                               { "DEBUG_MODE", ((int)debugMode).ToString() },
                               { "FORMAT_VERSION", "6" }
                    };

                    // The exception text is added only when it was supplied, and it is encrypted
                    // like the other identifying fields.
                    if (exceptionMessage != "")
                    {
                        postValues.Add("EXCEPTION_MESSAGE", SYTATIAEncrypt.EncryptString(exceptionMessage));               //例外処理フォームで発生した例外内容
                    }

                    //POST通信
                    byte[] responseBytes = await wc.UploadValuesTaskAsync(RegistUrl, postValues).ConfigureAwait(false);

                    //レスポンス文字列
                    responseString = System.Text.Encoding.UTF8.GetString(responseBytes);

                    // The response is only logged, never checked, so any reply the server sends
                    // counts as success here.
                    Console.WriteLine("戻り値：" + responseString);

                    //終了コード
                    onCompleted?.Invoke(errorMessage.ToString());
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failed post, is recorded with the response text
                // received so far, which is still empty when the post itself failed.
                string errMsg = string.Format("[エラー]環境情報取得失敗。{0}、戻り値：{1}", ex, responseString);
                errorMessage.AppendLine(errMsg);
                Console.WriteLine(errMsg);

                onCompleted?.Invoke(errorMessage.ToString());
            }

            // On success nothing was appended, so both this return value and the text given to
            // onCompleted are empty.
            return errorMessage.ToString();
        }

        /// <summary>
        /// 環境情報の送信先URL
        /// 送信先を変更する場合は設定すること
        /// </summary>
        public static string RegistUrl = "https://software-vendor.example/environment/regist.php";

        /// <summary>
        /// アンインストールを行うかどうかの状態
        /// </summary>
        public enum InstallStatus
        {
            /// <summary>
            /// アンインストール実行前（アプリケーションの起動時や例外処理画面から外部アプリケーションの起動時）
            /// </summary>
            None = 0,
            /// <summary>
            /// アプリケーションのインストール時
            /// </summary>
            Install = 1,
            /// <summary>
            /// アンインストールOKボタンを押した時
            /// </summary>
            UnInstall = 2
        }


        /// <summary>
        /// デバッグモードで実行されているかどうかの状態
        /// </summary>
        public enum DebugMode
        {
            /// <summary>
            /// Both DebugMode and InstallStatus reach the server as their integer values, in the
            /// DEBUG_MODE and INSTALL_STATUS fields.
            /// </summary>
            None = 0,
            Debug = 1
        }
    }



}
