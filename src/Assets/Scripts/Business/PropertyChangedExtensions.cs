namespace ZALNOLOR.Business
{
    using System.ComponentModel;

    public static class PropertyChangedExtensions
    {
        public static void RaisePropertyChanged(this INotifyPropertyChanged obj, string propertyName, PropertyChangedEventHandler propertyChanged)
        {
            PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
            if (propertyChanged != null)
            {
                propertyChanged(obj, e);
            }
        }
    }
}
