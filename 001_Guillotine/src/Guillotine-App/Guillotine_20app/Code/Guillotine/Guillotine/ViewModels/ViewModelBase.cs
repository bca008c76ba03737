using MvvmHelpers;

namespace Guillotine.ViewModels
{
    public class ViewModelBase : BaseViewModel
    {
        public ViewModelBase()
        {
        }
    }
}
