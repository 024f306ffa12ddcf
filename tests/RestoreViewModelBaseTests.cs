/*
 * Checks that a view model raises a change notice for a real property name and for empty or null
 * (which mean all properties), but none for a near-miss name.
 */
using System.Collections.Generic;
using Restore.ViewModel;
using Xunit;

namespace Restore.Tests
{
    /// <summary>
    /// The change notices that every label, flag and list of the window is refreshed by.
    /// </summary>
    public class RestoreViewModelBaseTests
    {
        /// <summary>
        /// Opens the protected OnPropertyChanged so the test can raise notices by name.
        /// </summary>
        private class Labels : RestoreViewModelBase
        {
            public string Setting { get; set; }

            public void Raise(string propertyName)
            {
                OnPropertyChanged(propertyName);
            }
        }

        [Fact]
        public void NoticesReachTheViewForAPropertyOrForAll()
        {
            var labels = new Labels();
            var raised = new List<string>();
            labels.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            labels.Raise("Setting");
            // Differs from Setting only in case, so no notice is expected.
            labels.Raise("setting");
            labels.Raise(string.Empty);
            labels.Raise(null);

            Assert.Equal(new[] { "Setting", string.Empty, null }, raised);
        }
    }
}
