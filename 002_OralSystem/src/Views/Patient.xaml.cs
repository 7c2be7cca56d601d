/*
 * The Patient view registers four view types with UIVisualService under string keys. Once loaded,
 * it derives sizes from the main window and writes them into static AppStyleHelper properties.
 * Those properties are read by other code, so their values change whenever a Patient view loads.
 */
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Styles;
using System;
using System.Windows;

namespace OralSystem.Views
{
	public partial class Patient
	{
		public Patient()
		{
			InitializeComponent();
			UIVisualService.Register("AddPatient", typeof(AddPatient));
			UIVisualService.Register("EditPatient", typeof(EditPatient));
			UIVisualService.Register("AgainTreatView", typeof(AgainTreatView));
			UIVisualService.Register("ReservationInfoView", typeof(ReservationInfoView));
			// Sizing waits for Loaded, so the main window has already been laid out and its actual
			// sizes are non-zero.
			Loaded += new RoutedEventHandler(Patient_Loaded);
		}

		private void Patient_Loaded(object sender, RoutedEventArgs e)
		{
			GetScreenWidthAndHeight();
		}

		private void GetScreenWidthAndHeight()
		{
            // If AppHelper.CurrentMainWindow is null, the first read throws before any assignment,
            // so AppStyleHelper keeps its previous values.
            try
            {
                //控制子页面的大小
                double width = AppHelper.CurrentMainWindow.currentWindow.ActualWidth;
                // For a 1500-wide window: GridWidth_Right_Patient is 1120, GridWidth_Right is
                // 1250, and TabItemWidth_mainWindow is (1500-500)/8 = 125. The height also drops
                // 40 beyond the title.
                double height = AppHelper.CurrentMainWindow.currentWindow.ActualHeight - AppHelper.CurrentMainWindow.TitleViewBox.ActualHeight-40;

                AppStyleHelper.GridHeight = height;
                AppStyleHelper.GridWidth_All =width;
                AppStyleHelper.GridWidth_Right_Patient = width-380;
                AppStyleHelper.GridWidth_Right = width-250;
                AppStyleHelper.TabItemWidth_mainWindow = (width - 500) / 8;
                AppStyleHelper.TabItemHeight = 30;
            }
            catch (Exception)
            {
            }
		}
	}
}
