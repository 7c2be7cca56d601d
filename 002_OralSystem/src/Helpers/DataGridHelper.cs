/*
 * Extension and helper methods that locate row and cell containers of a WPF DataGrid and number
 * its rows. GetCell builds on GetRow and GetVisualChild: it gets the row container, finds the
 * DataGridCellsPresenter inside it, and asks that presenter for the cell. A virtualizing grid
 * creates containers only for items in view. So when a container is missing, both lookups scroll
 * the item into view and retry once.
 */
#region

using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

#endregion

namespace OralSystem.Helpers
{
    /// <summary>
    /// 表格帮助类
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// 获取Cell
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <returns></returns>
        public static DataGridCell GetCell(this DataGrid dataGrid, int rowIndex, int columnIndex)
        {
            var row = dataGrid.GetRow(rowIndex);
            if (row != null)
            {
                var presenter = GetVisualChild<DataGridCellsPresenter>(row);
                var cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                if (cell == null)
                {
                    // The cell may not exist yet under column virtualization. Scrolling to this
                    // row and column generates it before the second lookup.
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[columnIndex]);
                    cell = (DataGridCell) presenter.ItemContainerGenerator.ContainerFromIndex(columnIndex);
                }
                return cell;
            }
            return null;
        }

        /// <summary>
        /// 获取Row
        /// </summary>
        /// <param name="dataGrid"></param>
        /// <param name="rowIndex"></param>
        /// <returns></returns>
        public static DataGridRow GetRow(this DataGrid dataGrid, int rowIndex)
        {
            // rowIndex must be within dataGrid.Items. If the first lookup returns null, an
            // out-of-range index makes Items[rowIndex] throw.
            var rowContainer = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            if (rowContainer == null)
            {
                // UpdateLayout and ScrollIntoView let the grid generate the item's container so
                // the second ContainerFromIndex can find it. The result can still be null.
                dataGrid.UpdateLayout();
                dataGrid.ScrollIntoView(dataGrid.Items[rowIndex]);
                rowContainer = (DataGridRow) dataGrid.ItemContainerGenerator.ContainerFromIndex(rowIndex);
            }
            return rowContainer;
        }

        /// <summary>
        /// 获取可视化的子控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="parent"></param>
        /// <returns></returns>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // Depth-first search: each child is tested before its own descendants, and the first
            // match ends the loop. Returns null when there is no match.
            T child = null;
            var numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (var i = 0; i < numVisuals; i++)
            {
                var v = (Visual) VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// 创建序号
        /// </summary>
        /// <param name="obj"></param>
        public static void CreateLineNumber(object obj)
        {
            if (obj is DataGrid)
            {
                var dataGrid = obj as DataGrid;
                //初始化序号
                foreach (var item in dataGrid.Items)
                {
                    // Only rows that already have containers can be numbered here. The loop stops
                    // at the first item without one and leaves later rows to the LoadingRow
                    // handler. Headers are 1-based, so index 0 shows 1.
                    var row = dataGrid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row == null)
                    {
                        break;
                    }
                    row.Header = row.GetIndex() + 1;
                }

                //加载新行时序号加1
                dataGrid.LoadingRow += (sender, e) => { e.Row.Header = e.Row.GetIndex() + 1; };
            }
        }
    }
}
