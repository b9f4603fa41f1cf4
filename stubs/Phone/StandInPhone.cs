// The stand-in phone: like Android, it creates MainActivity with an Intent holding the optional
// extras idContentType idContent idLocation and calls OnCreate and OnResume, then OnNewIntent on
// `notify` and OnKeyUp(Back) on `back`. It prints the page on top after each command and whenever
// the screen changes, and reads commands line by line:
//   tap N | type N text | pick N i | toggle N | back | menu | notify t c l | quit
// Alerts and action sheets (the pages' DisplayAlert/DisplayActionSheet, AlertDialog.Builder)
// print with their buttons and take the next line as the answer (its number or its text).
// Settings: --storage DIR (or PHONE_STORAGE) is the phone's storage folder; --position LAT,LON
// (or PHONE_POSITION) is the device's position; --apps SCHEME,... (or PHONE_APPS) the link schemes
// of apps installed on it (e.g. waze), besides the browser, store, dialer and mail.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android;
using Android.Content;
using Android.Views;
using DalviDex.Cross.Droid;
using Plugin.Geolocator;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace DalviDex.Phone
{
    public sealed class StandInPhone : IPhoneScreen
    {
        #region Private Members

        private sealed class PendingDialog
        {
            public string Title;
            public string Message;
            public string[] Buttons;
            public Action<int> Answer;
        }

        private readonly TextWriter output;
        private readonly UiThread ui = new UiThread();
        private readonly ScreenReader reader = new ScreenReader();
        private readonly Queue<PendingDialog> dialogs = new Queue<PendingDialog>();
        private readonly object subscriber = new object();
        private readonly string[] extras = new string[3];
        private readonly string storage;
        private readonly Plugin.Geolocator.Abstractions.Position position;
        private MainActivity activity;
        private string progress;
        private string lastScreen;
        private bool forcePrint;
        private bool exited;
        private int exitCode;

        #endregion

        #region Public

        /// <summary>The phone that runs now (one at a time in a process).</summary>
        public static StandInPhone Current { get; private set; }

        /// <summary>The phone's storage folder: files, database, preferences.</summary>
        public string Storage
        {
            get { return storage; }
        }

        /// <summary>The link schemes of the apps installed on the phone (--apps).</summary>
        public string[] Apps { get; private set; }

        /// <summary>Runs a phone until `quit`, the end of input or the app ending; returns the exit code.</summary>
        public static int Run(TextReader input, TextWriter output, params string[] args)
        {
            return new StandInPhone(output, args).Run(input);
        }

        #endregion

        #region Start

        private StandInPhone(TextWriter output, string[] args)
        {
            this.output = output;
            string storageArg = null, positionArg = null, appsArg = null;
            int extra = 0;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--storage" && i + 1 < args.Length)
                    storageArg = args[++i];
                else if (args[i] == "--position" && i + 1 < args.Length)
                    positionArg = args[++i];
                else if (args[i] == "--apps" && i + 1 < args.Length)
                    appsArg = args[++i];
                else if (extra < extras.Length)
                    extras[extra++] = args[i];
            }
            storage = Path.GetFullPath(storageArg ?? Environment.GetEnvironmentVariable("PHONE_STORAGE") ?? Path.Combine(Path.GetTempPath(), "dalvidex-phone"));
            position = ParsePosition(positionArg ?? Environment.GetEnvironmentVariable("PHONE_POSITION"));
            Apps = (appsArg ?? Environment.GetEnvironmentVariable("PHONE_APPS") ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static Plugin.Geolocator.Abstractions.Position ParsePosition(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var parts = text.Split(',');
            return new Plugin.Geolocator.Abstractions.Position(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture));
        }

        private int Run(TextReader input)
        {
            Current = this;
            Directory.CreateDirectory(storage);
            // The app's preferences (SettingsService) live under LocalApplicationData, which is the
            // phone's storage folder here.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", storage);
            GeolocatorImplementation.CurrentPosition = position;
            Host.Screen = this;
            Host.UiThread = ui;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, alert) => ui.Post(() => OnAlert(alert)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, sheet) => ui.Post(() => OnActionSheet(sheet)));

            ui.Post(Start);
            var inputThread = new Thread(() =>
            {
                string line;
                while ((line = input.ReadLine()) != null)
                {
                    var command = line;
                    ui.Post(() => OnLine(command));
                }
                ui.Post(Quit);
            }) { IsBackground = true, Name = "phone input" };
            inputThread.Start();

            using (new Timer(_ => ui.Post(Refresh), null, 250, 250))
            {
                ui.Run(Refresh, OnError);
            }

            MessagingCenter.Unsubscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName);
            MessagingCenter.Unsubscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName);
            Host.Screen = null;
            Host.UiThread = null;
            Current = null;
            return exitCode;
        }

        /// <summary>What Android does for a launch: the activity with its intent, OnCreate, OnResume.</summary>
        private void Start()
        {
            Write(">> teléfono: almacenamiento " + storage);
            try
            {
                activity = new MainActivity();
                activity.Intent = NewIntent(extras[0], extras[1], extras[2]);
                activity.PerformCreate(null);
                activity.PerformResume();
            }
            catch (Exception ex)
            {
                OnError(ex);
                exitCode = 1;
                End();
            }
            forcePrint = true;
        }

        private static Intent NewIntent(string contentType, string content, string location)
        {
            var intent = new Intent();
            if (contentType != null)
                intent.PutExtra("idContentType", contentType);
            if (content != null)
                intent.PutExtra("idContent", content);
            if (location != null)
                intent.PutExtra("idLocation", location);
            return intent;
        }

        #endregion

        #region Commands

        private void OnLine(string line)
        {
            if (exited)
                return;
            // Refreshes run only when no work waits, so work that ran since the last one (a list
            // refilled with new items) may have replaced what the numbers point at: read the
            // screen again first, so the line reaches what is on screen now.
            Refresh();
            Write("> " + line);
            forcePrint = true;
            if (dialogs.Count > 0)
            {
                AnswerDialog(line.Trim());
                return;
            }

            var parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0)
                return;
            switch (parts[0])
            {
                case "tap":
                    Element(parts, 2)?.Tap?.Invoke();
                    break;
                case "type":
                    Element(parts, 2)?.Type?.Invoke(parts.Length > 2 ? parts[2] : string.Empty);
                    break;
                case "pick":
                    var toPick = Element(parts, 3);
                    if (toPick != null)
                        toPick.Pick?.Invoke(int.Parse(parts[2], CultureInfo.InvariantCulture));
                    break;
                case "toggle":
                    Element(parts, 2)?.Toggle?.Invoke();
                    break;
                case "back":
                    activity.OnKeyUp(Keycode.Back, new KeyEvent(KeyEventActions.Up, Keycode.Back));
                    break;
                case "menu":
                    ToggleMenu();
                    break;
                case "notify":
                    var ids = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    activity.PerformNewIntent(NewIntent(ids.ElementAtOrDefault(1), ids.ElementAtOrDefault(2), ids.ElementAtOrDefault(3)));
                    break;
                case "quit":
                    Quit();
                    break;
                default:
                    Write("?? comandos: tap N | type N texto | pick N i | toggle N | back | menu | notify t c l | quit");
                    break;
            }
        }

        private ScreenElement Element(string[] parts, int count)
        {
            int number;
            if (parts.Length < count || !int.TryParse(parts[1], out number) || number < 1 || number > reader.Printed.Count)
            {
                Write("?? no hay elemento " + (parts.Length > 1 ? parts[1] : string.Empty));
                return null;
            }
            var element = reader.Printed[number - 1];
            if ((parts[0] == "tap" && element.Tap == null) || (parts[0] == "type" && element.Type == null) ||
                (parts[0] == "pick" && element.Pick == null) || (parts[0] == "toggle" && element.Toggle == null))
                Write("?? el elemento " + number + " no admite " + parts[0]);
            return element;
        }

        /// <summary>The hamburger button: opens or closes the side menu of the flyout page on screen.</summary>
        private void ToggleMenu()
        {
            var flyout = ScreenReader.Chain(Application.Current).OfType<FlyoutPage>().LastOrDefault();
            if (flyout == null)
                Write("?? no hay menú lateral");
            else
                flyout.IsPresented = !flyout.IsPresented;
        }

        private void Quit()
        {
            exitCode = 0;
            End();
        }

        #endregion

        #region Dialogs

        private void OnAlert(AlertArguments alert)
        {
            var buttons = alert.Accept != null ? new[] { alert.Accept, alert.Cancel } : new[] { alert.Cancel };
            dialogs.Enqueue(new PendingDialog
            {
                Title = alert.Title,
                Message = alert.Message,
                Buttons = buttons,
                Answer = i => alert.SetResult(alert.Accept != null && i == 0)
            });
        }

        private void OnActionSheet(ActionSheetArguments sheet)
        {
            var buttons = new List<string>();
            if (sheet.Destruction != null)
                buttons.Add(sheet.Destruction);
            buttons.AddRange(sheet.Buttons ?? Enumerable.Empty<string>());
            if (sheet.Cancel != null)
                buttons.Add(sheet.Cancel);
            dialogs.Enqueue(new PendingDialog
            {
                Title = sheet.Title,
                Buttons = buttons.ToArray(),
                Answer = i => sheet.SetResult(buttons[i])
            });
        }

        private void AnswerDialog(string answer)
        {
            var dialog = dialogs.Peek();
            int number;
            int index = int.TryParse(answer, out number) ? number - 1 :
                Array.FindIndex(dialog.Buttons, b => string.Equals(b, answer, StringComparison.OrdinalIgnoreCase));
            if (index < 0 || index >= dialog.Buttons.Length)
            {
                Write("?? responda con el número o el texto de un botón");
                return;
            }
            dialogs.Dequeue();
            dialog.Answer(index);
        }

        #endregion

        #region IPhoneScreen

        // On the UI thread the dialog shows or goes at once, as Android's does, so no screen
        // printed meanwhile shows a page whose load has begun without its progress.
        public void ShowProgress(string message)
        {
            if (ui.IsCurrent)
                progress = message ?? string.Empty;
            else
                ui.Post(() => progress = message ?? string.Empty);
        }

        public void HideProgress()
        {
            if (ui.IsCurrent)
                progress = null;
            else
                ui.Post(() => progress = null);
        }

        public void ShowAlert(string title, string message, string[] buttons, Action<int> answer)
        {
            ui.Post(() => dialogs.Enqueue(new PendingDialog { Title = title, Message = message, Buttons = buttons, Answer = answer }));
        }

        public void Report(string text)
        {
            Write(">> " + text);
        }

        public void Exit()
        {
            ui.Post(() =>
            {
                Write(">> la aplicación se cerró");
                exitCode = 0;
                End();
            });
        }

        #endregion

        #region Screen

        private void Refresh()
        {
            if (exited)
                return;
            string text;
            try
            {
                if (dialogs.Count > 0)
                {
                    var dialog = dialogs.Peek();
                    text = reader.RenderDialog(dialog.Title, dialog.Message, dialog.Buttons);
                }
                else
                {
                    text = reader.RenderPage(Application.Current, progress);
                }
            }
            catch (InvalidOperationException)
            {
                // A list changed while it was read; the next refresh reads it again.
                return;
            }
            if (text == null)
                return;
            // The same text can stand for new elements (a list refilled with new items): the numbers
            // keep pointing at what is on screen now.
            reader.Commit();
            if (!forcePrint && text == lastScreen)
                return;
            forcePrint = false;
            lastScreen = text;
            Write(text);
        }

        private void OnError(Exception ex)
        {
            Write("!! " + ex.GetType().FullName + ": " + ex.Message);
            Console.Error.WriteLine(ex);
        }

        private void End()
        {
            if (exited)
                return;
            exited = true;
            output.Flush();
            ui.Complete();
        }

        private void Write(string text)
        {
            lock (output)
            {
                output.WriteLine(text);
                output.Flush();
            }
        }

        #endregion
    }
}
