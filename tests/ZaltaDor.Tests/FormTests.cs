/*
 * UI tests for the form base class, the message-box helpers and the GUI tools, run on a UI thread
 * through TestSupport.OnUiThread. Dialogs are answered through TestSupport.Answer, which gives
 * back the pressed button and the shown text as caption, newline and body. The expected captions
 * Information, Question, Warning and Error tell the helpers apart.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZaltaDor.GUI;

namespace ZaltaDor.Tests
{
    public class FormTests
    {
        [Fact]
        public void FormBaseAndFormHelpers()
        {
            TestSupport.OnUiThread(() =>
            {
                using (SYTATIAFormBase form = new SYTATIAFormBase())
                {
                    form.Show();
                    // Designed as 484x461 at a 6x12 font, and scaled to the font it gets.
                    SizeF font = form.CurrentAutoScaleDimensions;
                    // For example, with a 7×15 font the expected size is round(484·7/6) by
                    // round(461·15/12), which is 565 by 576.
                    Assert.Equal(new Size((int)Math.Round(484 * font.Width / 6), (int)Math.Round(461 * font.Height / 12)), form.ClientSize);
                    Assert.Equal(Color.White, form.BackColor);
                    Assert.Equal("フォーム", form.Text);

                    form.WaitCursor();
                    Assert.Equal(Cursors.WaitCursor, form.Cursor);
                    form.DefaultCursor();
                    Assert.Equal(Cursors.Default, form.Cursor);
                    form.MomentTopMost();
                    // After MomentTopMost returns, TopMost is expected to be false.
                    Assert.False(form.TopMost);

                    Button button = new Button();
                    form.Controls.Add(button);
                    button.EnableDoubleBuffering();
                    // DoubleBuffered is protected on Control, so reflection reads it to confirm
                    // that the extension method set it.
                    Assert.True((bool)typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(button));
                }
            });
        }

        [Fact]
        public void DialogsReturnThePressedButton()
        {
            TestSupport.OnUiThread(() =>
            {
                string text;
                using (Form owner = new Form())
                {
                    owner.Show();
                    // Each helper must return the button that was pressed, with or without an
                    // owner form and with its default OK button.
                    Assert.Equal(DialogResult.No, TestSupport.Answer(() => SYTATIAMsg.Info("情報1", MessageBoxButtons.YesNo, owner), DialogResult.No, out text));
                    Assert.Equal("Information\n情報1", text);
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Info("情報2", owner), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Info("情報3"), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.Cancel, TestSupport.Answer(() => SYTATIAMsg.Question("質問"), DialogResult.Cancel, out text));
                    Assert.Equal("Question\n質問", text);
                    Assert.Equal(DialogResult.Retry, TestSupport.Answer(() => SYTATIAMsg.Warn("警告1", MessageBoxButtons.RetryCancel, owner), DialogResult.Retry, out text));
                    Assert.Equal("Warning\n警告1", text);
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Warn("警告2", owner), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Warn("警告3"), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.Abort, TestSupport.Answer(() => SYTATIAMsg.Err("異常1", new InvalidOperationException("原因"), MessageBoxButtons.AbortRetryIgnore, owner), DialogResult.Abort, out text));
                    // The exception type and message follow a CR LF and the 【例外エラー】 tag.
                    // StartsWith allows for any text that comes after them.
                    Assert.StartsWith("Error\n異常1\r\n【例外エラー】System.InvalidOperationException: 原因", text);
                    // A null exception, or one with no message of its own, must still show the
                    // dialog and return OK.
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Err("異常2", null, owner), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Err("異常3", new Exception()), DialogResult.OK, out text));
                    Assert.Equal(DialogResult.OK, TestSupport.Answer(() => SYTATIAMsg.Err("異常4"), DialogResult.OK, out text));
                    Assert.Equal("Error\n異常4", text);
                    // MsgBoxQuestion is a string extension that shows the string with the same
                    // Question caption as SYTATIAMsg.Question.
                    Assert.Equal(DialogResult.Cancel, TestSupport.Answer(() => "拡張".MsgBoxQuestion(), DialogResult.Cancel, out text));
                    Assert.Equal("Question\n拡張", text);
                }
            });
        }

        [Fact]
        public void DialogsWriteTheirBodyToTheLogWhenAsked()
        {
            string text;
            // WriteLogFile is a static switch, so finally turns it off again to keep other tests
            // from logging dialog bodies.
            SYTATIAMsg.WriteLogFile = true;
            try
            {
                string log = TestSupport.LogOf(() =>
                {
                    TestSupport.Answer(() => "情報".MsgBoxInfo(), DialogResult.OK, out text);
                    TestSupport.Answer(() => "警告".MsgBoxWarn(), DialogResult.OK, out text);
                    TestSupport.Answer(() => "異常".MsgBoxErr(new Exception("原因")), DialogResult.OK, out text);
                });
                // With the switch on, each body is logged at the level that matches its dialog
                // kind, behind 【MessageBox出力内容】. The error entry also carries the exception text.
                Assert.Contains("INFO 【MessageBox出力内容】情報", log);
                Assert.Contains("WARN 【MessageBox出力内容】警告", log);
                Assert.Contains("ERROR 【MessageBox出力内容】異常\r\n【例外エラー】System.Exception: 原因", log);
            }
            finally
            {
                SYTATIAMsg.WriteLogFile = false;
            }
            // With only a body, GetErrMsg returns it unchanged.
            Assert.Equal("本文", SYTATIAMsg.GetErrMsg("本文"));
        }

        [Fact]
        public void CheckRequiredInputStopsAtTheFirstEmptyControl()
        {
            TestSupport.OnUiThread(() =>
            {
                DisplayControl text = new DisplayControl { LabelText = "氏名", TextBoxText = "山田" };
                DisplayControl_ComboBox combo = new DisplayControl_ComboBox { DisplayLabelText = "区分", ComboBoxText = "一般" };
                DisplayControl_Numeric numeric = new DisplayControl_Numeric { DisplayLabelText = "数量" };
                // All three controls hold a value, the numeric one its default, so the check
                // passes.
                Assert.True(JSKGUITool.CheckRequiredInput(text, combo, numeric));
                foreach (Control control in new Control[] { text, combo, numeric })
                {
                    Label label = control.Controls.OfType<Label>().Single();
                    // Since the labels size themselves, each must be at least as tall as its text
                    // needs.
                    Assert.True(label.Height >= label.PreferredHeight, "ラベルの高さが文字に足りません");
                }

                string message;
                // A single space counts as empty, and the message names the control by its label
                // text, 区分 here.
                combo.ComboBoxText = " ";
                Assert.False(TestSupport.Answer(() => JSKGUITool.CheckRequiredInput(text, combo, numeric), DialogResult.OK, out message));
                Assert.Equal("Information\n区分を入力してください", message);
                // Clearing the NumericUpDown's displayed text is enough for the check to treat it
                // as empty.
                numeric.NumericUpDown.Text = "";
                Assert.False(TestSupport.Answer(() => JSKGUITool.CheckRequiredInput(numeric), DialogResult.OK, out message));
                Assert.Equal("Information\n数量を入力してください", message);
                text.TextBoxText = "";
                Assert.False(TestSupport.Answer(() => JSKGUITool.CheckRequiredInput(text), DialogResult.OK, out message));
                Assert.Equal("Information\n氏名を入力してください", message);

                // Any unsupported control type throws a plain Exception that names the control and
                // its full type.
                Exception error = Assert.Throws<Exception>(() => JSKGUITool.CheckRequiredInput(new UserControl { Name = "other" }));
                Assert.Equal("このコントロールは未対応です(該当コントロール名：other、型：System.Windows.Forms.UserControl)", error.Message);
            });
        }

        [Fact]
        public void GuiHelpersMoveTheCaretAndNumberRows()
        {
            TestSupport.OnUiThread(() =>
            {
                TextBox box = new TextBox { Text = "あいう" };
                JSKGUITool.MoveCaretLast(box);
                // The caret goes after the last character, so three characters give SelectionStart
                // 3.
                Assert.Equal(3, box.SelectionStart);
                // Only a positive scale is required, because the test machine's DPI is not fixed.
                Assert.True(JSKGUITool.GetDpiScale() > 0);

                using (DataGridView grid = new DataGridView { RowHeadersWidth = 60 })
                using (Bitmap bitmap = new Bitmap(60, 30))
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    grid.Columns.Add("A", "A");
                    grid.Rows.Add("x");
                    Rectangle cell = new Rectangle(0, 0, 60, 30);
                    // Magenta marks pixels that were not drawn, so the centre pixel (30, 15) shows
                    // whether anything was painted.
                    graphics.Clear(Color.Magenta);
                    // Row -1 and column -1 form the top-left header cell, which must be left
                    // unpainted and not marked handled.
                    DataGridViewCellPaintingEventArgs header = Painting(grid, graphics, cell, -1);
                    JSKGUITool.DataGridViewDrawLineNumber(grid, header);
                    Assert.False(header.Handled);
                    Assert.Equal(Color.Magenta.ToArgb(), bitmap.GetPixel(30, 15).ToArgb());

                    // The header cell of row 0 gets its number drawn and is marked handled, so the
                    // grid does not paint over it.
                    DataGridViewCellPaintingEventArgs row = Painting(grid, graphics, cell, 0);
                    JSKGUITool.DataGridViewDrawLineNumber(grid, row);
                    Assert.True(row.Handled);
                    Assert.NotEqual(Color.Magenta.ToArgb(), bitmap.GetPixel(30, 15).ToArgb());
                }
            });
        }

        private static DataGridViewCellPaintingEventArgs Painting(DataGridView grid, Graphics graphics, Rectangle cell, int rowIndex)
        {
            DataGridViewCellStyle style = new DataGridViewCellStyle { Font = SystemFonts.DefaultFont, ForeColor = Color.Black, BackColor = Color.White };
            // Column index -1 makes every event built here a header cell rather than a data cell.
            return new DataGridViewCellPaintingEventArgs(grid, graphics, cell, cell, rowIndex, -1, DataGridViewElementStates.None, null, null, "", style, new DataGridViewAdvancedBorderStyle(), DataGridViewPaintParts.All);
        }
    }
}
