/*
 * Common base for the view models, deriving from MvvmHelpers' BaseViewModel for Title, IsBusy and
 * SetProperty.
 */
using MvvmHelpers;

namespace Guillotine.ViewModels
{
    public partial class ViewModelBase : BaseViewModel
    {
        public ViewModelBase()
        {
        }
    }
}
