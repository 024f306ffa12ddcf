using System.ComponentModel;
namespace Restore.ViewModel
{
    /// <summary>
    /// Base class for all ViewModel classes in the application.
    /// It provides support for property change notifications.
    /// </summary>
    public class RestoreViewModelBase : INotifyPropertyChanged
    {
        #region Debugging Aides
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised when a property on this object has a new value.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns whether this object has a public property
        /// with the specified name.
        /// </summary>
        public bool VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                // No exception is thrown for an unknown name; the caller just gets false.
                return false;            
            }
             return true;
        }
        #endregion // Debugging Aides
        #region Public Helpers
        /// <summary>
        /// Raises this object's PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">The property that has a new value.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A null or empty name says that all properties changed. Any other name that is not a
            // public property of this object raises no event at all, so a misspelt name fails
            // silently.
            if (!string.IsNullOrEmpty(propertyName) && !this.VerifyPropertyName(propertyName))
                return;
            // Checking for null first avoids calling the event when nothing is subscribed.
            if (PropertyChanged != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        #endregion // Public Helpers
        #endregion // INotifyPropertyChanged Members
    }
}
