/*
 * Builds a fixed list of five ReturnInfo records in the constructor and exposes it through
 * ReturnInfoLists. No data is read from or written to anywhere else, so every instance starts with
 * the same rows.
 */
using System;
using OralSystem.Models;
using System.Collections.ObjectModel;

namespace OralSystem.ViewModels
{
    public class ReturnDataGridVM : WorkspaceViewModel
    {
        public ReturnDataGridVM()
        {
            ReturnInfoLists = new ObservableCollection<ReturnInfo> ();
            // Two entries have State "已回访" and three have "未访", and all share the other text
            // values. Both timestamps call DateTime.Now as each item is built, so every row shows
            // when the view model was created rather than any stored visit time.
            ReturnInfoLists.Add(new ReturnInfo()
              {
                  State="已回访",
                  Name="张三",
                  ReturnTime = DateTime.Now,
                  Content = "根管后一天回访",
                  Result="无不适",
                  Doctor="赵医生",
                  VisitDate= DateTime.Now,
              });
            ReturnInfoLists.Add(new ReturnInfo() 
            {
                State = "已回访",
                Name = "张三",
                ReturnTime = DateTime.Now,
                Content = "根管后一天回访",
                Result = "无不适",
                Doctor = "赵医生",
                VisitDate = DateTime.Now,
            });
            ReturnInfoLists.Add(new ReturnInfo()
            {
                State = "未访",
                Name = "张三",
                ReturnTime = DateTime.Now,
                Content = "根管第三天回访",
                Result = "无不适",
                Doctor = "赵医生",
                VisitDate = DateTime.Now,
            });
            ReturnInfoLists.Add(new ReturnInfo()
            {
                State = "未访",
                Name = "张三",
                ReturnTime = DateTime.Now,
                Content = "根管第三天回访",
                Result = "无不适",
                Doctor = "赵医生",
                VisitDate = DateTime.Now,
            });
            ReturnInfoLists.Add(new ReturnInfo()
            {
                State = "未访",
                Name = "张三",
                ReturnTime = DateTime.Now,
                Content = "根管第三天回访",
                Result = "无不适",
                Doctor = "赵医生",
                VisitDate = DateTime.Now,
            });




        }
        /// <summary>
        /// The private setter fixes which collection instance is used after construction, but its
        /// items can still change, and ObservableCollection notifies bound views of each change.
        /// </summary>
        public ObservableCollection<ReturnInfo> ReturnInfoLists { private set; get; }
    }
}
