using System;
using Windows.UI.Xaml;

namespace Adobe.SpectrumComponents.Utils
{
    /// <summary>
    /// Looks up the named Spectrum resources: the app's own first, so an app can replace them, then
    /// the library's Themes/Generic.xaml.
    /// </summary>
    internal static class SpectrumResources
    {
        /// <summary>
        /// The library's own dictionary, loaded on the first lookup that the app's resources miss.
        /// </summary>
        private static ResourceDictionary libraryResources;

        /// <summary>
        /// Returns the resource with the given key, or null when neither dictionary holds it.
        /// </summary>
        public static object GetValue(string key)
        {
            if (Application.Current.Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            if (libraryResources == null)
            {
                libraryResources = new ResourceDictionary { Source = new Uri("ms-appx:///Adobe.SpectrumComponents/Themes/Generic.xaml") };
            }
            return libraryResources.TryGetValue(key, out value) ? value : null;
        }
    }
}
