/*
 * Checks that SYTATIAPrint's preview dialog draws pages from a PrintPage handler the caller adds
 * to its pd document. The preview is modal, so the body runs on TestSupport's UI thread. A Windows
 * Forms timer on that thread polls for the open preview and closes it, which lets
 * ShowPrintPreviewDialog return.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ZaltaDor.Tests
{
    public class PrintTests
    {
        [Fact]
        public void ShowPrintPreviewDialogRendersTheCallersPages()
        {
            TestSupport.OnUiThread(() =>
            {
                SYTATIAPrint print = new SYTATIAPrint();
                int pages = 0;
                print.pd.PrintPage += (sender, e) =>
                {
                    pages++;
                    e.Graphics.DrawString("印刷テスト", SystemFonts.DefaultFont, Brushes.Black, 100, 100);
                };

                int ticks = 0;
                using (Form owner = new Form())
                using (Timer timer = new Timer { Interval = 200 })
                {
                    // Closes the preview once it has rendered the page (or after ten seconds).
                    timer.Tick += (sender, e) =>
                    {
                        Form preview = Application.OpenForms.OfType<PrintPreviewDialog>().FirstOrDefault();
                        // ticks only counts polls while the preview is open with no page drawn; 50
                        // polls at 200 ms give the ten-second limit.
                        if (preview != null && (pages > 0 || ++ticks > 50))
                        {
                            timer.Stop();
                            preview.Close();
                        }
                    };
                    timer.Start();
                    print.ShowPrintPreviewDialog(owner);
                }

                // The handler never sets HasMorePages, so the document ends after one page.
                Assert.Equal(1, pages);
            });
        }
    }
}
