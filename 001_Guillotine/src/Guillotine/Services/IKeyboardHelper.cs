namespace Guillotine.Services
{
    // Declared nowhere in the first commit: the platform's soft-keyboard helper, registered with DependencyService.
    public interface IKeyboardHelper
    {
        void HideKeyboard();
    }
}
