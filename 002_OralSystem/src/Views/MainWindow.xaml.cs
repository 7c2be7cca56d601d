/*
 * The main window loads its XAML and publishes itself as AppHelper.CurrentMainWindow. After its
 * Loaded event fires, it builds grid and tab-item sizing resources from its actual size. Those
 * resources are computed only once. If Loaded fires a second time, the first duplicate key makes
 * Resources.Add throw, and the catch leaves the earlier values in place, so later size changes are
 * never reflected. Pressing the left button and moving the mouse over the grid that has the
 * MouseMove handler drags the window.
 */
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Styles;
using System;
using System.Windows;
using System.Windows.Input;

namespace OralSystem.Views
{
    public partial class MainWindow : System.Windows.Window
    {
        public MainWindow()
        {
            InitializeComponent();
            // Sizing waits for Loaded because ActualWidth and ActualHeight stay zero until the
            // first layout pass has run.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            // Patient reads its sizes through this reference, so it must be set before any Patient
            // view loads; otherwise Patient's sizing throws and is swallowed.
            AppHelper.CurrentMainWindow = this;
        }

        //初始化
        private void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.GetScreenWidthAndHeight();
        }

        /// <summary>
        /// 拖动窗口的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Grid_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove throws unless the left mouse button is down, so it is only called while the
            // button is pressed.
            if (e.LeftButton == MouseButtonState.Pressed)
                this.currentWindow.DragMove();
        }

        /// <summary>
        /// 根据窗口大小设置动态样式
        /// </summary>
        private void GetScreenWidthAndHeight()
        {
            // Any failure, such as a missing resource or a duplicate key, is swallowed; resources
            // added before the failure stay and the later ones are skipped.
            try
            {
                double width = this.currentWindow.ActualWidth;
                // The height excludes TitleViewBox, so the dynamic styles fill only the area below
                // the title.
                double height = this.currentWindow.ActualHeight - TitleViewBox.ActualHeight;
                
                //患者管理界面的右边宽度有变化
                double width_right_with = width / 5;
                // Worked example for a 1500-wide window: left column 300, patient right grid 1200,
                // general right grid 1250, main tab width (1500-450)/8 = 131.25, and TabItem1
                // width 300/3-10 = 90.
                System.Windows.GridLength gridLength = new System.Windows.GridLength(width_right_with);
                this.Resources.Add("GridFrameLeftWidth_Patient", gridLength);

                //重新设置页面宽度
                Style gridStyleAll_patient = new Style()
                {
                    TargetType = typeof(System.Windows.Controls.Grid)
                };
                // Uses a fixed 250-unit offset from the full width, while the patient variant
                // below subtracts the left-column width instead.
                gridStyleAll_patient.Setters.Add(new Setter(WidthProperty, width - 250));
                gridStyleAll_patient.Setters.Add(new Setter(HeightProperty, height));
                this.Resources.Add("GridStyle_right_dynamic", gridStyleAll_patient);

                Style gridStyleRight = new Style()
                {
                    TargetType = typeof(System.Windows.Controls.Grid)
                };

                gridStyleRight.Setters.Add(new Setter(WidthProperty, width - width_right_with));
                gridStyleRight.Setters.Add(new Setter(HeightProperty, height));
                this.Resources.Add("GridStyle_right_patient_dynamic", gridStyleRight);


                //重新设置tabmenu
                Style tabItemStyle = new Style()
                {
                    TargetType = typeof(System.Windows.Controls.TabItem)
                };
                // FindResource throws if "TabItem" cannot be found. The catch then ends the method
                // with no tab styles added, while the grid styles already added remain.
                Style originStyle = this.FindResource("TabItem") as Style;
                tabItemStyle.BasedOn = originStyle;
                // The width left after removing 450 is split into eight equal tab widths.
                tabItemStyle.Setters.Add(new Setter(WidthProperty, (width - 450) / 8));
                this.Resources.Add("TabItem_mainWindow", tabItemStyle);

                Style tabItemStyle1 = new Style()
                {
                    TargetType = typeof(System.Windows.Controls.TabItem)
                };
                tabItemStyle1.BasedOn = originStyle;
                // Each tab is a third of the left column less 10, so three such tabs stay narrower
                // than the column.
                tabItemStyle1.Setters.Add(new Setter(WidthProperty, (width_right_with / 3) - 10));
                this.Resources.Add("TabItem1", tabItemStyle1);
                
            }
            catch (Exception)
            {

            }
        }

    }
}
