using ZaltaDor.GUI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZaltaDor
{
    /// <summary>
    /// SYTATIA GUIで利用する汎用的な処理を提供するクラス
    /// </summary>
    public class JSKGUITool
    {
        /// <summary>
        /// カーソルを最後に持っていく
        /// </summary>
        /// <param name="txt">対象となるTextBox</param>
        public static void MoveCaretLast(TextBox txt)
        {
            //TextBoxがnullの場合、処理を抜ける
            if (txt == null || txt.Text.Length == 0)
            {
                return;
            }

            txt.Select(txt.Text.Length, 0);
        }

        /// <summary>
        /// DataGridViewへ行番号を表示する
        /// </summary>
        /// <param name="sender">イベントの発生源</param>
        /// <param name="e">発生したイベント</param>
        /// <param name="textFlag">行番号の表示位置</param>
        public static void DataGridViewDrawLineNumber(object sender, DataGridViewCellPaintingEventArgs e, TextFormatFlags textFlag = TextFormatFlags.Right | TextFormatFlags.VerticalCenter)
        {
            // Only row header cells of data rows; the column header row has RowIndex -1 and keeps
            // default painting.
            if (e.ColumnIndex < 0 && e.RowIndex >= 0)
            {
                // 既定のオブジェクト描画
                e.Paint(e.ClipBounds, DataGridViewPaintParts.All);

                // セル境界を取得する
                Rectangle rect = e.CellBounds;

                // 描画用のスペースを確保
                rect.Inflate(-2, -2);

                // 行番号を描画
                TextRenderer.DrawText(e.Graphics, (e.RowIndex + 1).ToString(), e.CellStyle.Font, rect, e.CellStyle.ForeColor, textFlag);

                // Stops the grid from painting the header again over the number.
                e.Handled = true;
            }
        }

        /// <summary>
        /// DPI拡大率取得
        /// </summary>
        /// <returns>拡大率</returns>
        public static float GetDpiScale()
        {
            // A throwaway form is used only to get a Graphics for the screen DPI.
            using (Form form = new Form())
            using (Graphics g = form.CreateGraphics())
            {
                // 96 DPI is 100%, so 144 DPI returns 1.5.
                return g.DpiX / 96f;
            }
        }
        /// <summary>
        /// コントロールの入力チェックを行う
        /// </summary>
        /// <param name="ucs">入力チェック対象となるコントロール</param>
        /// <returns>すべてのコントロールの入力結果が正常であればtrueを返す
        /// 一つでも入力値が正常でないコントロールがある場合はfalseを返す</returns>
        public static bool CheckRequiredInput(params UserControl[] ucs)
        {
            // Stops at the first empty control, so only one message is shown per call.
            foreach (UserControl uc in ucs)
            {
                // Exact type match, so subclasses of these controls fall into the unsupported
                // branch and throw.
                if (uc.GetType() == typeof(DisplayControl))
                {
                    DisplayControl dpc = (DisplayControl)uc;

                    if (dpc.TextBoxText.Trim().Length == 0)
                    {
                        SYTATIAMsg.Info(string.Format("{0}を入力してください", dpc.LabelText));
                        return false;
                    }
                }
                else if (uc.GetType() == typeof(DisplayControl_ComboBox))
                {
                    DisplayControl_ComboBox dpc = (DisplayControl_ComboBox)uc;

                    if (dpc.ComboBoxText.Trim().Length == 0)
                    {
                        SYTATIAMsg.Info(string.Format("{0}を入力してください", dpc.DisplayLabelText));
                        return false;
                    }
                }
                else if (uc.GetType() == typeof(DisplayControl_Numeric))
                {
                    DisplayControl_Numeric dpc = (DisplayControl_Numeric)uc;

                    // Checks the displayed text, since Value always holds a number even when the
                    // box is cleared.
                    if (dpc.NumericUpDown.Text.Trim().Length == 0)
                    {
                        SYTATIAMsg.Info(string.Format("{0}を入力してください", dpc.DisplayLabelText));
                        return false;
                    }
                }
                else
                {
                    // Any other control type is treated as a programming error, not an input
                    // error.
                    throw new Exception(string.Format("このコントロールは未対応です(該当コントロール名：{0}、型：{1})", uc.Name, uc.GetType()));
                }
            }

            return true;
        }
    }
}
