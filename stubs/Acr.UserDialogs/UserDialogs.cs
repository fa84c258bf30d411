// Stand-in for Acr.UserDialogs (not served by any registry here): the members the app calls. Headless: an alert is recorded and completes at once.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Gradient,
        Clear,
        None
    }

    public interface IProgressDialog : IDisposable
    {
    }

    public interface IUserDialogs
    {
        void ShowLoading(string title = null, MaskType? maskType = null);
        void HideLoading();
        IProgressDialog Loading(string title = null);
        void Alert(string message, string title = null, string okText = null);
        Task AlertAsync(string message, string title = null, string okText = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new HeadlessUserDialogs();

        /// <summary>The Android head calls this with its activity; headless dialogs need none.</summary>
        public static void Init(object activity)
        {
        }
    }

    /// <summary>Keeps what a user would see: whether the loading overlay is up, and the alerts shown ("title: message").</summary>
    public class HeadlessUserDialogs : IUserDialogs, IProgressDialog
    {
        public bool IsLoading { get; private set; }

        public List<string> Alerts { get; } = new List<string>();

        public void ShowLoading(string title = null, MaskType? maskType = null) => IsLoading = true;

        public void HideLoading() => IsLoading = false;

        public IProgressDialog Loading(string title = null)
        {
            ShowLoading(title);
            return this;
        }

        public void Dispose() => HideLoading();

        public void Alert(string message, string title = null, string okText = null)
        {
            lock (Alerts)
            {
                Alerts.Add(string.IsNullOrEmpty(title) ? message : title + ": " + message);
            }
        }

        public Task AlertAsync(string message, string title = null, string okText = null)
        {
            Alert(message, title, okText);
            return Task.CompletedTask;
        }
    }
}
