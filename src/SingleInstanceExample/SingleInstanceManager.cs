/*
 * Entry point that lets only one copy of the tool run. The first launch takes its first argument
 * as the password, sets the role and runs the WPF App; each later launch hands over to that copy,
 * which raises its window.
 */
using System;
using Microsoft.VisualBasic.ApplicationServices;

namespace SingleInstanceExample
{
    public sealed class SingleInstanceManager : WindowsFormsApplicationBase
    {
        private string Password = string.Empty;

        [STAThread]
        public static void Main(string[] args)
        {
            // Only args[0] is used. With no arguments the password is empty, and App's role stays
            // empty.
            SingleInstanceManager manager = new SingleInstanceManager(args.Length > 0 ? args[0] : string.Empty);
            manager.Run(args);
        }

        public SingleInstanceManager(string arg)
        {
            this.IsSingleInstance = true;
            Password = arg;
        }

        public Restore.App Application { get; private set; }

        protected override bool OnStartup(StartupEventArgs e)
        {
            this.Application = new Restore.App();
            this.Application.SetRole(Password);
            this.Application.Run();
            // Returning false stops the base class from continuing its own startup. App.Run has
            // already returned by this point, because it blocks until the WPF app exits.
            return false;
        }

        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            // Bring the running tool to the front instead of opening another window.
            this.Application.Activate();
        }

    }
}
