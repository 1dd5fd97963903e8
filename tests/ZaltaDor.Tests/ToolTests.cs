/*
 * Tests the library's small helpers: EnumLabel lookups between enum values and their attribute
 * labels, and defaults for null and DBNull. It also covers pointer/hex and date helpers, a
 * DataTable deep copy, a timestamped console writer, and encryption that round-trips a string.
 * Expected failures are checked by exception type and by part of their message.
 */
using System;
using System.Data;
using System.IO;
using Xunit;

namespace ZaltaDor.Tests
{
    public class ToolTests
    {
        /// <summary>
        /// Red has a main label and a second label, Blue only a main label, and Green none, so each
        /// lookup case is covered.
        /// </summary>
        public enum Color
        {
            [EnumLabel("赤", "あか")]
            Red = 1,
            [EnumLabel("青")]
            Blue = 2,
            Green = 3
        }

        [Fact]
        public void EnumLabelConvertsBetweenLabelsAndValues()
        {
            Assert.Equal("赤", EnumLabel.GetLabel(Color.Red));
            // LabelSub1 picks the second label given to the attribute, "あか" for Red.
            Assert.Equal("あか", EnumLabel.GetLabel(Color.Red, false, EnumLabel.GET_LABEL_INDEX.LabelSub1));
            // Label lookup returns the underlying value 2, not the enum member.
            Assert.Equal(2, EnumLabel.GetLabelToValue(typeof(Color), "青"));
            // This conversion goes by member name, not by label.
            Assert.Equal(Color.Blue, EnumLabel.StringToEnumValue(typeof(Color), "Blue"));
            Assert.Equal("3", EnumLabel.GetEnumValueToString(Color.Green));
        }

        [Fact]
        public void EnumLabelRejectsMissingLabels()
        {
            Assert.Contains("「Green」にはEnumLabelが指定されていません", Assert.Throws<Exception>(() => EnumLabel.GetLabel(Color.Green)).Message);
            // Passing true turns the missing-label exception above into an empty string.
            Assert.Equal("", EnumLabel.GetLabel(Color.Green, true));
            Assert.Contains("「黄」のラベルは存在しません", Assert.Throws<Exception>(() => EnumLabel.GetLabelToValue(typeof(Color), "黄")).Message);
        }

        [Fact]
        public void NullConversionsGiveDefaultsForNullAndDBNull()
        {
            // null and DBNull.Value must give the same defaults, including 9000-12-31 23:59:59 for
            // dates.
            foreach (object empty in new object[] { null, DBNull.Value })
            {
                Assert.Equal("", empty.ConvertNullToSpace());
                Assert.Equal(0, empty.ConvertNullToZero());
                Assert.False(empty.ConvertNullToFalse());
                Assert.Equal(new DateTime(9000, 12, 31, 23, 59, 59), empty.ConvertNullTo90001231());
            }
            Assert.Equal("12", 12.ConvertNullToSpace());
            // Non-null values are converted rather than defaulted: "34" is parsed to 34.
            Assert.Equal(34, "34".ConvertNullToZero());
            Assert.True("True".ConvertNullToFalse());
            // The string is parsed as a date, here a leap day.
            Assert.Equal(new DateTime(2024, 2, 29), "2024/02/29".ConvertNullTo90001231());
        }

        [Fact]
        public void SmallHelpersConvertAndCopy()
        {
            // The hex text carries a 0x prefix and lower-case digits, and converting it back gives
            // the same pointer.
            Assert.Equal("0x1a2b", new IntPtr(0x1a2b).ConvertIntPtrToHexString());
            Assert.Equal(new IntPtr(0x1a2b), "0x1a2b".ConvertHexStringToIntPtr());
            Assert.Equal(new DateTime(2024, 5, 6), new DateTime(2024, 5, 6, 7, 8, 9).GetDateOnly());

            DataTable original = new DataTable("t");
            original.Columns.Add("A");
            original.Rows.Add("元");
            // Changing the copy must leave the original row unchanged, so the two tables share no
            // rows.
            DataTable copy = original.SerializableDeepCopy();
            copy.Rows[0]["A"] = "変更";
            Assert.Equal("元", original.Rows[0]["A"]);

            TextWriter console = Console.Out;
            StringWriter written = new StringWriter();
            // Console output is redirected so the written line can be captured.
            Console.SetOut(written);
            try
            {
                "出力".ConsoleWriteLine();
            }
            finally
            {
                // Restored in finally so later tests write to the real console even if the call
                // throws.
                Console.SetOut(console);
            }
            // The line starts with a local timestamp to the millisecond and a tab, then the text.
            Assert.Matches(@"^\d{4}/\d{2}/\d{2} \d{2}:\d{2}:\d{2}\.\d{3}\t出力", written.ToString());
        }

        [Fact]
        public void EncryptStringRoundTripsAndRejectsOtherText()
        {
            string encrypted = SYTATIAEncrypt.EncryptString("暗号化する文字列");
            // The encrypted form must differ from the input, and decrypting it must give the input
            // back.
            Assert.NotEqual("暗号化する文字列", encrypted);
            Assert.Equal("暗号化する文字列", SYTATIAEncrypt.DecryptString(encrypted));
            // Text that is not Base64 fails with FormatException when decoded.
            Assert.Throws<FormatException>(() => SYTATIAEncrypt.DecryptString("Base64ではない"));
        }
    }
}
