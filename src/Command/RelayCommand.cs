using System;
using System.Windows.Input;
namespace Restore.Command {
    /// <summary>
    /// Runs the action with the command parameter; the view model's buttons are bound to it.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Properties
        private readonly Action<object> action;
        #endregion 

        #region Constructor
        public RelayCommand(Action<object> action)
        {
            this.action = action;
        }
        #endregion 

        #region Method

        public void Execute(object parameter)
        {
            action(parameter);
        }

        public bool CanExecute(object parameter)
        {
            // Always executable: the view model enables and disables the buttons itself.
            return true;
        }

        public event EventHandler CanExecuteChanged;
        #endregion
    }
}
