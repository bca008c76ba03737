namespace Guillotine.Services
{
    // Declared nowhere in the first commit: the toast service each platform registers with DependencyService.
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
        void LongAlertTop(string message);
        void ShortAlertTop(string message);
    }
}
