/*
 * Static helpers that move values between WPF controls and strings, normalize date-time text and
 * show result dialogs. Reading helpers turn controls into text (CheckBox as 是/否, ComboBox by
 * Content or Tag), and writing helpers take an object and set the control, treating null as empty.
 * The date helpers build on sj(string), which falls back to the current time when parsing fails,
 * and on rq, which cuts the time to midnight; sjs, rqs and sjsEND format the results. a(Grid,
 * Hashtable) fills a form by control name, and the dialog helpers use the shared tsk window when
 * it is set and MessageBox otherwise.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SQLite;
using System.Printing;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;

/// <summary>
/// Static helpers for WPF controls, date strings and message dialogs. The class is static and
/// holds only static members.
/// </summary>
public static class b
{
    /// <summary>
    /// Only IsChecked == true yields 是. Unchecked and the indeterminate null state both yield 否,
    /// the text that a(CheckBox, object) reads back.
    /// </summary>
    public static string a(CheckBox ck)
    {
        if (ck.IsChecked == true) return "是"; else return "否";
    }

    /// <summary>
    /// Content must be non-null; a non-string Content is returned through its own ToString.
    /// </summary>
    public static string a(Label ck)
    {
        return ck.Content.ToString();
    }

    public static string a(string ck)
    {
        return ck;
    }

    /// <summary>
    /// Formatting follows the current culture, which also sets the decimal overload's separator.
    /// </summary>
    public static string a(int ck)
    {
        return ck.ToString();
    }

    public static string a(decimal ck)
    {
        return ck.ToString();
    }

    public static string a(TextBox ck)
    {
        return ck.Text;
    }
    /// <summary>
    /// Expects the selected item to be a ComboBoxItem, as created by add or the DataTable fillers.
    /// With nothing selected, the cast yields null and no text can be read.
    /// </summary>
    public static string a(ComboBox ck)
    {
        ComboBoxItem id = ck.SelectedItem as ComboBoxItem;
        return id.Content.ToString();
    }
    /// <summary>
    /// Returns the value stored in Tag. Only items created with a value carry one: add with three
    /// arguments, two-column tables, ac, or the leading item of the three-argument filler.
    /// </summary>
    public static string av(ComboBox ck)
    {
        ComboBoxItem id = ck.SelectedItem as ComboBoxItem;
        return id.Tag.ToString();
    }
    /// <summary>
    /// Adds a display-only item with no Tag, so av cannot read or match it.
    /// </summary>
    public static void add(ComboBox ck, string name)
    {
        ComboBoxItem id = new ComboBoxItem();
        id.Content = name;
        ck.Items.Add(id);
    }
    public static void add(ComboBox ck, string name,string value)
    {
        ComboBoxItem id = new ComboBoxItem();
        id.Content = name;
        id.Tag = value;
        ck.Items.Add(id);
    }

    public static string a(TextBlock ck)
    {
        return ck.Text;
    }

    /// <summary>
    /// Non-null values pass through rqs(string), so the picker always gets yyyy-MM-dd text. Text
    /// that Convert.ToDateTime cannot parse becomes today's date rather than an error.
    /// </summary>
    public static void a(DatePicker ck, object ss)
    {
        if (ss == null)
        {
            ck.Text = "";
        }
        else
        {
            ck.Text = b.rqs(ss.ToString());
        }

    }

    /// <summary>
    /// Stores the object itself as Content, not its ToString text.
    /// </summary>
    public static void a(Label ck, object ss)
    {
        if (ss == null)
        {
            ck.Content = "";
        }
        else
        {
            ck.Content = ss;
        }

    }

    /// <summary>
    /// Declared as an extension, so it can also be called as textBox.a(value).
    /// </summary>
    public static void a(this TextBox ck, object ss)
    {
        if (ss == null)
        {
            ck.Text = "";
        }
        else
        {
            ck.Text = ss.ToString();
        }

    }

    public static void a(TextBlock ck, object ss)
    {
        if (ss == null)
        {
            ck.Text = "";
        }
        else
        {
            ck.Text = ss.ToString();
        }
    }

    /// <summary>
    /// Null leaves the box as it was; any value whose text is not exactly 是 unchecks it.
    /// </summary>
    public static void a(CheckBox ck, object ss)
    {
        if (ss != null)
        {
            if (ss.ToString() == "是")
            {
                ck.IsChecked = true;
            }
            else
            {
                ck.IsChecked = false;
            }
        }
    }

    /// <summary>
    /// Selects the first item whose ToString text equals the value's; with no match, the current
    /// selection is kept.
    /// </summary>
    public static void a(ListBox dr, object ss)
    {
        if (ss != null)
        {
            for (int i = 0; i < dr.Items.Count; i++)
            {
                if (ss.ToString() == dr.Items[i].ToString())
                {
                    dr.SelectedIndex = i; break;
                }
            }
        }

    }

    /// <summary>
    /// Starts from the current time, so input that Convert.ToDateTime rejects returns now instead
    /// of throwing. Parsing follows the current culture.
    /// </summary>
    public static DateTime sj(string s)
    {
        DateTime sj = b.sj();
        try
        {
            sj = Convert.ToDateTime(s);
        }
        catch (Exception)
        {

        }
        return sj;
    }

    /// <summary>
    /// Returns the current local time: Convert.ToDateTime of a DateTime returns it unchanged, so
    /// both paths give DateTime.Now.
    /// </summary>
    public static DateTime sj()
    {
        DateTime s;
        s = new DateTime();
        try { s = Convert.ToDateTime(DateTime.Now); }
        catch (System.Exception) { s = System.DateTime.Now; }
        return s;
    }

    /// <summary>
    /// HH gives 24-hour hours, so 2:30 PM formats as 14:30:00 after the date.
    /// </summary>
    public static string sjs(string s)
    {
        return b.sj(s).ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string sjs()
    {
        return b.sj().ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string sjs(DateTime s)
    {
        return s.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>
    /// Drops the time by round-tripping through the culture's short date text, leaving midnight of
    /// the same day.
    /// </summary>
    public static DateTime rq(DateTime s)
    {
        return Convert.ToDateTime(s.ToShortDateString());
    }

    /// <summary>
    /// Unparseable text gives midnight of today, through sj(string).
    /// </summary>
    public static DateTime rq(string s)
    {
        return Convert.ToDateTime(b.sj(s).ToShortDateString());
    }

    public static DateTime rq()
    {
        return Convert.ToDateTime(b.sj().ToShortDateString());
    }

    public static string rqs(DateTime s)
    {
        return s.ToString("yyyy-MM-dd");
    }

    public static string rqs(string s)
    {
        return b.rq(s).ToString("yyyy-MM-dd");
    }

    public static string rqs()
    {
        return b.rq().ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Builds today's date followed by 23:59:59, then parses it back, giving the last whole second
    /// of the day.
    /// </summary>
    public static DateTime sjEND()
    {
        return sj(sjsEND());
    }

    public static DateTime sjEND(DateTime s)
    {
        return sj(sjsEND(s));
    }

    public static DateTime sjEND(string s)
    {
        return sj(sjsEND(s));
    }

    /// <summary>
    /// Only the yyyy-MM-dd part comes from the date; the hour, minute and second digits are fixed
    /// text.
    /// </summary>
    public static string sjsEND()
    {
        return sj().ToString("yyyy-MM-dd 23:59:59");

    }

    public static string sjsEND(DateTime s)
    {
        return s.ToString("yyyy-MM-dd 23:59:59");

    }

    public static string sjsEND(string s)
    {
        return b.sj(s).ToString("yyyy-MM-dd 23:59:59");

    }



    #region  sj+rq

    /// <summary>
    /// Keeps the time of day, while rq(DateTime, int) shifts from midnight; with tt = -1, both move
    /// back one day.
    /// </summary>
    public static DateTime sj(DateTime qs, int tt)
    {
        return qs.AddDays(tt);
    }

    public static DateTime rq(DateTime qs, int tt)
    {
        return rq(qs).AddDays(tt);
    }

    public static DateTime sj(string qs, int tt)
    {
        return sj(qs).AddDays(tt);
    }

    public static DateTime rq(string qs, int tt)
    {
        return rq(qs).AddDays(tt);
    }

    /// <summary>
    /// Starts from today's midnight, so the result always has time 00:00:00; tt = 3 gives midnight
    /// three days ahead.
    /// </summary>
    public static DateTime sj(int tt)
    {
        return sj(b.rq(), tt);
    }

    public static DateTime rq(int tt)
    {
        return b.rq().AddDays(tt);
    }

    public static string rqs(int tt)
    {
        return rq(tt).ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Uses ToString() without a pattern, so the text follows the current culture's default format
    /// rather than yyyy-MM-dd HH:mm:ss.
    /// </summary>
    public static string sjs(int tt)
    {
        return sj(tt).ToString();
    }

    /// <summary>
    /// Only the date part of sj(tt) is used, followed by the fixed 23:59:59.
    /// </summary>
    public static string sjsEND(int tt)
    {
        return sj(tt).ToString("yyyy-MM-dd 23:59:59");

    }
    #endregion

    /// <summary>
    /// Fills a form from a table keyed by control Name: each direct child whose key is present gets
    /// its value, and nested Grids are searched recursively with the same table. Controls are
    /// recognized by exact runtime type name, so a subclass of TextBox, or a control inside another
    /// panel type, is not filled. An empty table returns at once.
    /// </summary>
    public static void a(Grid p, Hashtable hs)
    {
        if (hs.Count > 0)
        {
            foreach (FrameworkElement c in p.Children)
            {
                string s = c.GetType().Name;

                switch (s)
                {
                    case "TextBlock":
                        if (hs.ContainsKey(c.Name))
                        {
                            TextBlock op = (TextBlock)c;
                            string ssss = hs[c.Name].ToString();
                            // Name tests run in this order: a control whose name contains both 日期
                            // and 时间 gets the date-only format, and 金额 or 数量 wins over both. Other
                            // names get the raw text.
                            if (c.Name.Contains("金额") || c.Name.Contains("数量"))
                            {
                                op.Text = zz(ssss);
                            }
                            else
                            {
                                if (c.Name.Contains("日期"))
                                {
                                    op.Text = rqs(ssss);
                                }
                                else
                                {
                                    if (c.Name.Contains("时间"))
                                    {
                                        op.Text = sjs(ssss);
                                    }
                                    else
                                    {
                                        op.Text = ssss;
                                    }
                                }
                            }

                        }
                        break;
                    case "TextBox":
                        if (hs.ContainsKey(c.Name))
                        {
                            TextBox op = (TextBox)c;
                            string ssss = hs[c.Name].ToString();
                            if (c.Name.Contains("金额") || c.Name.Contains("数量"))
                            {
                                op.Text = zz(ssss);
                            }
                            else
                            {
                                if (c.Name.Contains("日期"))
                                {
                                    op.Text = rqs(ssss);
                                }
                                else
                                {
                                    if (c.Name.Contains("时间"))
                                    {
                                        op.Text = sjs(ssss);
                                    }
                                    else
                                    {
                                        op.Text = ssss;
                                    }
                                }
                            }

                        }
                        break;
                    case "ComboBox":
                        if (hs.ContainsKey(c.Name))
                        {
                            ComboBox op = (ComboBox)c;
                            // The string argument binds to a(ComboBox, object), so the item is
                            // chosen by its displayed Content, not by Tag.
                            a(op, hs[c.Name].ToString());
                        }

                        break;
                    case "CheckBox":
                        if (hs.ContainsKey(c.Name))
                        {
                            CheckBox op = (CheckBox)c;
                            a(op, hs[c.Name].ToString());
                        }

                        break;
                    case "DatePicker":
                        if (hs.ContainsKey(c.Name))
                        {
                            DatePicker op = (DatePicker)c;
                            // Goes through a(DatePicker, object), which normalizes the value to
                            // yyyy-MM-dd.
                            a(op, hs[c.Name].ToString());

                        }

                        break;
                    case "Grid":
                        a((Grid)c, hs);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Numbers are reformatted through decimal with the G0 pattern. Text that is not a number is
    /// returned unchanged through Convert.ToString, and null or empty input gives an empty string.
    /// </summary>
    public static string zz(object value)
    {
        if (value == null || value.ToString() == "")
        {
            return "";
        }
        else
        {
            string sq = null;
            try
            {
                sq = Convert.ToDecimal(value).ToString("G0");
            }
            catch (Exception)
            {
                try
                {
                    sq = Convert.ToString(value);
                }
                catch (Exception)
                {
                }
            }
            return sq;
        }
    }

    /// <summary>
    /// Selects the first ComboBoxItem whose Content text equals the value's; null, an empty list or
    /// no match leave the selection unchanged.
    /// </summary>
    public static void a(this ComboBox dr, object ss)
    {
        if (ss != null)
        {
            int ddr = dr.Items.Count;
            if (ddr > 0)
            {
                for (int i = 0; i < dr.Items.Count; i++)
                {
                    ComboBoxItem ch = dr.Items[i] as ComboBoxItem;
                    if (ss.ToString() == ch.Content.ToString())
                    {
                        dr.SelectedIndex = i; break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Same search, but by Tag; each item checked before the match must carry a Tag, since its
    /// ToString is called.
    /// </summary>
    public static void av(ComboBox dr, object ss)
    {
        if (ss != null)
        {
            int ddr = dr.Items.Count;
            if (ddr > 0)
            {
                for (int i = 0; i < dr.Items.Count; i++)
                {
                    ComboBoxItem ch = dr.Items[i] as ComboBoxItem;
                    if (ss.ToString() == ch.Tag.ToString())
                    {
                        dr.SelectedIndex = i; break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Clears and refills the box. A one-column table gives display-only items. A two-column table
    /// shows column 1 and keeps column 0 in Tag: rows (1, A) and (2, B) give items A and B with
    /// tags 1 and 2, and A is selected. Tables with other column counts add no items, and an empty
    /// table leaves the box empty.
    /// </summary>
    public static void a(this ComboBox dr, DataTable ddt)
    {
        dr.Items.Clear();
        if (ddt.Rows.Count > 0)
        {
            if (ddt.Columns.Count == 1)
            {
                for (int i = 0; i < ddt.Rows.Count; i++)
                {
                    ComboBoxItem ch = new ComboBoxItem();
                    ch.Content = ddt.Rows[i][0].ToString();
                    dr.Items.Add(ch);
                }
            }
            if (ddt.Columns.Count == 2)
            {
                for (int i = 0; i < ddt.Rows.Count; i++)
                {
                    ComboBoxItem ch = new ComboBoxItem();
                    ch.Content = ddt.Rows[i][1].ToString();
                    ch.Tag = ddt.Rows[i][0].ToString();
                    dr.Items.Add(ch);
                }
            }
            dr.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Like the two-argument filler, but first adds aa as an item whose Content and Tag are both
    /// aa. That leading item is selected only when the table has rows, since SelectedIndex is set
    /// inside the row check.
    /// </summary>
    public static void a(ComboBox dr, DataTable ddt, string aa)
    {
        dr.Items.Clear();
        ComboBoxItem ch0 = new ComboBoxItem();
        ch0.Content = aa;
        ch0.Tag = aa;
        dr.Items.Add(ch0);
        if (ddt.Rows.Count > 0)
        {
            if (ddt.Columns.Count == 1)
            {
                for (int i = 0; i < ddt.Rows.Count; i++)
                {
                    ComboBoxItem ch = new ComboBoxItem();
                    ch.Content = ddt.Rows[i][0].ToString();
                    dr.Items.Add(ch);
                }
            }
            if (ddt.Columns.Count == 2)
            {
                for (int i = 0; i < ddt.Rows.Count; i++)
                {
                    ComboBoxItem ch = new ComboBoxItem();
                    ch.Content = ddt.Rows[i][1].ToString();
                    ch.Tag = ddt.Rows[i][0].ToString();
                    dr.Items.Add(ch);
                }
            }
            dr.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Puts aa at the top, with Content and Tag equal to it, and selects it; the other items stay,
    /// and null adds nothing.
    /// </summary>
    public static void ac(ComboBox dr, object aa)
    {
        if (aa != null)
        {

            ComboBoxItem ch = new ComboBoxItem();
            ch.Content = aa;
            ch.Tag = aa;
            dr.Items.Insert(0, ch);
            dr.SelectedIndex = 0;
        }
    }

    /// <summary>
    /// Sets TextBox5 to the start and TextBox4 to the end of a preset range named by s, both as
    /// yyyy-MM-dd. Unknown names leave the pickers untouched, and 快捷时间 clears both.
    /// </summary>
    public static void shij(string s, DatePicker TextBox5, DatePicker TextBox4)
    {
        DateTime endd = new DateTime();
        DateTime startt = new DateTime();
        DateTime rq = System.DateTime.Now;
        DateTime tt = new DateTime();
        switch (s)
        {
            // Relative ranges count whole days from today: 最近一周 runs from seven days ago through
            // today, eight calendar dates in all.
            case "最近一周": TextBox5.Text = rqs(-7); TextBox4.Text = rqs(); break;
            case "最近一月": TextBox5.Text = rqs(-30); TextBox4.Text = rqs(); break;

            case "今天": TextBox5.Text = rqs(); TextBox4.Text = rqs(); break;
            case "昨天": TextBox5.Text = rqs(-1); TextBox4.Text = rqs(-1); break;
            case "前天": TextBox5.Text = rqs(-2); TextBox4.Text = rqs(-2); break;

            case "本周":
                // d counts the days from Monday 1 to Sunday 7 (DayOfWeek's own Sunday is 0). The
                // start offset is 1 - d and the end offset 7 - d: on a Wednesday (3) that is -2 to
                // +4, Monday to Sunday.
                int dayoftheweekint = (rq.DayOfWeek.GetHashCode() + 6) % 7 + 1;
                dayoftheweekint = dayoftheweekint * -1;
                int dayoftheweekint2 = dayoftheweekint + 7;
                dayoftheweekint = dayoftheweekint + 1;
                TextBox5.Text = rqs(dayoftheweekint);
                TextBox4.Text = rqs(dayoftheweekint2);
                break;
            // Same Monday-based offsets as 本周, shifted back seven days: on a Wednesday the range
            // is -9 to -3.
            case "上周":
                int dayoftheweekint111 = (rq.DayOfWeek.GetHashCode() + 6) % 7 + 1;
                dayoftheweekint111 = dayoftheweekint111 * -1 - 7;
                int dayoftheweekint211 = dayoftheweekint111 + 7;
                dayoftheweekint111 = dayoftheweekint111 + 1;
                TextBox5.Text = rqs(dayoftheweekint111);
                TextBox4.Text = rqs(dayoftheweekint211);
                break;
            // Shifted back fourteen days instead: on a Wednesday the range is -16 to -10.
            case "上上周":
                int dayoftheweekint11 = (rq.DayOfWeek.GetHashCode() + 6) % 7 + 1;
                dayoftheweekint11 = dayoftheweekint11 * -1 - 14;
                int dayoftheweekint21 = dayoftheweekint11 + 7;
                dayoftheweekint11 = dayoftheweekint11 + 1;
                TextBox5.Text = rqs(dayoftheweekint11);
                TextBox4.Text = rqs(dayoftheweekint21);
                break;



            // DaysInMonth gives the true last day, from 28 to 31, including leap-year February.
            case "本月":
                int year1 = System.DateTime.Now.Year;
                int month1 = System.DateTime.Now.Month;
                startt = new DateTime(year1, month1, 1);
                endd = new DateTime(year1, month1, DateTime.DaysInMonth(year1, month1));
                TextBox5.Text = rqs(startt);
                TextBox4.Text = rqs(endd);
                break;
            // AddMonths clamps the day when the target month is shorter, so only its year and
            // month are used to build day 1 and the last day.
            case "上月":
                tt = Convert.ToDateTime(DateTime.Today.AddMonths(-1).ToShortDateString());
                startt = new DateTime(tt.Year, tt.Month, 1);
                endd = new DateTime(tt.Year, tt.Month, DateTime.DaysInMonth(tt.Year, tt.Month));
                TextBox5.Text = rqs(startt);
                TextBox4.Text = rqs(endd);
                break;
            case "上上月":
                tt = Convert.ToDateTime(DateTime.Today.AddMonths(-2).ToShortDateString());
                startt = new DateTime(tt.Year, tt.Month, 1);
                endd = new DateTime(tt.Year, tt.Month, DateTime.DaysInMonth(tt.Year, tt.Month));
                TextBox5.Text = rqs(startt);
                TextBox4.Text = rqs(endd);
                break;
            // Built from the year number with fixed month and day text rather than through rqs.
            case "本年":
                TextBox5.Text = System.DateTime.Today.Year.ToString() + "-" + "01" + "-" + "01";
                TextBox4.Text = System.DateTime.Today.Year.ToString() + "-" + "12" + "-" + "31";
                break;
            case "上一年":
                TextBox5.Text = System.DateTime.Today.AddYears(-1).Year.ToString() + "-" + "01" + "-" + "01";
                TextBox4.Text = System.DateTime.Today.AddYears(-1).Year.ToString() + "-" + "12" + "-" + "31";
                break;
        }
        if (s == "快捷时间")
        {
            TextBox5.Text = "";
            TextBox4.Text = "";
        }
    }

    /// <summary>
    /// Binds the table's DefaultView read-only without generating columns, so the DataGrid's
    /// columns must already be declared. SelectedValue then returns the selected row's first-column
    /// value. A table with no columns leaves the grid untouched.
    /// </summary>
    public static void a(DataGrid dg, DataTable dt1)
    {
        if (dt1.Columns.Count > 0)
        {
            dg.IsReadOnly = true;
            dg.AutoGenerateColumns = false;
            dg.SelectedValuePath = dt1.Columns[0].ColumnName;
            dg.ItemsSource = dt1.DefaultView;

        }
    }

    #region  tsk无
    /// <summary>
    /// Returns true only when the user confirms: OK in the MessageBox, or a DialogResult of true
    /// from tsk.
    /// </summary>
    public static bool ok()
    {
        if (tsk == null)
        {
            if (MessageBoxResult.OK == MessageBox.Show("操作成功", "操作成功"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            // The text for tsk is passed only through tsksm and tskss, so they are set before
            // ShowDialog is called.
            tsksm = "成功";
            tskss = "操作成功!";

            if (tsk.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool ok(string s)
    {
        if (tsk == null)
        {
            if (MessageBoxResult.OK == MessageBox.Show(s, "操作成功"))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            tsksm = "成功";
            tskss = s;

            if (tsk.ShowDialog() == true)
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
    /// Same as ok, but with failure text; the MessageBox path shows the Hand icon.
    /// </summary>
    public static bool err()
    {
        if (tsk == null)
        {
            if (MessageBoxResult.OK == MessageBox.Show("操作失败", "操作失败", MessageBoxButton.OK, MessageBoxImage.Hand))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            tsksm = "失败";
            tskss = "操作失败!";

            if (tsk.ShowDialog() == true)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    public static bool err(string ss)
    {
        if (tsk == null)
        {
            if (MessageBoxResult.OK == MessageBox.Show(ss, "操作失败", MessageBoxButton.OK, MessageBoxImage.Hand))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            tsksm = "失败";
            tskss = ss;

            if (tsk.ShowDialog() == true)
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
    /// An extension on string, so a message can be shown as text.ts(); the fallback MessageBox has
    /// only an OK button.
    /// </summary>
    public static bool ts(this string ss)
    {
        if (tsk == null)
        {
            if (MessageBoxResult.OK == MessageBox.Show(ss, "提示:", MessageBoxButton.OK, MessageBoxImage.Question))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            tsksm = "提示";
            tskss = ss;

            if (tsk.ShowDialog() == true)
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
    /// The only yes/no helper. Without tsk it returns true only for Yes; with tsk it depends on the
    /// window's DialogResult, as the others do.
    /// </summary>
    public static bool tss(string ss)
    {
        if (tsk == null)
        {
            if (MessageBoxResult.Yes == MessageBox.Show(ss, "提示:", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            tsksm = "确认";
            tskss = ss;
            if (tsk.ShowDialog() == true)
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
    /// Shared by all dialog helpers, which fall back to MessageBox while it is null; ShowDialog is
    /// called on this same instance each time.
    /// </summary>
    public static Window tsk = null;

    /// <summary>
    /// Set by each dialog helper just before ShowDialog: tsksm to a short status word and tskss to
    /// the message.
    /// </summary>
    public static string tsksm;
    public static string tskss;
    #endregion

}
