/*
 * Holds layout sizes as static properties shared by the whole application. The constructor is an
 * instance constructor, so TabItemHeight becomes 30 only once an AppStyleHelper is created, and
 * each new instance sets it back to 30; the other sizes stay 0 until assigned.
 */
using System;
using System.Windows;
using GalaSoft.MvvmLight;
using OralSystem.Helpers;
using OralSystem.ViewModels;
using OralSystem.Models;

namespace OralSystem.Styles
{
    public class AppStyleHelper : ObservableObject
    {
        /// <summary>
        /// Form
        /// </summary>
        public AppStyleHelper()
        {
            TabItemHeight = 30;
        }

        /// <summary>
        /// 主窗体
        /// </summary>
        public static double TabItemHeight { get; set; }
        public static double TabItemWidth_mainWindow { get; set; }

        public static double GridHeight { get; set; }
        public static double GridWidth_All { get; set; }
        public static double GridWidth_Right_Patient { get; set; }
        public static double GridWidth_Right { get; set; }
    }
}
