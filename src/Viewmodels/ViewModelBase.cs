/*
 * Base for window view models: Prism change notification for Title, a close command that raises
 * CloseRequested for the window owner to act on, and the initial size that ContentWindow reads.
 */
using Prism.Commands;
using Prism.Mvvm;

using System;
using System.Windows.Input;

namespace Evleria.Quavolio.SearchPlugin.Viewmodels
{
    public abstract class ViewModelBase : BindableBase
    {
        private DelegateCommand commandClose;
        protected string title;
        protected static int startWidth = 600;
        protected static int startHeight = 1024;

        public string Title
        {
            get => this.title;
            set => SetProperty(ref title, value);
        }

        /// <summary>
        /// The command is built on first access; its CanExecute calls CanClose, which subclasses
        /// may override to block closing.
        /// </summary>
        public ICommand CommandClose =>
            commandClose ?? (commandClose = new DelegateCommand(() => { OnCloseRequested(); }, () => CanClose()));

        public event EventHandler<EventArgs> CloseRequested;

        protected virtual void OnCloseRequested(EventArgs e)
        {
            CloseRequested?.Invoke(this, e);
        }

        protected virtual void OnCloseRequested()
        {
            OnCloseRequested(new EventArgs());
        }

        protected virtual bool CanClose() => true;

        /// <summary>
        /// Width and Height raise no change notification, so they must be set before the view model
        /// becomes a DataContext. They start at 600 by 1024 unless a derived constructor changes
        /// them.
        /// </summary>
        public int Width { get; set; } = startWidth;

        public int Height { get; set; } = startHeight;

    }
}
