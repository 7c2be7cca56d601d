/*
 * Shows the current patient and their photo. It starts from PatientHelper.CurrentPatient, then
 * follows patient-change and treatment-selection messages sent through the MVVM Light messenger.
 * Both kinds of message run the same handler, which swaps SelectedPatient and reloads the photo
 * through PatientHelper.GetImagePath. So the photo follows the helper's state rather than the
 * patient object passed in. Any failure while building the photo falls back to a bundled default
 * image. The edit command uploads a chosen file and shows it at once.
 */
using System;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using OralSystem.Models;
using GalaSoft.MvvmLight.Command;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Messaging;
using OralSystem.Helpers;

namespace OralSystem.ViewModels
{
    /// <summary>
    /// 患者的基本信息 备注：删除患者以后，病例信息中没有了基本信息，需要重新选中病例信息才行
    /// </summary>
    public class PatientInfoVM : WorkspaceViewModel
    {
        #region 构造函数
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public PatientInfoVM()
        {
            this.SelectedPatient = PatientHelper.CurrentPatient;
            this.SetPatientImage();
            this.SetMessage();
        }
        #endregion
        #endregion

        #region 属性
        #region 图像路径
        /// <summary>
        /// Starts with the default picture, so the binding has an image before SetPatientImage
        /// runs.
        /// </summary>
        private BitmapImage _imagePath = new BitmapImage(new Uri("/Images/Menu/moren.png", UriKind.Relative));
        /// <summary>
        /// 图像路径
        /// </summary>
        public BitmapImage ImagePath
        {
            get { return _imagePath; }
            set
            {
                this._imagePath = value;
                base.OnPropertyChanged("ImagePath");
            }
        }
        #endregion

        #region 当前选中的患者信息
        private PatientModel selectedPatient;
        /// <summary>
        /// 当前选中的患者信息
        /// </summary>
        public PatientModel SelectedPatient
        {
            get { return selectedPatient; }
            set
            {
                // The change is raised only when a different reference is assigned. Re-sending the
                // same patient object still reloads the photo, because the handler calls
                // SetPatientImage regardless.
                if (selectedPatient != value)
                {
                    this.selectedPatient = value;
                    OnPropertyChanged("SelectedPatient");
                }
            }
        }
        #endregion

        #region 编辑影像命令
        private MVVM.Commands.DelegateCommand editImageCommand;
        /// <summary>
        /// 编辑影像命令
        /// </summary>
        public ICommand EditImageCommand
        {
            get
            {
                // Created on first read and reused on every later read.
                if (this.editImageCommand == null)
                    this.editImageCommand = new MVVM.Commands.DelegateCommand(() =>
                    {
                        // Nothing below runs unless the helper grants one of the two
                        // avatar-editing rights.
                        if (AuthorityHelper.ValidateAllOrSpecified("编辑所有患者头像", "编辑指定医生的患者头像"))
                        {
                            try
                            {
                                // 添加影像
                                System.Windows.Forms.OpenFileDialog openFileDialog = OpenFileDialogHelper.OpenImageDialog();
                                // A null dialog from the helper skips the upload silently.
                                if (openFileDialog != null)
                                {
                                    if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                    {
                                        string fileName = openFileDialog.FileName;
                                        // The upload runs before the preview is replaced, so if it
                                        // throws, the exception is logged and the old photo stays.
                                        ScreenageHelper.UploadScreenage(fileName, openFileDialog.SafeFileName, "头像");
                                        // The preview is built from the local file path as an
                                        // absolute Uri, not from whatever the upload stored.
                                        this.ImagePath = new BitmapImage(new Uri(fileName));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                LogHelper.CreateLog("处理患者的影像出错", ex);
                            }
                        }

                    });
                return this.editImageCommand;
            }
        }
        #endregion
        #endregion

        // 私有函数
        #region 设置消息的处理机制
        /// <summary>
        /// 设置消息的处理机制
        /// </summary>
        private void SetMessage()
        {
            // Each handler is registered with this object as recipient plus a token, so only
            // messages sent with the same token reach it. Payloads that are not PatientModel, null
            // included, are ignored.
            Messenger.Default.Register<object>(this, AppMessageHelper.PatientMessageTypes.ChangePatient,
                p =>
                {
                    if (p is PatientModel)
                    {
                        this.ChangedSelectPatientOrTreatment(p as PatientModel);
                    }
                });

            Messenger.Default.Register<object>(this, AppMessageHelper.TreatmentInfoMessageTypes.SelectChangeed,
             p =>
             {
                 if (p is PatientModel)
                 {
                     this.ChangedSelectPatientOrTreatment(p as PatientModel);
                 }
             });
        }
        #endregion
        #region 改变患者或病例选中状态时操作
        /// <summary>
        /// 改变患者或病例选中状态时操作
        /// </summary>
        /// <param name="p"></param>
        private void ChangedSelectPatientOrTreatment(PatientModel p)
        {
            this.SelectedPatient = p;
            this.SetPatientImage();
        }
        #endregion

        #region 设置患者影像信息
        /// <summary>
        /// 设置患者影像信息
        /// </summary>
        private void SetPatientImage()
        {
            try
            {
                // new Uri(string) needs an absolute path, so a relative, empty or null value from
                // GetImagePath throws and ends in the fallback.
                this.ImagePath = new BitmapImage(new Uri(PatientHelper.GetImagePath()));
            }
            catch (Exception)
            {
                // Any exception, not only a malformed path, resets the photo to the bundled
                // default.
                this.ImagePath = new BitmapImage(new Uri("/Images/Menu/moren.png", UriKind.Relative));
            }
        }
        #endregion
    }
}
