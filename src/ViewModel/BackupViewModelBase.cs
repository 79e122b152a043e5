using System.ComponentModel;

namespace BackupTool.ViewModel
{
    public class BackupViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Returns false when this object has no property with the given name, using
        /// TypeDescriptor.
        /// </summary>
        public bool VerifyPropertyName(string propertyName)
        {

            // This code sample uses the 'GetProperties' method in the 'TypeDescriptor' class to 
            // verify the property name.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                return false;
            }
            return true;
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Verify that the property name matches a real, public, instance property on this object.
            if (!VerifyPropertyName(propertyName))
            {
                return;
            }
            if (null != PropertyChanged)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
    }
}
