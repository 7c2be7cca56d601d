/*
 * A tooth-chart window that loads, edits and saves which teeth are marked for the record named by
 * a TenLine's DataSource encode. The marks live in a Hashtable keyed by element names such as
 * p_left_top_1, with "0" for a marked tooth whose image is hidden and "1" for an unmarked one. The
 * constructor loads the stored model through TeethPositionHelper, turns it into that table and
 * applies it to the images. Clicking an image toggles it and updates the table. The save button
 * turns the table back into a model and then inserts or updates it.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using OralSystem.Helpers;
using OralSystem.Models;

namespace OralSystem.Views
{
    /// <summary>
    /// Interaction logic for TeethControl.xaml
    /// </summary>
    public partial class TeethControl : Window
    {
        /// <summary>
        /// The TenLine that opened this window: its DataSource is read as the encode on load and
        /// replaced with the insert result on save.
        /// </summary>
        TenLine tenLineUC = null;
        /// <summary>
        /// Encode of the stored row being edited; an empty value makes the save button insert a new
        /// row instead of updating one.
        /// </summary>
        string _encode = "";

        public TeethPositionModel CurrentTeethPositionModel { get; set; }

        /// <summary>
        /// Keys are tooth element names; values are the strings "0" or "1", mirroring each image's
        /// opacity.
        /// </summary>
        private Hashtable positionState = new Hashtable();
        public Hashtable PositionState
        {
            get
            {
                return positionState;
            }
            // Assigning a whole table also pushes it onto the images, so the visual tree must
            // already exist when this setter runs.
            set
            {
                positionState = value;
                SetPositionState(positionState);
            }
        }

        public TeethControl(TenLine _tenLineUC)
        {
            tenLineUC = _tenLineUC;
            if (tenLineUC != null)
            {
                string encode = tenLineUC.DataSource;

                // InitializeComponent has to run before PositionState is set below, because
                // SetPositionState finds the images by name in the logical tree.
                InitializeComponent();

                _encode = encode;

                if (!string.IsNullOrEmpty(encode))
                {
                    ObservableCollection<TeethPositionModel> currentTeethPositionModels = TeethPositionHelper.GetDataListFromDB(encode);
                    if (currentTeethPositionModels.Count > 0)
                    {
                        CurrentTeethPositionModel = currentTeethPositionModels[0];
                        PositionState = ChangeTeethPositionModelToHashtable(CurrentTeethPositionModel);
                    }
                    else
                    {
                        // No row under this encode: saving inserts a new one.
                        _encode = "";
                    }
                }
            }
        }
        /// <summary>
        /// 保存牙位状态
        /// </summary>
        /// <param name="positon">牙位名称</param>
        /// <param name="state">状态值</param>
        private void GetPositionState(string positon, string state)
        {
            // Entries are keyed by the clicked image's Tag, but SetPositionState looks keys up as
            // element names, so an image's Tag must equal its Name for a saved mark to show again
            // on reload.
            if (!PositionState.ContainsKey(positon))
                PositionState.Add(positon, state);
            else
                PositionState[positon] = state;
        }
        /// <summary>
        /// 加载牙位状态
        /// </summary>
        private void SetPositionState(Hashtable positionState)
        {
            foreach (DictionaryEntry item in positionState)
            {
                // Only hidden-state entries are applied, and images whose entry is "1" or absent
                // keep their current opacity, so assigning a new table adds marks but never clears
                // them.
                if (item.Value.ToString() == "0")
                {
                    // FindLogicalNode matches on Name, and the element it finds is then cast to
                    // Image, so each "0" key must name an Image in this window.
                    object demoObj = LogicalTreeHelper.FindLogicalNode(this, item.Key.ToString());
                    if (demoObj != null)
                    {
                        ((System.Windows.Controls.Image)demoObj).Opacity = 0;
                    }
                }
            }
        }
        /// <summary>
        /// 为哈希表赋值
        /// </summary>
        public void SetDataSource(Hashtable ht)
        {
            this.PositionState = ht;
        }
        /// <summary>
        /// 获取哈希表值
        /// </summary>
        public Hashtable GetDataSource()
        {
            // Returns the live table rather than a copy, so changes the caller makes show up in
            // what the save button writes.
            return PositionState;
        }

        /// <summary>
        /// Each character of a quadrant string is one tooth, e.g. LeftTop_P "13" gives p_left_top_1
        /// and p_left_top_3, both "0"; a repeated character is kept once.
        /// </summary>
        private Hashtable ChangeTeethPositionModelToHashtable(TeethPositionModel data)
        {
            Hashtable hashtable = new Hashtable();
            if (!string.IsNullOrEmpty(data.LeftTop_P))
            {
                foreach (char item in data.LeftTop_P.ToCharArray())
                {
                    hashtable["p_left_top_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.LeftDown_P))
            {
                foreach (char item in data.LeftDown_P.ToCharArray())
                {
                    hashtable["p_left_bottom_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.RightTop_P))
            {
                foreach (char item in data.RightTop_P.ToCharArray())
                {
                    hashtable["p_right_top_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.RightDown_P))
            {
                foreach (char item in data.RightDown_P.ToCharArray())
                {
                    hashtable["p_right_bottom_" + item] = "0";
                }
            }
            // The _B fields map to keys with the b_ prefix and the _P fields to keys with the p_
            // prefix, using the same quadrant naming.
            if (!string.IsNullOrEmpty(data.LeftTop_B))
            {
                foreach (char item in data.LeftTop_B.ToCharArray())
                {
                    hashtable["b_left_top_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.LeftDown_B))
            {
                foreach (char item in data.LeftDown_B.ToCharArray())
                {
                    hashtable["b_left_bottom_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.RightTop_B))
            {
                foreach (char item in data.RightTop_B.ToCharArray())
                {
                    hashtable["b_right_top_" + item] = "0";
                }
            }
            if (!string.IsNullOrEmpty(data.RightDown_B))
            {
                foreach (char item in data.RightDown_B.ToCharArray())
                {
                    hashtable["b_right_bottom_" + item] = "0";
                }
            }
            return hashtable;
        }
        /// <summary>
        /// Reverse of ChangeTeethPositionModelToHashtable: each "0" entry appends the last
        /// character of its key to the matching quadrant string, so p_left_top_1 and p_left_top_3
        /// give LeftTop_P "13" or "31", since Hashtable enumeration order is not fixed.
        /// </summary>
        private TeethPositionModel ChangeHashtableToTeethPositionModel(Hashtable data)
        {
            TeethPositionModel teethPositionModel = new TeethPositionModel();
            foreach (DictionaryEntry item in data)
            {
                // Entries set back to "1" by a second click are skipped, so teeth that were
                // unmarked again drop out of the saved model.
                if (item.Value.ToString() == "0")
                {
                    string demo = item.Key.ToString();
                    if (demo.Contains("p_left_top"))
                    {
                        // Only one trailing character is taken, so tooth identifiers must be
                        // single characters to survive a save and reload.
                        teethPositionModel.LeftTop_P += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("p_left_bottom"))
                    {
                        teethPositionModel.LeftDown_P += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("p_right_top"))
                    {
                        teethPositionModel.RightTop_P += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("p_right_bottom"))
                    {
                        teethPositionModel.RightDown_P += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("b_left_top"))
                    {
                        teethPositionModel.LeftTop_B += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("b_left_bottom"))
                    {
                        teethPositionModel.LeftDown_B += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("b_right_top"))
                    {
                        teethPositionModel.RightTop_B += demo.Substring(demo.Length - 1, 1);
                    }
                    if (demo.Contains("b_right_bottom"))
                    {
                        teethPositionModel.RightDown_B += demo.Substring(demo.Length - 1, 1);
                    }
                }
            }
            return teethPositionModel;
        }

        private void Button_Click(object sender, MouseButtonEventArgs e)
        {
            Image img = e.OriginalSource as Image;
            if (img != null)
            {
                // Any opacity other than exactly 1 becomes 1, so the value recorded below is
                // always "1" or "0" and matches the hidden state.
                if (img.Opacity == 1)
                {
                    img.Opacity = 0;
                }
                else
                {
                    img.Opacity = 1;
                }
                GetPositionState(img.Tag.ToString(), img.Opacity.ToString());
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // The model is rebuilt from the table alone, so quadrants with no "0" entries keep
            // whatever default a new TeethPositionModel has.
            CurrentTeethPositionModel = ChangeHashtableToTeethPositionModel(PositionState);
            CurrentTeethPositionModel.TeethPositionEncode = _encode;
            if (string.IsNullOrEmpty(_encode))
            {
                // A new row is inserted, and whatever InsertDataToDB_Info returns becomes the
                // TenLine's DataSource, which the constructor reads as the encode the next time
                // this window opens for it.
                tenLineUC.DataSource = TeethPositionHelper.InsertDataToDB_Info(CurrentTeethPositionModel);
            }
            else
            {
                TeethPositionHelper.UpdateDataToDB_Info(CurrentTeethPositionModel);
            }

            this.Close();
        }
    }
}
