namespace Guillotine.Services
{
    // The platform's soft-keyboard helper, registered with DependencyService.
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
