/*
 * Checks that GetEXEIcon returns an icon with a positive width and height for the library's own
 * assembly file.
 */
using System.Drawing;
using Xunit;

namespace ZaltaDor.Tests
{
    public class IconTests
    {
        [Fact]
        public void GetEXEIconFallsBackToTheAssociatedIcon()
        {
            using (Icon icon = Win32Wrapper.GetEXEIcon(typeof(Win32Wrapper).Assembly.Location))
            {
                Assert.True(icon.Width > 0 && icon.Height > 0);
            }
        }
    }
}
