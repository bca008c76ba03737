// Stand-in for Xamarin.Forms (not served here): the alerts, action sheets and prompts the phone shows until the user answers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Platform.Phone
{
    public enum PhoneDialogKind
    {
        Alert,
        ActionSheet,
        Prompt
    }

    public sealed partial class PhoneDialog
    {
        static readonly List<PhoneDialog> Pending = new List<PhoneDialog>();
        readonly TaskCompletionSource<string> _answer = new TaskCompletionSource<string>();

        PhoneDialog()
        {
        }

        public PhoneDialogKind Kind { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public string Cancel { get; private set; }
        // The accept button of an alert or prompt, the destruction button of an action sheet.
        public string Accept { get; private set; }
        public IReadOnlyList<string> Buttons { get; private set; }
        public string Placeholder { get; private set; }
        public string InitialValue { get; private set; }
        public int MaxLength { get; private set; }

        // The dialog on top, if any (dialogs shown while another is open wait behind it).
        public static PhoneDialog Current
        {
            get
            {
                lock (Pending)
                    return Pending.LastOrDefault();
            }
        }

        public static IReadOnlyList<PhoneDialog> All
        {
            get
            {
                lock (Pending)
                    return Pending.ToList();
            }
        }

        // Every button the user can press, in screen order.
        public IEnumerable<string> Choices
        {
            get
            {
                if (Kind == PhoneDialogKind.ActionSheet)
                {
                    foreach (var b in Buttons ?? new string[0])
                        yield return b;
                    if (Accept != null)
                        yield return Accept;
                    if (Cancel != null)
                        yield return Cancel;
                    yield break;
                }
                if (Cancel != null)
                    yield return Cancel;
                if (Accept != null)
                    yield return Accept;
            }
        }

        internal static Task<string> Show(PhoneDialogKind kind, string title, string message, string cancel, string accept, string[] buttons,
            string placeholder = null, string initialValue = null, int maxLength = -1)
        {
            var dialog = new PhoneDialog
            {
                Kind = kind,
                Title = title,
                Message = message,
                Cancel = cancel,
                Accept = accept,
                Buttons = buttons?.Where(b => b != null).ToList() ?? new List<string>(),
                Placeholder = placeholder,
                InitialValue = initialValue,
                MaxLength = maxLength
            };
            lock (Pending)
                Pending.Add(dialog);
            Internals.MainThreadDispatcher.NoteActivity();
            return dialog._answer.Task;
        }

        // Presses a button (alert, action sheet) or, for a prompt, enters text and accepts it; the prompt's cancel button cancels.
        public void Answer(string answer)
        {
            lock (Pending)
            {
                if (!Pending.Remove(this))
                    throw new InvalidOperationException("This dialog is already closed.");
            }
            string result;
            // For a prompt, an answer equal to the cancel caption counts as pressing cancel and
            // gives null. In Xamarin.Forms the text field and the cancel button are separate, so
            // typing the cancel caption and accepting returns that text.
            if (Kind == PhoneDialogKind.Prompt)
                result = answer == Cancel ? null : (MaxLength >= 0 && answer?.Length > MaxLength ? answer.Substring(0, MaxLength) : answer);
            else
            {
                var choice = Choices.FirstOrDefault(c => string.Equals(c, answer, StringComparison.OrdinalIgnoreCase));
                if (choice == null)
                {
                    lock (Pending)
                        Pending.Add(this);
                    throw new ArgumentException($"The dialog has no button \"{answer}\"; it has: {string.Join(", ", Choices)}");
                }
                result = choice;
            }
            Internals.MainThreadDispatcher.Post(() => _answer.TrySetResult(result));
        }

        internal static void Reset()
        {
            lock (Pending)
                Pending.Clear();
        }
    }
}
