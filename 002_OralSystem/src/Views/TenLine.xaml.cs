using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.Views
{
    /// <summary>
    /// The tooth cross: shows the teeth of the code in DataSource (牙位序号), patient's right on the
    /// left, permanent teeth as digits and baby teeth as letters A–E. A click opens TeethControl,
    /// which writes a new code back to DataSource.
    /// </summary>
    public partial class TenLine : UserControl
    {
        public static readonly DependencyProperty DataSourceProperty = DependencyProperty.Register(
            "DataSource", typeof(string), typeof(TenLine),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((TenLine)d).ShowTeeth()));

        public string DataSource
        {
            get { return (string)GetValue(DataSourceProperty); }
            set { SetValue(DataSourceProperty, value); }
        }

        public TenLine()
        {
            InitializeComponent();
        }

        private void TenLine_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            new TeethControl(this) { Owner = Window.GetWindow(this) }.ShowDialog();
            ShowTeeth();
        }

        private void ShowTeeth()
        {
            TeethPositionModel m = string.IsNullOrEmpty(DataSource) ? null : TeethPositionHelper.GetDataListFromDB(DataSource).FirstOrDefault();
            if (m == null)
                m = new TeethPositionModel();
            rightTop.Text = Quadrant(m.RightTop_P, m.RightTop_B, true);
            leftTop.Text = Quadrant(m.LeftTop_P, m.LeftTop_B, false);
            rightBottom.Text = Quadrant(m.RightDown_P, m.RightDown_B, true);
            leftBottom.Text = Quadrant(m.LeftDown_P, m.LeftDown_B, false);
        }

        /// <summary>Teeth nearest the middle line stand next to it.</summary>
        private static string Quadrant(string permanent, string baby, bool right)
        {
            var p = (permanent ?? "").OrderBy(c => c);
            var b = (baby ?? "").OrderBy(c => c).Select(c => (char)('A' + c - '1'));
            string s = new string(p.ToArray()) + new string(b.ToArray());
            return right ? new string(s.Reverse().ToArray()) : s;
        }
    }
}
