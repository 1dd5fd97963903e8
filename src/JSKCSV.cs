/*
 * Reads a CSV or TSV file into a DataTable and writes a DataTable back out as CSV or TSV.
 * ConvertCsvToDataTable reads the file text, picks comma or tab from the file extension and hands
 * the text to ConvertCsvToList, which splits it into rows of fields. It then builds columns from
 * the first row and copies every row in. ConvertDataTableToCsv goes the other way, writing
 * optional captions and then each row of the default view, quoting fields through
 * EncloseDoubleQuotes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Microsoft.VisualBasic;


namespace ZaltaDor
{
    /// <summary>
    /// csv形式へファイル出力、csv形式から取込を行うためのクラス
    /// </summary>
    public class JSKCSV
    {
        /// <summary>
        /// csv形式ファイルを、DataTable形式に変換する
        /// </summary>
        /// <param name="orgFilePath">csv形式ファイル</param>
        /// <param name="encoding">使用encoding</param>
        /// <param name="readHeaderOnly">先頭行だけ読み込みたい場合true</param>
        /// <param name="autoHeader">true時、ヘッダー行が無いものとして扱い、列1～列Nのヘッダーを付加する。（ファイルの先頭行を1行目のデータ行として読み込む）</param>
        /// <param name="headerRecordInRow">ヘッダ項目名も1行目のデータ行としてDataTableに入力するか</param>
        /// <param name="dtHeader">ヘッダ項目名が1行目に存在しないCSVを読み込む際に使用するDataTable</param>
        public static DataTable ConvertCsvToDataTable(string orgFilePath, Encoding encoding, bool readHeaderOnly = false, bool autoHeader = false, bool headerRecordInRow = false, DataTable dtHeader = null)
        {
            DataTable dt = new DataTable();     //戻り値
            // Counts parsed rows from 1 and goes into the wrapped error message, so it names the
            // row being copied when something fails.
            int csvLine = 1;    //CSVの読み込み行数

            try
            {
                //Csvファイルをすべて読み込む
                string csvText = "";
                // With readHeaderOnly only the first physical line is parsed. A quoted field that
                // spans lines then has no closing quote and the parse fails. For an empty file
                // ReadLine returns null and the later Trim throws; both end in the wrapped
                // exception.
                if (readHeaderOnly == true)
                {
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    using (FileStream fileStream = new FileStream(orgFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fileStream, encoding))
                        {
                            csvText = sr.ReadLine();
                        }
                    }
                }
                else
                {
                    using (FileStream fileStream = new FileStream(orgFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader sr = new StreamReader(fileStream, encoding))
                        {
                            csvText = sr.ReadToEnd();
                        }
                    }
                }


                //CSVファイルのチェック（拡張子で判定）
                bool csv = CheckCSVFile(orgFilePath);

                //csvファイルをリスト格納
                List<List<string>> csvData = ConvertCsvToList(csvText, csv);

                //ヘッダ行を読み込む
                List<string> csvHeaders = new List<string>();
                // When autoHeader or dtHeader is given, the first row is data and is never scanned
                // for names; otherwise its fields are checked for repeats.
                bool dataFirstLine = (autoHeader == true || dtHeader != null);  //先頭行がデータ行かどうか
                if (dataFirstLine == false)
                {
                    foreach (string column in csvData[0])
                    {
                        if (csvHeaders.Contains(column) == false)
                        {
                            csvHeaders.Add(column);
                        }
                        else
                        {
                            // A repeated name would make Columns.Add throw, so a duplicate
                            // switches to generated names. For example, a first row A,B,A gives
                            // columns 列1, 列2 and 列3, and that row is still dropped unless
                            // headerRecordInRow is set.
                            autoHeader = true;
                            break;
                        }
                    }
                }

                //dt定義行を作る
                bool headerLine = true; //ヘッダー行かどうか
                int colCnt = 0;         //受信した列数

                // BeginLoadData suspends notifications, index upkeep and constraints until
                // EndLoadData, which speeds up adding many rows.
                dt.BeginLoadData();

                foreach (List<string> row in csvData)
                {
                    colCnt = 0;
                    DataRow newRow = dt.NewRow();
                    newRow.BeginEdit();

                    //取り込んだ行の列データをdtに入力する
                    foreach (string col in row)
                    {
                        colCnt++;
                        // Columns are created only while reading the first row, so the table has
                        // exactly as many columns as that row has fields. A later row with more
                        // fields makes the indexer below throw; a shorter row leaves its remaining
                        // columns DBNull.
                        if (headerLine == true)
                        {
                            //ヘッダ情報の列数分ループ
                            if (dtHeader != null)
                            {
                                // Takes the Caption of the dtHeader column at the same position,
                                // so dtHeader needs at least as many columns as the first row has
                                // fields.
                                dt.Columns.Add(dtHeader.Columns[colCnt - 1].Caption);
                            }
                            else if (autoHeader == true)
                            {
                                dt.Columns.Add("列" + colCnt);
                            }
                            else
                            {
                                dt.Columns.Add(col);
                            }

                        }

                        //行データをdtにコピー
                        newRow[colCnt - 1] = col;
                    }

                    newRow.EndEdit();
                    // Clearing the parsed list once its values sit in the DataRow lets those
                    // strings be collected before the whole file is done.
                    row.Clear();

                    //行データを追加
                    if (headerLine == true)
                    {
                        headerLine = false;
                        // The first row is kept as data when it was data to begin with, or when
                        // headerRecordInRow asks for the header names to appear as a row as well.
                        if (headerRecordInRow == true || dataFirstLine == true)
                        {
                            dt.Rows.Add(newRow);
                        }
                    }
                    else
                    {
                        dt.Rows.Add(newRow);
                    }

                    //5万件に１回、ガベージコレクション
                    if (csvLine % 50000 == 0)
                    {
                        GC.Collect();
                    }
                    csvLine++;
                }

                dt.EndLoadData();
                SYTATIATool.ObjectDestroy(csvData);
                SYTATIATool.ObjectDestroy(csvText);


            }
            catch (Exception ex)
            {
                //csvファイルの変換に失敗しました
                throw new Exception(string.Format("CSVファイルの変換に失敗しました。(ファイル名：{0}, Exception：{1})", orgFilePath, ex.ToString()) +
                                        " 【 該当行数：" + csvLine + " 行目 】");
            }

            return dt;

        }


        /// <summary>
        /// CSV形式データ（文字列）をリストに変換する
        /// </summary>
        /// <param name="csvText">取込んだデータ（CSV形式文字列）</param>
        /// <param name="csv">区切り文字がカンマかタブどちらか</param>
        /// <returns>List(List(String))の取り込んだデータ</returns>
        public static List<List<string>> ConvertCsvToList(string csvText, bool csv = true)
        {

            // Leading and trailing CR and LF are stripped from the whole text, so blank lines at
            // the start or end of the file produce no rows. An empty text still yields one row
            // holding one empty field.
            csvText = csvText.Trim(new char[] { '\r', '\n' });

            List<List<string>> csvData = new List<List<string>>();
            List<string> line = new List<string>();
            int csvLength = csvText.Length;
            int fieldPosition = 0;
            int fieldEndPosition = 0;
            string field = "";
            char delimiter = ',';
            if (csv == false) { delimiter = '\t'; }

            while (true)
            {
                //空白を無視する
                while (fieldPosition < csvLength && (csvText[fieldPosition] == ' ' || (csvText[fieldPosition] == '\t' && csv == true)))
                    fieldPosition++;

                //次のフィールドを読み込む
                if (fieldPosition < csvLength && csvText[fieldPosition] == '"')
                {
                    //文字列が「"」で始まる場合

                    //最後の「"」を探す
                    fieldEndPosition = fieldPosition;
                    while (true)
                    {
                        // Each search starts after the last quote seen. A quote pair is an escaped
                        // quote, so the loop steps past it and searches again. The search runs
                        // across line breaks, so a quoted field may hold newlines.
                        fieldEndPosition = csvText.IndexOf('"', fieldEndPosition + 1);

                        //"が見つかるはず(ここでは")
                        if (fieldEndPosition < 0)
                            throw new ApplicationException("\"が不正");
                        //「""」でない場合はループを抜ける
                        if (fieldEndPosition + 1 == csvLength || csvText[fieldEndPosition + 1] != '"')
                            break;

                        //「２つの"」は「"」という1文字分(１回の繰り返し毎に更に１文字進む)
                        fieldEndPosition++;
                    }

                    // The slice runs from the opening to the closing quote. The outer quotes are
                    // then stripped and each doubled quote becomes one. Anything between the
                    // closing quote and the next delimiter or LF, such as spaces or a CR, is
                    // dropped. For example, a, "b""c" ,d yields a, b"c and d.
                    field = csvText.Substring(fieldPosition, fieldEndPosition - fieldPosition + 1);

                    // 前後の「"」を削除して「""」を「"」にする
                    field = field.Substring(1, field.Length - 2).Replace("\"\"", "\"");

                    // 最後の「"」位置を調整
                    fieldEndPosition++;

                    // 「"」の後のカンマまで進める
                    while (fieldEndPosition < csvLength &&
                           csvText[fieldEndPosition] != delimiter && csvText[fieldEndPosition] != '\n')
                    { fieldEndPosition++; }
                }
                else
                {
                    // フィールドが「"」で始まらない場合

                    // 次の「,」を探す
                    fieldEndPosition = fieldPosition;
                    // An unquoted field runs to the next delimiter or LF. The CR of a CRLF line
                    // ending falls inside it and is removed by the TrimEnd that follows, together
                    // with any trailing spaces.
                    while (fieldEndPosition < csvLength &&
                           csvText[fieldEndPosition] != delimiter && csvText[fieldEndPosition] != '\n')
                    { fieldEndPosition++; }

                    //「,」までの文字列を返す
                    field = csvText.Substring(fieldPosition, fieldEndPosition - fieldPosition);

                    // 行末の空白は消しておく(前の空白は弟子取りしている。Trim()だと前の空白も処理してしまうかも)
                    field = field.TrimEnd();
                }

                // 値を追加
                line.Add(field);

                // 行末
                if (fieldEndPosition >= csvLength || csvText[fieldEndPosition] == '\n')
                {
                    // A row ends at LF or at the end of text. Because the field is added first, a
                    // trailing delimiter gives a final empty field, so a,b, gives a, b and an
                    // empty string.
                    csvData.Add(line);
                    line = new List<string>();

                    //CSVデータの終了なら終了
                    if (fieldEndPosition >= csvLength)
                        break;
                }

                // Steps past the delimiter or LF that ended the field.
                fieldPosition = fieldEndPosition + 1;

            }

            return csvData;

        }

        /// <summary>
        /// 指定したcsvファイルがダブルクォーテーションで囲われているか判定
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        public static bool CheckCSVAddDoubleQuotes(string filePath, Encoding enc)
        {
            using (StreamReader reader = new StreamReader(filePath, enc))
            {
                // Only the first character of the first line is tested. An empty file makes
                // ReadLine return null, so the call throws.
                if (reader.ReadLine().IndexOf(SYTATIAConst.DOUBLE_QUOTO) == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// CSVファイルのチェック（拡張子で判定）
        /// </summary>
        /// <param name="filePath">読み込むCSVファイルのパス</param>
        /// <returns>Boolean</returns>
        public static bool CheckCSVFile(string filePath)
        {
            // Lower-casing the extension makes .CSV and .Csv count as comma-separated too; every
            // other extension is read as tab-separated.
            return Path.GetExtension(filePath).ToLower() == ".csv";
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
            using (StreamWriter sw = new StreamWriter(csvPath, false, enc))
            {
                int colCount = dt.Columns.Count;
                // A separator is written after every column except the one at this index, so for
                // three columns separators follow indexes 0 and 1.
                int lastColIndex = colCount - 1;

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
                            if (csv == true)
                            { sw.Write(","); }
                            else
                            { sw.Write("\t"); }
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
                        // Rows come from DefaultView, so its current Sort and RowFilter decide the
                        // order and which rows are written. DBNull values become empty text
                        // through ToString.
                        string field = dr[i].ToString();

                        //ダブルクォートで囲う
                        if (doubleQuotes == true)
                        {
                            // When doubleQuotes is false, values are written unchanged.
                            field = EncloseDoubleQuotes(field);
                        }

                        //項目をCSVに書き込む
                        sw.Write(field);

                        //最後の列以外は","を書き込む
                        if (lastColIndex > i)
                        {
                            if (csv == true)
                            { sw.Write(","); }
                            else
                            { sw.Write("\t"); }

                        }
                    }

                    //改行
                    sw.Write("\r\n");
                }

                //ファイル閉じる
                sw.Close();
            }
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
                // Each quote is doubled, so ab"c is written as "ab""c", which ConvertCsvToList
                // reads back as ab"c.
                field = field.Replace("\"", "\"\"");
            }
            return "\"" + field + "\"";
        }

    }
}
