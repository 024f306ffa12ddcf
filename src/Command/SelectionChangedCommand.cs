/*
 * Turns a selector's SelectionChanged event arguments into a typed callback. Execute splits the
 * event into added and removed items as lists of T and hands both to the action given at
 * construction.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Controls;
namespace Restore.Command {
    public class SelectionChangedCommand<T> : ICommand
    {
        #region Properties
        private readonly Action<List<T>, List<T>> action;
        #endregion 

        #region Constructor
        public SelectionChangedCommand(Action<List<T>, List<T>> action)
        {
            this.action = action;
        }
        #endregion 

        #region Method

        public void Execute(object parameter)
        {
            // Any other parameter, null included, returns without calling the action.
            SelectionChangedEventArgs eArgs = parameter as SelectionChangedEventArgs;
            if (eArgs == null)
                return;

            // Each item must be a T, or the cast throws before the action runs.
            List<T> addedItems = eArgs.AddedItems.Cast<object>().Select(item => (T)item).ToList();
            List<T> removedItems = eArgs.RemovedItems.Cast<object>().Select(item => (T)item).ToList();

            action(addedItems, removedItems);//Runs the command parameters
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;
        #endregion
    }
}
