/*
 * Attaches up to four display strings to enum members and reads them back by reflection. GetLabel
 * finds the member's name, fetches its EnumLabel attribute and returns the chosen string.
 * GetLabelToValue runs the reverse search by passing every member through GetLabel. Two further
 * helpers turn a name or numeric string into an enum value, and an enum value into its number as
 * text.
 */
using System;

namespace ZaltaDor
{
    /// <summary>
    /// 列挙体のフィールドに表示用ラベルを付与する属性
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class EnumLabel : Attribute
    {
        private string label;
        private string labelSub1;
        private string labelSub2;
        private string labelSub3;

        public EnumLabel(string label, string labelSub1 = "", string labelSub2 = "", string labelSub3 = "")
        {
            this.label = label;
            this.labelSub1 = labelSub1;
            this.labelSub2 = labelSub2;
            this.labelSub3 = labelSub3;
        }

        /// <summary>
        /// 列挙体の値に付与されたラベルを取得する
        /// </summary>
        /// <param name="value">列挙体の値</param>
        /// <param name="labelEmptyAllow">trueの場合、ラベル未指定時に""を返す</param>
        /// <param name="labelIndex">取得するラベルの種類</param>
        public static string GetLabel(Enum value, bool labelEmptyAllow = false, GET_LABEL_INDEX labelIndex = GET_LABEL_INDEX.Label)
        {
            Type enumType = value.GetType();
            // GetName returns null for a value with no named member, such as an undefined number
            // or a flag combination, and GetField(null) then throws before the missing-label check
            // is reached.
            string name = Enum.GetName(enumType, value);
            // AllowMultiple is false, so at most one attribute comes back and index 0 below is the
            // only entry.
            EnumLabel[] attributes = (EnumLabel[])enumType.GetField(name).GetCustomAttributes(typeof(EnumLabel), false);

            if (attributes == null || attributes.Length == 0)
            {
                if (labelEmptyAllow)
                {
                    return "";
                }
                throw new Exception("EnumLabel.GetLabel()に指定する列挙体に誤りがあります。\r\n列挙体「" + enumType.ToString() + "」の「" + name + "」にはEnumLabelが指定されていません。");
            }

            switch (labelIndex)
            {
                case GET_LABEL_INDEX.Label:
                    return attributes[0].label;
                case GET_LABEL_INDEX.LabelSub1:
                    return attributes[0].labelSub1;
                case GET_LABEL_INDEX.LabelSub2:
                    return attributes[0].labelSub2;
                case GET_LABEL_INDEX.LabelSub3:
                    return attributes[0].labelSub3;
                // Reached only when a number outside 0 to 3 is cast to GET_LABEL_INDEX.
                default:
                    return "";
            }
        }

        /// <summary>
        /// ラベルから列挙体の値を取得する
        /// </summary>
        public static int GetLabelToValue(Type enumType, string convertLabel)
        {
            foreach (object value in Enum.GetValues(enumType))
            {
                // Passing true makes unlabeled members return "" instead of throwing, so the scan
                // moves past them. When two members share a label, the first in value order wins.
                if (GetLabel((Enum)value, true, GET_LABEL_INDEX.Label) == convertLabel)
                {
                    // The unboxing cast works only for enums whose underlying type is int; other
                    // underlying types throw InvalidCastException here.
                    return (int)value;
                }
            }
            throw new Exception("EnumLabel.GetLabelToValue()に指定する列挙体のラベルに誤りがあります。\r\n列挙体「" + enumType.ToString() + "」には「" + convertLabel + "」のラベルは存在しません");
        }

        /// <summary>
        /// 文字列を列挙体の値に変換する
        /// </summary>
        public static object StringToEnumValue(Type enumType, string value)
        {
            return Enum.Parse(enumType, value);
        }

        /// <summary>
        /// 列挙体の値を数値の文字列に変換する
        /// </summary>
        public static string GetEnumValueToString(Enum enumValue)
        {
            try
            {
                Type enumType = enumValue.GetType();
                string name = Enum.GetName(enumType, enumValue);
                // GetValue returns the boxed member, which is unboxed straight to int, so a member
                // declared as 3 gives "3". Any failure along the way, including a non-int
                // underlying type, ends in the catch.
                int number = (int)enumType.GetField(name).GetValue(null);
                return number.ToString();
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 取得するラベルの種類
        /// </summary>
        public enum GET_LABEL_INDEX
        {
            Label = 0,
            LabelSub1 = 1,
            LabelSub2 = 2,
            LabelSub3 = 3
        }
    }
}
