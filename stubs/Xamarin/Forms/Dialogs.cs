// Stand-in for Xamarin.Forms (written for this project; no renderer): alerts, action sheets, prompts.
//
// Page.DisplayAlert / DisplayActionSheet / DisplayPromptAsync put a Dialog into Dialogs.Pending and return
// a task that completes when a host or test answers it:
//   Dialogs.Current                 the dialog on top of the screen (the newest), or null
//   Dialogs.Pending                 all open dialogs, oldest first
//   Dialogs.Opened                  raised when a dialog opens
//   dialog.Answer("OK")             press a button (alert: accept -> true, cancel -> false; action sheet:
//                                   the button's text); for a prompt, the text typed and then accept
//                                   (answering with the cancel button's text cancels: null)
//   dialog.Dismiss()                the back key: alert -> false, action sheet -> cancel text, prompt -> null
// The answer reaches the app through the UI thread queue (UiThread), so pump after answering.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public enum DialogKind { Alert, ActionSheet, Prompt }

    public sealed class Dialog
    {
        internal TaskCompletionSource<string> Completion { get; } =
            new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        internal Dialog(DialogKind kind, Page page, string title, string message, IReadOnlyList<string> buttons)
        {
            Kind = kind; Page = page; Title = title; Message = message; Buttons = buttons;
        }

        public DialogKind Kind { get; }
        public Page Page { get; }
        public string Title { get; }
        public string Message { get; }
        /// <summary>The buttons in screen order (alert: accept, cancel; sheet: destruction, buttons, cancel; prompt: accept, cancel).</summary>
        public IReadOnlyList<string> Buttons { get; }
        public string Accept { get; internal set; }
        public string Cancel { get; internal set; }
        public string Destruction { get; internal set; }
        public string Placeholder { get; internal set; }
        public string InitialValue { get; internal set; }
        public int MaxLength { get; internal set; } = -1;
        public Keyboard Keyboard { get; internal set; }
        public bool IsAnswered { get; private set; }

        /// <summary>Presses a button, or (prompt) types text and presses accept. Throws for a button the dialog lacks.</summary>
        public void Answer(string buttonOrText)
        {
            switch (Kind)
            {
                case DialogKind.Alert:
                    if (Accept == null) { Complete(Cancel); return; }
                    Complete(Match(buttonOrText) ?? throw NoSuchButton(buttonOrText));
                    return;
                case DialogKind.ActionSheet:
                    Complete(Match(buttonOrText) ?? throw NoSuchButton(buttonOrText));
                    return;
                default:
                    if (buttonOrText != null && Cancel != null && string.Equals(buttonOrText.Trim(), Cancel, StringComparison.OrdinalIgnoreCase))
                    {
                        Complete(null);
                        return;
                    }
                    var text = buttonOrText ?? "";
                    if (MaxLength >= 0 && text.Length > MaxLength) text = text.Substring(0, MaxLength);
                    Complete(text);
                    return;
            }
        }

        /// <summary>Closes the dialog without a button (the back key).</summary>
        public void Dismiss() => Complete(Kind == DialogKind.ActionSheet ? Cancel : Kind == DialogKind.Alert ? Cancel : null);

        string Match(string answer) =>
            Buttons.FirstOrDefault(b => string.Equals(b, answer?.Trim(), StringComparison.OrdinalIgnoreCase));

        ArgumentException NoSuchButton(string answer) =>
            new ArgumentException($"The dialog \"{Title}\" has no button \"{answer}\"; its buttons are: {string.Join(", ", Buttons.Select(b => "\"" + b + "\""))}");

        void Complete(string result)
        {
            if (IsAnswered) throw new InvalidOperationException("The dialog was already answered");
            IsAnswered = true;
            Dialogs.Close(this);
            UiThread.Post(() => Completion.SetResult(result));
        }

        public override string ToString() =>
            $"[{Kind}] {Title}: {Message} ({string.Join(" | ", Buttons)})";
    }

    public static class Dialogs
    {
        static readonly List<Dialog> _pending = new List<Dialog>();

        public static IReadOnlyList<Dialog> Pending { get { lock (_pending) return _pending.ToList(); } }

        public static Dialog Current { get { lock (_pending) return _pending.LastOrDefault(); } }

        public static event Action<Dialog> Opened;

        internal static Task<string> Open(Dialog dialog)
        {
            lock (_pending) _pending.Add(dialog);
            Opened?.Invoke(dialog);
            return dialog.Completion.Task;
        }

        internal static void Close(Dialog dialog)
        {
            lock (_pending) _pending.Remove(dialog);
        }

        /// <summary>Forgets open dialogs without answering them (between tests).</summary>
        public static void Clear()
        {
            lock (_pending) _pending.Clear();
        }
    }
}
