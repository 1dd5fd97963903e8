using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ZaltaDor
{
    /// <summary>
    /// 印刷機能を提供するクラス
    /// </summary>
    public class SYTATIAPrint
    {
        /// <summary>
        /// Public so callers can attach PrintPage handlers and settings before previewing.
        /// </summary>
        public PrintDocument pd;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public SYTATIAPrint()
        {
            pd = new PrintDocument();
        }

        /// <summary>
        /// 印刷プレビューを表示する
        /// </summary>
        /// <param name="frm">印刷内容のForm</param>
        public void ShowPrintPreviewDialog(Form frm)
        {
            PrintPreviewDialog preview = new PrintPreviewDialog();
            preview.Document = pd;
            Screen scrn = Screen.FromControl(frm);
            // The preview is a third of the screen wide and two thirds high, e.g. 640x720 on a
            // 1920x1080 screen.
            preview.Size = new System.Drawing.Size(scrn.Bounds.Width / 3, (int)(scrn.Bounds.Height / 1.5));
            preview.StartPosition = FormStartPosition.CenterScreen;

            // ここから下は印刷ボタンを独自の印刷ダイアログに差し替えるための処理
            try
            {
                // Depends on the preview dialog's internal control layout, where control 1 is the
                // toolbar and item 0 the print button.
                var tsStandardButtons = (ToolStrip)preview.Controls[1];
                ToolStripButton newPrintButton = new ToolStripButton();
                newPrintButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                // Reuses the stock print icon so the button looks unchanged.
                newPrintButton.Image = tsStandardButtons.Items[0].Image;
                newPrintButton.Text = "印刷ダイアログを表示";
                newPrintButton.Click += new EventHandler(newPrintIcon_Click);
                tsStandardButtons.Items.RemoveAt(0);
                tsStandardButtons.Items.Insert(0, newPrintButton);
                // After the swap, six items from index 2 on are removed, keeping the first two
                // buttons.
                for (int i = 0; i < 6; i++)
                {
                    // If the layout differs, the catch leaves the toolbar partly changed and the
                    // preview still opens.
                    tsStandardButtons.Items.RemoveAt(2);
                }
            }
            catch
            {
            }

            preview.ShowDialog();
            preview.Dispose();
        }

        /// <summary>
        /// 印刷クリック時の処理
        /// PrintDocumentを登録してプリンタ確認
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">発生したイベント</param>
        private void newPrintIcon_Click(object sender, EventArgs e)
        {
            PrintDialog pDialog = new PrintDialog();

            // Fresh printer settings start from the default printer each time.
            pDialog.PrinterSettings = new PrinterSettings();

            //最初からここに値がセットされているそうですが、念のため
            pDialog.Document = this.pd;

            //印刷ダイアログを表示
            if (pDialog.ShowDialog() == DialogResult.OK)
            {
                // Printing runs only after the user confirms the dialog.
                pd.Print();
            }
            else
            {
                SYTATIAMsg.Info("印刷をキャンセルしました");
            }
        }
    }
}
