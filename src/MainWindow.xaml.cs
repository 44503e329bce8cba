using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Text.RegularExpressions;

namespace WpfApplication1
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        string ToUtf8(string input)
        {
            try
            {
                string newStr = input.Replace("[", "").Replace("]", "").Replace("<<", "").Replace(">>", "");
                string[] arr = newStr.Split(',');

                byte[] bytes = new byte[arr.Length];
                for (int i = 0; i < arr.Length; i++)
                {
                    // An empty element, as in "[]" or after a trailing comma, returns the input
                    // unchanged.
                    if (string.IsNullOrEmpty(arr[i]))
                        return input;
                    int v = int.Parse(arr[i]);
                    if (v>256 || v<0)
                    {
                        return input;
                    }
                    bytes[i] = byte.Parse(arr[i]);
                }

                return Encoding.UTF8.GetString(bytes);
            }catch(Exception )
            {
                return input;
            }
        }

        private void textBox1_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                string str = textBox1.Text;
                // Whitespace and line breaks are removed first so that a byte list split across
                // lines still matches.
                str = Regex.Replace(str, @"\r\n|\s+", "");
                MatchCollection mc = Regex.Matches(str, @"\[[\d,]*\]|<<[\d,]*>>");

                for (int i = 0; i < mc.Count; i++)
                {
                    // Replace swaps every copy at once, so a list seen before is not quoted again.
                    if (mc.Cast<Match>().Take(i).Any(m => m.Value == mc[i].Value))
                        continue;
                    str = str.Replace(mc[i].Value, "\"" + ToUtf8(mc[i].Value) + "\"");
                }
                // This starts each error report on its own line.
                textBox2.Text = str.Replace("错误报告", "\r\n错误报告");
            }catch(Exception ex)
            {
                textBox2.Text = ex.Message;
            }
        }

        // Set while one time box writes the other, so that the other's handler does not write back
        // over the text being typed.
        bool updating;

        private void textBox3_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (updating)
                return;
            try
            {
                string strServerTime = textBox3.Text;
                // The result is shifted to local time for its own date, so it shows as a local date-time.
                DateTime FIXED_DATE = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
                // Appending seven zeros multiplies the seconds by 10^7, turning them into
                // 100-nanosecond ticks; "60" becomes 600000000 ticks, which is one minute.
                var ServerTicks = Int64.Parse(strServerTime + "0000000");
                TimeSpan sinceEpoch = new TimeSpan(ServerTicks);
                DateTime TargetTime = FIXED_DATE.Add(sinceEpoch).ToLocalTime();
                updating = true;
                // An empty box parses as 0 with the zeros appended, so it clears the date instead.
                textBox4.Text = string.IsNullOrEmpty(strServerTime) ? "" : TargetTime.ToString();
                updating = false;
            }catch(Exception )
            { }
        }

        private void textBox4_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (updating)
                return;
            try
            {
                // This uses the same UTC epoch as the handler above, so the two directions
                // agree.
                DateTime FIXED_DATE = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
                TimeSpan ts = DateTime.Parse(textBox4.Text).ToUniversalTime().Subtract(FIXED_DATE);
                string timestamp = ts.Ticks.ToString();
                // Dropping the last seven digits turns ticks back into whole seconds and truncates
                // any fraction; 600000000 becomes "60".
                timestamp = timestamp.Substring(0, timestamp.Length - 7);
                updating = true;
                textBox3.Text = timestamp;
                updating = false;
            }
            catch (Exception )
            { }
        }
    }
}
