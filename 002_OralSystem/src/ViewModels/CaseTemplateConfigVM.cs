/*
 * Edits case templates shown as a three-level tree: first-level category (OneType), second-level
 * category (TwoType) and template. InitDataSource rebuilds the tree from the template rows
 * CaseTemplateConfigHelper returns, so categories exist only as values on those rows. The commands
 * add nodes in memory, delete template rows from the database together with their nodes, and save
 * changed templates. Selecting a template puts it in CurrentInfoModel and broadcasts it as
 * TemplateSelected. SaveAllCommand reloads the whole tree afterwards, while SaveSingleCommand
 * leaves it in place.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MVVM.ViewBaseHelper;
using OralSystem.Helpers;
using OralSystem.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace OralSystem.ViewModels
{
    class CaseTemplateConfigVM : WorkspaceViewModel
    {
        #region 属性

        ObservableCollection<CaseTemplateConfigModel> infolList;

        public ObservableCollection<CaseTemplateConfigModel> InfoList
        {
            get { return infolList; }
            set
            {
                infolList = value;
                OnPropertyChanged("InfoList");
            }
        }



        /// <summary>
        /// Root of the tree. Most commands find nodes in it by comparing name strings, not by
        /// reference.
        /// </summary>
        ObservableCollection<OneLevelTreeView> _treeViewInfoList;

        public ObservableCollection<OneLevelTreeView> TreeViewInfoList
        {
            get { return _treeViewInfoList; }
            set
            {
                _treeViewInfoList = value;
                OnPropertyChanged("TreeViewInfoList");
            }
        }

        /// <summary>
        /// The template shown in the editor. It is null while a category node is selected, which is
        /// why the save command checks for null.
        /// </summary>
        private CaseTemplateConfigModel currentInfoModel 
            = new CaseTemplateConfigModel();

        public CaseTemplateConfigModel CurrentInfoModel
        {
            get 
            {
                return currentInfoModel;
            }
            set 
            {
                currentInfoModel = value;
                OnPropertyChanged("CurrentInfoModel");
            }
        }
        #endregion

        #region 构造函数

        public CaseTemplateConfigVM()
        {
            InitDataSource();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 初始化数据源
        /// </summary>
        private void InitDataSource()
        {
            // Grouping keeps the order in which keys first appear in the rows. Example: rows
            // (A,x,t1), (B,y,t2), (A,x,t3) give node A with x holding t1 and t3, then node B with
            // y holding t2.
            try
            {
                // A new collection replaces the old one, so a reload drops nodes that exist only
                // in memory, discards unsaved template edits and clears the selection.
                TreeViewInfoList = new ObservableCollection<OneLevelTreeView>();

                //获取一级分类
                var oneLevel = CaseTemplateConfigHelper.GetDataListFromDB().GroupBy(p => p.OneType);
                // Each group key becomes a first-level node. Its child list is created here
                // because the add commands append to it.
                foreach (var item1 in oneLevel)
                {
                    OneLevelTreeView oneLevelTreeView = new OneLevelTreeView()
                    {
                        OneLevelName = item1.Key,
                        TwoLevelTreeViewList = new ObservableCollection<TwoLevelTreeView>()
                    };

                    //获取二级分类
                    var twoLevel = item1.GroupBy(p => p.TwoType);
                    foreach (var item2 in twoLevel)
                    {
                        // Second-level nodes copy their parent's name, which the add and delete
                        // commands use to find the parent again.
                        TwoLevelTreeView twoLevelTreeView = new TwoLevelTreeView()
                        {
                            OneLevelName = item1.Key,
                            TwoLevelName = item2.Key,
                            ThreeLevelTreeViewList = new ObservableCollection<CaseTemplateConfigModel>()
                        };

                        //获取三级分类
                        var threeLevel = item2;


                        // The template objects from the query are themselves placed in the tree,
                        // so editing CurrentInfoModel edits the node shown.
                        foreach (var item3 in threeLevel)
                        {
                            twoLevelTreeView.ThreeLevelTreeViewList.Add(item3);
                        }
                        oneLevelTreeView.TwoLevelTreeViewList.Add(twoLevelTreeView);
                    }
                    TreeViewInfoList.Add(oneLevelTreeView);
                }

                // Selecting the first first-level node gives the view a selection after each
                // rebuild. An empty result leaves nothing selected.
                if (TreeViewInfoList != null && TreeViewInfoList.Count > 0)
                {
                    TreeViewInfoList[0].IsSelected = true;
                }
            }
            catch(Exception ex)
            {
                // On failure, the tree keeps whatever nodes were added before the exception.
                LogHelper.CreateLog("初始化病例模板出错", ex);
            }
        }

        /// <summary>
        /// 判断当前列表是否已经有选中的项
        /// </summary>
        /// <returns></returns>
        private bool TreeViewInfoListHasSelectedItem()
        {
            // A depth-first walk that returns at the first selected node at any level.
            // DeleteCommand uses it to refuse when nothing is selected.
            foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
            {
                if (oneLevelTreeView.IsSelected)
                    return true;

                foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                {
                    if (twoLevelTreeView.IsSelected)
                        return true;

                    foreach (CaseTemplateConfigModel threeLevelTreeView in twoLevelTreeView.ThreeLevelTreeViewList)
                    {
                        if (threeLevelTreeView.IsSelected)
                            return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region 命令

        /// <summary>
        /// Built on first read and then cached, like the other commands. p is the node the tree
        /// reports as selected.
        /// </summary>
        private RelayCommand<object> _selectedItemChangedCommand;
        /// <summary>
        /// 选中项改变事件
        /// </summary>
        public ICommand SelectedItemChangedCommand
        {
            get
            {
                if (_selectedItemChangedCommand == null)
                    _selectedItemChangedCommand = new RelayCommand<object>(
                        p =>
                        {
                            // Cleared first, so picking a category node leaves the editor empty
                            // and sends no message.
                            CurrentInfoModel = null;
                            // Any BaseTreeView argument is marked selected, so
                            // TreeViewInfoListHasSelectedItem finds it.
                            if(p is BaseTreeView)
                            {
                                (p as BaseTreeView).IsSelected = true;
                            }
                            if (p is CaseTemplateConfigModel)
                            {
                                // The loops do not stop at a match, so if several templates match,
                                // the last one found is kept.
                                foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
                                {
                                    foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                                    {
                                        foreach (CaseTemplateConfigModel info in twoLevelTreeView.ThreeLevelTreeViewList)
                                        {
                                            // Found by TemplateID, so the editor is bound to the
                                            // tree's own instance and not to the event argument;
                                            // a new template, whose ID is still unset, only as
                                            // itself.
                                            if (info == p || (info.TemplateID > 0 && info.TemplateID == (p as CaseTemplateConfigModel).TemplateID))
                                            {
                                                CurrentInfoModel = info;
                                                // IsSelected is set on the tree's own instance,
                                                // which the deletion check reads.
                                                CurrentInfoModel.IsSelected = true;
                                            }
                                        }
                                    }
                                }
                                // The selected template fills the case being edited (CaseInfoVM).
                                if (CurrentInfoModel != null)
                                {
                                    Messenger.Default.Send<object>(CurrentInfoModel, AppMessageHelper.CaseMessageTypes.TemplateSelected);
                                }
                            }
                        }
                        );
                return _selectedItemChangedCommand;
            }
        }

        private RelayCommand<object> _renameCommand;
        /// <summary>
        /// 重命名
        /// </summary>
        public ICommand RenameCommand
        {
            get
            {
                if (_renameCommand == null)
                    _renameCommand = new RelayCommand<object>(
                        p =>
                        {
                            if (p is BaseTreeView)
                            {
                                // The rename dialog's VM receives the node object itself, not a
                                // copy.
                                UIVisualService.ShowDialog("CaseTemplateReNameView", new CaseTemplateReNameVM() 
                                { 
                                    Info = (BaseTreeView)p
                                });
                            }
                        }
                        );
                return _renameCommand;
            }
        }

        private RelayCommand<object> _addSameLevelCommand;
        /// <summary>
        /// 添加同级类别
        /// </summary>
        public ICommand AddSameLevelCommand
        {
            get
            {
                if (_addSameLevelCommand == null)
                    _addSameLevelCommand = new RelayCommand<object>(
                        p =>
                        {
                            try
                            {
                                // A new first-level node is appended with no name and no children.
                                // Nothing reaches the database until a template under it is saved.
                                if (p is OneLevelTreeView)
                                {
                                    TreeViewInfoList.Add(new OneLevelTreeView());
                                }

                                if (p is TwoLevelTreeView)
                                {
                                    foreach (OneLevelTreeView item in TreeViewInfoList)
                                    {
                                        // The parent is found by name, and the new second-level
                                        // node carries only that parent's name.
                                        if (item.OneLevelName == (p as TwoLevelTreeView).OneLevelName)
                                        {
                                            item.TwoLevelTreeViewList.Add(new TwoLevelTreeView()
                                            {
                                                OneLevelName = item.OneLevelName
                                            });
                                        }
                                    }
                                }

                                if (p is CaseTemplateConfigModel)
                                {
                                    foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
                                    {
                                        foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                                        {
                                            // Matching uses TwoType alone, so every second-level
                                            // node of that name, under any first level, gets a new
                                            // template. New templates are named 新增 and keep
                                            // TemplateID at its default; SaveSingleCommand inserts
                                            // any template whose TemplateID is not above zero.
                                            if (twoLevelTreeView.TwoLevelName == (p as CaseTemplateConfigModel).TwoType)
                                            {
                                                twoLevelTreeView.ThreeLevelTreeViewList.Add(new CaseTemplateConfigModel() 
                                                { 
                                                    OneType = twoLevelTreeView.OneLevelName,
                                                    TwoType = twoLevelTreeView.TwoLevelName,
                                                    TemplateName="新增"
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogHelper.CreateLog("添加病例模板出错", ex);
                            }
                        }
                        );
                return _addSameLevelCommand;
            }
        }

        private RelayCommand<object> _addNextLevelCommand;
        /// <summary>
        /// 添加下一级类别
        /// </summary>
        public ICommand AddNextLevelCommand
        {
            get
            {
                if (_addNextLevelCommand == null)
                    _addNextLevelCommand = new RelayCommand<object>(
                        p =>
                        {
                            try
                            {
                                // For a first-level node, an unnamed child is added to each
                                // first-level node with the same name. For a second-level node, a
                                // new template is added to each second-level node with the same
                                // name.
                                if (p is OneLevelTreeView)
                                {
                                    foreach (OneLevelTreeView item in TreeViewInfoList)
                                    {
                                        if (item.OneLevelName == (p as OneLevelTreeView).OneLevelName)
                                        {
                                            item.TwoLevelTreeViewList.Add(new TwoLevelTreeView()
                                            {
                                                OneLevelName = item.OneLevelName
                                            });
                                        }
                                    }
                                }

                                if (p is TwoLevelTreeView)
                                {
                                    foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
                                    {
                                        foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                                        {
                                            if (twoLevelTreeView.TwoLevelName == (p as TwoLevelTreeView).TwoLevelName)
                                            {
                                                twoLevelTreeView.ThreeLevelTreeViewList.Add(new CaseTemplateConfigModel()
                                                {
                                                    OneType = twoLevelTreeView.OneLevelName,
                                                    TwoType = twoLevelTreeView.TwoLevelName,
                                                    TemplateName = "新增"
                                                });
                                            }
                                        }
                                    }
                                }
                            }
                            catch(Exception ex)
                            {
                                LogHelper.CreateLog("添加病例模板出错", ex);
                            }
                        }
                        );
                return _addNextLevelCommand;
            }
        }

        private RelayCommand<object> _deleteCommand;
        /// <summary>
        /// 删除
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (_deleteCommand == null)
                    _deleteCommand = new RelayCommand<object>(
                        p =>
                        {
                            try
                            {
                                // The check covers the whole tree, not p, so any selected node
                                // lets the delete go on.
                                if (!TreeViewInfoListHasSelectedItem())
                                {
                                    AppPromptHelper.PromptDeleteNull();
                                    return;
                                }

                                if (p is OneLevelTreeView)
                                {
                                    OneLevelTreeView info = p as OneLevelTreeView;
                                    // Declining the confirmation leaves both the tree and the
                                    // database unchanged.
                                    if (!AppPromptHelper.PromptWithReturn(string.Format("您确定要删除【{0}】的全部条目吗?", info.OneLevelName)))
                                    {
                                        return;
                                    }
                                    foreach (OneLevelTreeView item in TreeViewInfoList)
                                    {
                                        if(item.OneLevelName == info.OneLevelName)
                                        {
                                            foreach(TwoLevelTreeView temp in item.TwoLevelTreeViewList)
                                            {
                                                foreach(CaseTemplateConfigModel info2 in temp.ThreeLevelTreeViewList)
                                                {
                                                    // Each template row under the category is deleted by
                                                    // its TemplateID as a string. Categories have no
                                                    // rows of their own, so once their templates are
                                                    // gone they also vanish from the next reload.
                                                    CaseTemplateConfigHelper.DeleteDataFromDB_Info(info2.TemplateID.ToString());
                                                }
                                            }
                                        }
                                    }
                                    // The node is removed by reference from the root, after its
                                    // rows are deleted.
                                    TreeViewInfoList.Remove(info);
                                }

                                if (p is TwoLevelTreeView)
                                {
                                    TwoLevelTreeView info = p as TwoLevelTreeView;
                                    if (!AppPromptHelper.PromptWithReturn(string.Format("您确定要删除【{0}--{1}】的全部条目吗?", info.OneLevelName, info.TwoLevelName)))
                                    {
                                        return;
                                    }
                                    foreach (OneLevelTreeView item in TreeViewInfoList)
                                    {
                                        if (item.OneLevelName == info.OneLevelName)
                                        {
                                            foreach (TwoLevelTreeView temp in item.TwoLevelTreeViewList)
                                            {
                                                if (temp.TwoLevelName == info.TwoLevelName)
                                                {
                                                    foreach (CaseTemplateConfigModel info2 in temp.ThreeLevelTreeViewList)
                                                    {
                                                        CaseTemplateConfigHelper.DeleteDataFromDB_Info(info2.TemplateID.ToString());
                                                    }
                                                    // The break leaves the inner loop as soon as the
                                                    // named node is removed, so the collection being
                                                    // enumerated is not read again after it changes.
                                                    item.TwoLevelTreeViewList.Remove(info);
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                }

                                if (p is CaseTemplateConfigModel)
                                {
                                    CaseTemplateConfigModel info = p as CaseTemplateConfigModel;
                                    foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
                                    {
                                        foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                                        {
                                            if (twoLevelTreeView.TwoLevelName == info.TwoType)
                                            {
                                                // The confirmation is asked inside the loop, once
                                                // for each second-level node whose name equals the
                                                // template's TwoType. Cancelling any of them ends
                                                // the whole command.
                                                if (!AppPromptHelper.PromptWithReturn(string.Format("您确定要删除【{0}--{1}--{2}】吗?", twoLevelTreeView.OneLevelName, twoLevelTreeView.TwoLevelName, info.TemplateName)))
                                                {
                                                    return;
                                                }
                                                CaseTemplateConfigHelper.DeleteDataFromDB_Info(info.TemplateID.ToString());
                                                // Removal is by reference: it affects only the list
                                                // that holds this instance.
                                                twoLevelTreeView.ThreeLevelTreeViewList.Remove(info);
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors are logged and the command ends. Depending on where the
                                // failure happened, some rows and nodes may already be gone.
                                LogHelper.CreateLog("添加病例模板出错", ex);
                            }
                        }
                        );
                return _deleteCommand;
            }
        }

        private RelayCommand<object> _saveSingleCommand;
        /// <summary>
        /// 保存单项先目
        /// </summary>
        public ICommand SaveSingleCommand
        {
            get
            {
                if (_saveSingleCommand == null)
                    _saveSingleCommand = new RelayCommand<object>(
                        p =>
                        {
                            // Only a changed template is saved. A new one is inserted for the key it
                            // gets back, so the tree is not reloaded and the other templates keep
                            // their unsaved edits.
                            if (CurrentInfoModel != null && CurrentInfoModel.IsChanged)
                            {
                                // Trace: a template with TemplateID 0 calls InsertDataToDB_Info.
                                // If "17" comes back, TemplateID becomes 17, IsChanged is cleared
                                // and success is shown. If "" comes back, the save counts as
                                // failed: IsChanged stays true and no prompt appears. A template
                                // with TemplateID 17 skips the insert and uses UpdateOrInsert's
                                // bool instead.
                                string newID = CurrentInfoModel.TemplateID > 0 ? null : CaseTemplateConfigHelper.InsertDataToDB_Info(CurrentInfoModel);
                                if (newID == null ? CaseTemplateConfigHelper.UpdateOrInsert(CurrentInfoModel) : newID != string.Empty)
                                {
                                    if (newID != null)
                                    {
                                        CurrentInfoModel.TemplateID = Convert.ToDouble(newID);
                                    }
                                    // Clearing IsChanged keeps SaveAllCommand from writing this
                                    // template again.
                                    CurrentInfoModel.IsChanged = false;
                                    AppPromptHelper.PromptSaveSuccessfully();
                                }
                            }
                        }
                        );
                return _saveSingleCommand;
            }
        }

        private RelayCommand<object> _saveAllCommand;
        /// <summary>
        /// 保存全部
        /// </summary>
        public ICommand SaveAllCommand
        {
            get
            {
                if (_saveAllCommand == null)
                    _saveAllCommand = new RelayCommand<object>(
                        p =>
                        {
                            // Holds one result per changed template; templates with IsChanged
                            // false are not written.
                            List<bool> result = new List<bool>();

                            foreach (OneLevelTreeView oneLevelTreeView in TreeViewInfoList)
                            {
                                foreach (TwoLevelTreeView twoLevelTreeView in oneLevelTreeView.TwoLevelTreeViewList)
                                {
                                    foreach (CaseTemplateConfigModel info in twoLevelTreeView.ThreeLevelTreeViewList)
                                    {
                                        if (info.IsChanged)
                                        {
                                            result.Add(CaseTemplateConfigHelper.UpdateOrInsert(info));
                                        }
                                    }
                                }
                            }

                            // An empty list also passes, so the success prompt shows even when
                            // nothing changed. If any save failed, no prompt appears at all.
                            if (!result.Contains(false))
                            {
                                AppPromptHelper.PromptSaveSuccessfully();
                            }

                            // The rebuild runs whether or not every save succeeded. It replaces
                            // all nodes with what the database now holds, so edits that failed to
                            // save are not kept, and the first node is selected again.
                            InitDataSource();
                        }
                        );
                return _saveAllCommand;
            }
        }
        #endregion
    }
}
