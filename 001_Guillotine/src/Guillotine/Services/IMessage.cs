namespace Guillotine.Services
{
    // The toast service each platform registers with DependencyService.
    public interface IMessage
    {
        void LongAlert(string message);
        void ShortAlert(string message);
        void LongAlertTop(string message);
        void ShortAlertTop(string message);
    }
}
