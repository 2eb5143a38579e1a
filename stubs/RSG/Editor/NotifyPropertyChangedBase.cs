// Stand-in for the maker's RSG.Editor.NotifyPropertyChangedBase: the base of the view models.
using System.Collections.Generic;
using System.ComponentModel;

namespace RSG.Editor
{
    /// <summary>
    /// Base class for objects that raise a change event when one of their properties changes.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
        #region Events
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion Events

        #region Methods
        /// <summary>
        /// Sets the field to the value and raises the change for the named property, when the value differs.
        /// </summary>
        /// <returns>
        /// True if the value changed; otherwise, false.
        /// </returns>
        protected bool SetProperty<T>(ref T field, T value, string name)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            this.NotifyPropertyChanged(name);
            return true;
        }

        /// <summary>
        /// Raises the change event for each of the named properties.
        /// </summary>
        protected void NotifyPropertyChanged(params string[] names)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler == null)
            {
                return;
            }

            foreach (string name in names)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion Methods
    } // RSG.Editor.NotifyPropertyChangedBase {Class}
} // RSG.Editor {Namespace}
