/*
 * Switches one Content area among four child view models by Index: 0 gives K01VM, 1 gives K02VM, 2
 * gives K03VM and 3 gives K04VM. The constructor sets Index to 0, so K01VM shows first.
 */
using System;

namespace OralSystem.ViewModels
{
    public class KufangVM : WorkspaceViewModel
    {
        public KufangVM()
        {
            Index = 0;
        }
        private WorkspaceViewModel content;

        public WorkspaceViewModel Content
        {
            get { return content; }
            set
            {
                // The reference check skips the notification when the same instance is assigned
                // again.
                if (content == value) return;
                content = value;
                OnPropertyChanged("Content");
            }
        }


        int index;

        public int Index
        {
            get { return index; }
            // There is no equality check here. Assigning the current index still raises Index and
            // builds a new child, so the previous child's state is dropped. Values outside 0 to 3
            // change Index but keep the previous Content.
            set
            {
                index = value;
                OnPropertyChanged("Index");
                switch (Index)
                {
                    case 0:
                        Content = new K01VM();
                        break;
                    case 1:
                        Content = new K02VM();
                        break;
                    case 2:
                        Content = new K03VM();
                        break;
                    case 3:
                        Content = new K04VM();
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
