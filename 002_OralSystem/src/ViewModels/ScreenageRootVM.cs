/*
 * Shows the current patient's images, with upload and delete. Every reload goes through the
 * messenger: InitDataSource only sends the screenage Init message, and the handler registered in
 * the constructor answers it by fetching the image list. Any other Init recipient reloads as well.
 * A patient change, a treatment selection change and a successful delete each call InitDataSource.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using MVVM.Commands;
using OralSystem.Helpers;
using OralSystem.Models;
using GalaSoft.MvvmLight.Messaging;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 齿科筛查视图模型: the current patient's images, with upload and delete.
    /// </summary>
    public class ScreenageRootVM : WorkspaceViewModel
    {

        public ScreenageRootVM()
        {
            // Init (sent here and when an upload has finished) and a change of patient or visit
            // reload the list.
            Messenger.Default.Register<object>(this, AppMessageHelper.ScreenageMessageTypes.Init, p => ImageList = ScreenageHelper.GetDataListFromDB_Detail());
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient, p => InitDataSource());
            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed, p => InitDataSource());
            // Runs after the three registrations, because the Init message it sends reaches only
            // handlers already registered. Calling it earlier would leave ImageList null.
            InitDataSource();
        }

        /// <summary>
        /// Stays null until the first Init message is handled, and is then replaced as a whole on
        /// each reload.
        /// </summary>
        private ObservableCollection<ScreenageModel> imageList;
        /// <summary>
        /// 当前患者的影像
        /// </summary>
        public ObservableCollection<ScreenageModel> ImageList
        {
            get { return imageList; }
            set
            {
                imageList = value;
                OnPropertyChanged("ImageList");
            }
        }

        /// <summary>
        /// 选中的影像
        /// </summary>
        public ScreenageModel SelectedImage { get; set; }

        private DelegateCommand uploadCommand;
        /// <summary>
        /// 上传影像命令 (as the avatar: the list reloads once the upload has finished)
        /// </summary>
        public ICommand UploadCommand
        {
            get
            {
                if (uploadCommand == null)
                    uploadCommand = new DelegateCommand(() =>
                    {
                        try
                        {
                            // A null dialog or a cancel does nothing.
                            System.Windows.Forms.OpenFileDialog openFileDialog = OpenFileDialogHelper.OpenImageDialog();
                            if (openFileDialog != null && openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                            {
                                // Passes the full path, the bare file name and a category label;
                                // the command itself does not reload the list.
                                ScreenageHelper.UploadScreenage(openFileDialog.FileName, openFileDialog.SafeFileName, "影像");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors are only logged, and no prompt is shown.
                            LogHelper.CreateLog("上传影像出错", ex);
                        }
                    });
                return uploadCommand;
            }
        }

        private DelegateCommand deleteCommand;
        /// <summary>
        /// 删除影像命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get
            {
                if (deleteCommand == null)
                    deleteCommand = new DelegateCommand(() =>
                    {
                        // With no selection, only a prompt is shown.
                        if (SelectedImage == null)
                        {
                            AppPromptHelper.PromptDeleteNull();
                        }
                        else if (AppPromptHelper.PromptWithReturn_delete() && ScreenageHelper.Delete(SelectedImage.ImagePath))
                        {
                            // Reached only when the user confirms and Delete, called with the
                            // image path, returns true. If the user declines, the && stops Delete
                            // from being called at all.
                            InitDataSource();
                        }
                    });
                return deleteCommand;
            }
        }

        private void InitDataSource()
        {
            // The payload is null; the handlers ignore it.
            Messenger.Default.Send<object>(null, AppMessageHelper.ScreenageMessageTypes.Init);
        }


    }
}
