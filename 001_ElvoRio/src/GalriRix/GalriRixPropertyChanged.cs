/*
 * Base class that gives stores and models change notification: SetProperty assigns a backing field
 * and raises PropertyChanged only when the value really changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace GalriRix
{
    [Obfuscation(Exclude = true, Feature = "renaming")]
    public abstract class GalriRixPropertyChanged : INotifyPropertyChanged
    {
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "", Action onChanged = null)
        {
            // Values equal by the type's default comparer leave the field untouched, skip
            // onChanged and return false.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
            {
                return false;
            }

            backingStore = value;
            // onChanged runs after the assignment but before subscribers are notified.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
