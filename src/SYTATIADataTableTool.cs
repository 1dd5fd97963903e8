/*
 * Helpers that work on DataTable columns and rows. They trim a table to chosen columns, take
 * distinct key values, check a key column for repeats, and compare a loaded table's column names
 * against a definition table. They also sort by a column read as Int32 and write a table out as
 * CSV or TSV. The sort adds a temporary computed column to the caller's table and removes it again
 * in a finally block. Failures in the trimming and distinct helpers are rewrapped through
 * SYTATIAMsg.GetErrMsg.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace ZaltaDor
{
    public class SYTATIADataTableTool
    {
        /// <summary>
        /// DataTableのフィールドをkeepがtrueならKeepFieldListに含まれていないフィールドを削除する
        /// keepがfalseならKeepFieldListに含まれるフィールドを削除する
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="keep">TrueならKeepField以外のフィールドを削除する</param>
        /// <param name="keepFields">削除対象外とするフィールド</param>
        public static DataTable KeepDataField(DataTable dt, bool keep, params string[] keepFields)
        {
            try
            {
                // Columns are enumerated from a schema-only clone while removals happen on dt
                // itself, because removing from the collection being enumerated would throw. The
                // caller's table is changed in place and returned.
                DataTable dtRet = dt.Clone();

                foreach (DataColumn column in dtRet.Columns)
                {
                    bool keepThis = false;

                    foreach (string field in keepFields)
                    {
                        // Names are compared with ==, so matching is exact and case-sensitive.
                        if (column.ColumnName == field)
                        {
                            keepThis = true;
                            break;
                        }
                    }

                    if (keep == false)
                    {
                        // Inverting the test makes the listed fields the ones removed. For columns
                        // A, B and C with field B, keep true removes A and C, and keep false
                        // removes only B.
                        keepThis = !keepThis;
                    }

                    if (keepThis == false)
                    {
                        dt.Columns.Remove(column.ColumnName);
                    }
                }

                SYTATIATool.ObjectDestroy(dtRet);
            }
            catch (Exception ex)
            {
                throw new Exception(SYTATIAMsg.GetErrMsg("DataTableから不要なフィールドを削除する際にエラー発生", ex));
            }

            return dt;
        }

        /// <summary>
        /// 項目でDataTableのキー項目をDISTINCTして、その項目のみを返す
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>DISTINCTされたDataTable</returns>
        public static DataTable DistinctDataTable(DataTable dt, params string[] KeyFields)
        {
            DataTable dtDistinct = null;

            try
            {
                //Viewを作る前にDataTableをクローンして、Cloneに対して処理を行わないとDataTableを消すと同時にデータが消されてしまう
                //これは、Viewが参照しているDataTableを削除すると、Viewも削除されてしまうらしい・・・
                DataTable dt_tmp = dt.Copy();

                // With distinct true, ToTable returns only the KeyFields columns, one row for each
                // distinct combination of their values.
                dtDistinct = dt_tmp.DefaultView.ToTable("distinct", true, KeyFields);

                //clon削除
                SYTATIATool.ObjectDestroy(dt_tmp);
            }
            catch (Exception ex)
            {
                throw new Exception(SYTATIAMsg.GetErrMsg("DataTableのキー項目をDISTINCTして、その項目のみを返す際にエラー発生", ex));
            }

            return dtDistinct;
        }

        /// <summary>
        /// 項目でDataTableのキー項目をDISTINCTして、件数が変化するかどうかをチェック
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <returns>一致しない場合false</returns>
        public static bool CheckDistinctDataTable(DataTable dt, string keyField)
        {

            DataView view = new DataView(dt);

            // Only keyField is kept and repeated values are folded, so equal row counts mean every
            // value is unique. Values 1, 2, 2 give 2 distinct rows against 3, so the method
            // returns false.
            DataTable distinctValues = view.ToTable(true, keyField);

            if (dt.Rows.Count != distinctValues.Rows.Count)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// CSV取込み用のDataTable(csvDataTable)とフィールド情報DataTable(fieldDataTable)が一致するかどうかチェック
        /// </summary>
        /// <param name="dtCSV"></param>
        /// <param name="dtField"></param>
        /// <returns></returns>
        public static bool CheckDataTableFieldMatch(DataTable dtCSV, DataTable dtField, out string errMsg)
        {
            errMsg = "";

            if (dtCSV == null)
            {
                errMsg = "CSVの読み込みに失敗しています";
                return false;
            }

            if (dtField == null)
            {
                errMsg = "マスタの読み込みに失敗しています";
                return false;
            }

            //取込むファイルのデータ数が定義と異なる場合エラー
            if (dtCSV.Columns.Count != dtField.Columns.Count)
            {
                errMsg = string.Format("項目数が一致しません。(CSV:{0}項目、マスタ定義:{1}項目)", dtCSV.Columns.Count, dtField.Columns.Count);
                return false;
            }

            string fieldStr = "";
            foreach (DataColumn col in dtCSV.Columns)
            {
                // Names are joined in column order and compared as strings, so the same names in a
                // different order, or in different letter case, count as a mismatch.
                fieldStr += (fieldStr == "" ? "" : ",") + col.ColumnName;
            }

            string fieldStr2 = "";
            foreach (DataColumn col in dtField.Columns)
            {
                fieldStr2 += (fieldStr2 == "" ? "" : ",") + col.ColumnName;
            }

            if (fieldStr != fieldStr2)
            {
                errMsg = string.Format("項目名が一致しません。(CSV:{0}、マスタ定義:{1})", fieldStr, fieldStr2);
                return false;
            }

            return true;
        }

        /// <summary>
        /// DataTableを数値型でソートできるか試みる
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static DataTable SortDataTable(DataTable dt, string fieldName)
        {
            DataTable sorted = null;    //ソートした結果

            //数値型としてソートを試み、失敗したらnullを返す
            try
            {
                // The expression column converts fieldName to Int32 for every row, so the view
                // sorts by number: "10" then comes after "9" instead of before it. A value that
                // cannot be converted makes this fail; FormatException and OverflowException are
                // swallowed, leaving sorted null.
                dt.Columns.Add("__DUMMY_DATA_TABLE_SORT_KEY________", typeof(int), "Convert(" + fieldName + ", 'System.Int32')");
                dt.DefaultView.Sort = "__DUMMY_DATA_TABLE_SORT_KEY________ ASC";
                // ToTable copies the rows into a new table in the view's sorted order, and the
                // helper column is then dropped from that copy only.
                sorted = dt.DefaultView.ToTable();
                sorted.Columns.Remove("__DUMMY_DATA_TABLE_SORT_KEY________");
            }
            catch (FormatException)
            {
            }
            catch (System.OverflowException)
            {
            }
            finally
            {
                try
                {
                    // Runs on every outcome so dt ends as it began: the sort is cleared and the
                    // helper column removed. ArgumentException is ignored for the case where the
                    // column was never added.
                    dt.DefaultView.Sort = "";
                    dt.Columns.Remove("__DUMMY_DATA_TABLE_SORT_KEY________");
                }
                catch (System.ArgumentException)
                { }
            }

            return sorted;
        }


        /// <summary>
        /// データテーブルをCSVに変換する
        /// </summary>
        /// <param name="dt">DataTable</param>
        /// <param name="csvPath">ファイル名の指定</param>
        /// <param name="enc">使用encoding</param>
        /// <param name="writeHeader">先頭行に見出し行を付加する場合</param>
        /// <param name="doubleQuotes">文字列をダブルクォーテーションで囲う場合</param>
        /// <param name="csv">標準：","を項目の委譲子とする　タブはfalse指定する</param>
        public static void ConvertDataTableToCsv(DataTable dt, string csvPath, Encoding enc, bool writeHeader = true, bool doubleQuotes = true, bool csv = true)
        {

            //CSVファイル作成
            StreamWriter sw = new StreamWriter(csvPath, false, enc);

            int colCount = dt.Columns.Count;
            int lastColIndex = colCount - 1;

            //CSVの区切り文字
            char delimitor = ',';
            // False switches the separator to a tab for TSV output.
            if (csv == false)
            {
                delimitor = '\t';
            }

            //項目見出し行をCSVに書き込む
            if (writeHeader == true)
            {
                for (int i = 0; i < colCount; i++)
                {
                    //フィールド見出し行データを作る
                    string header = dt.Columns[i].Caption;

                    //ダブルクォートで囲う
                    if (doubleQuotes == true)
                    {
                        header = EncloseDoubleQuotes(header);
                    }

                    //見出し項目をCSVに書き込む
                    sw.Write(header);

                    //最後の列以外は「,」を書き込む
                    if (lastColIndex > i)
                    {
                        sw.Write(delimitor);
                    }
                }

                //改行
                sw.Write("\r\n");
            }

            //フィールド値部分をファイルに書込む
            foreach (DataRowView dr in dt.DefaultView)
            {
                //1行ずつCSVに書き込む
                for (int i = 0; i < colCount; i++)
                {
                    // Rows come from DefaultView, so any Sort or RowFilter set on it decides which
                    // rows are written and in what order.
                    string field = dr[i].ToString();

                    //ダブルクォートで囲う
                    if (doubleQuotes == true)
                    {
                        field = EncloseDoubleQuotes(field);
                    }

                    //項目をCSVに書き込む
                    sw.Write(field);

                    //最後の列以外は","を書き込む
                    if (lastColIndex > i)
                    {
                        sw.Write(delimitor);
                    }
                }

                //改行
                sw.Write("\r\n");
            }

            //ファイル閉じる
            sw.Close();

        }



        /// <summary>
        /// 「"」で囲む処理
        /// </summary>
        /// <param name="field">文字列</param>
        /// <returns></returns>
        static string EncloseDoubleQuotes(string field)
        {
            //「"」を「""」に置き換える
            if (field.IndexOf('"') > -1)
            {
                // Each quote is doubled, so ab"c is written as "ab""c".
                field = field.Replace("\"", "\"\"");
            }
            return "\"" + field + "\"";
        }
    }


}
