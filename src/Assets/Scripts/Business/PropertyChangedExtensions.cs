/*
 * Lets the INotifyPropertyChanged models fire their PropertyChanged event through one shared
 * helper.
 */
namespace ZALNOLOR.Business
{
    using System.ComponentModel;

    public static class PropertyChangedExtensions
    {
        public static void RaisePropertyChanged(this INotifyPropertyChanged sender, string propertyName, PropertyChangedEventHandler propertyChanged)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            // With no subscribers the delegate is null, so this check skips the call instead of
            // throwing.
            if (propertyChanged != null)
            {
                propertyChanged(sender, e);
            }
        }
    }
}
