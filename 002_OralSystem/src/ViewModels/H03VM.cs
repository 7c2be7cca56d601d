/*
 * Internal class with only an empty constructor, no base class and no state.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace OralSystem.ViewModels
{
    class H03VM
    {
        public H03VM()
        { }

    }
}
