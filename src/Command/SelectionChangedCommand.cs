/*
 * Routes a Selector's SelectionChanged event to a bound ICommand through an attached "Bind"
 * property, and hands the command the added and removed items as typed lists. Setting the property
 * on a Selector hooks its event. On each event, the handler looks up the command bound at that
 * moment and calls Execute with the event args. The generic class is the command meant for
 * binding: it turns those args into two List<T> and passes them to its action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace BackupTool.Command
{
    public class SelectionChangedCommand<T> : ICommand
    {
        // Field
        private readonly Action<List<T>, List<T>> action;

        public SelectionChangedCommand(Action<List<T>, List<T>> action)
        {
            this.action = action;
        }

        #region ICommand メンバー

        /// <summary>
        /// A parameter that is not SelectionChangedEventArgs is ignored. Every added or removed
        /// item is cast to T, so an item of another type makes the cast throw before the action
        /// runs.
        /// </summary>
        public void Execute(object parameter)
        {
            SelectionChangedEventArgs e = parameter as SelectionChangedEventArgs;
            if (e == null) return;

            List<T> addedItem = e.AddedItems.Cast<object>().Select(item => (T)item).ToList();
            List<T> removedItem = e.RemovedItems.Cast<object>().Select(item => (T)item).ToList();

            this.action(addedItem, removedItem);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        #endregion
    }

    public static class SelectionChangedCommand
    {
        public static DependencyProperty BindProperty = DependencyProperty.RegisterAttached(
            "Bind", typeof(ICommand), typeof(SelectionChangedCommand),
            new PropertyMetadata(AttachCommand));

        public static void SetBind(DependencyObject d, ICommand command)
        {
            d.SetValue(BindProperty, command);
        }

        /// <summary>
        /// Changing the bound value from one command to another removes the handler and adds it
        /// again, so it stays attached exactly once. Setting null only removes it, and targets that
        /// are not Selectors are skipped.
        /// </summary>
        private static void AttachCommand(DependencyObject d,
                                        DependencyPropertyChangedEventArgs e)
        {
            Selector uiElement = d as Selector;
            if (uiElement == null) return;

            ICommand oldCommand = e.OldValue as ICommand;
            ICommand newCommand = e.NewValue as ICommand;

            // One handler is attached while a command is bound; it runs the command bound now.
            if (oldCommand != null) uiElement.SelectionChanged -= ExecuteBoundCommand;
            if (newCommand != null) uiElement.SelectionChanged += ExecuteBoundCommand;
        }

        private static void ExecuteBoundCommand(object sender, SelectionChangedEventArgs e)
        {
            ((ICommand)((Selector)sender).GetValue(BindProperty)).Execute(e);
        }
    }
}
