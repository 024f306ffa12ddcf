using System.Windows.Controls.Primitives;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Windows.Controls;
namespace Restore.Command {
    //One class for any type of object. Make the class reusable. 
    public static class SelectionChangedCommand
    {
        //
        //RegisteredAttached method to register dependance property in order to pass (by value) command object from
        //XAML Selector with command parameter and bind the command to Selector.SelectionChanged event
        //therefore master view models can be passed to the command
        //
        public static DependencyProperty BindProperty =
            DependencyProperty.RegisterAttached(
                "Bind",
                typeof(ICommand),
                typeof(SelectionChangedCommand),
                new PropertyMetadata(AttachCommand));

        /// <summary>
        /// Accepts any DependencyObject, but only a Selector gets a handler.
        /// </summary>
        public static void SetBind(DependencyObject d, ICommand command)
        {
            d.SetValue(BindProperty, command);
        }


        //Private callback to AttachCommand binding for DependencyProperty
        private static void AttachCommand(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //Get the object on which we have declared dependancyProperty
            var selector = d as Selector;
            // On anything other than a Selector the command is stored but never run.
            if (selector == null) return;

            var newCommand = e.NewValue as ICommand;

            // One handler while a command is set, none once it is cleared; the handler runs
            // whichever command is set now.
            selector.SelectionChanged -= OnSelectionChanged;
            if (newCommand != null) selector.SelectionChanged += OnSelectionChanged;
        }

        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            ((ICommand)((Selector)sender).GetValue(BindProperty)).Execute(args);
        }

    }
}
