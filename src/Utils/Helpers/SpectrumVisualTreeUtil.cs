using Windows.UI.Xaml;
using Windows.UI.Xaml.Media;

namespace Adobe.SpectrumComponents.Utils.Helpers
{
    /// <summary>
    /// Searches of the visual tree.
    /// </summary>
    internal static class SpectrumVisualTreeUtil
    {
        /// <summary>
        /// Returns the first descendant of root, depth first, that is a FrameworkElement with the
        /// given name, or null when there is none or root is null.
        /// </summary>
        public static FrameworkElement FindDescendantByName(DependencyObject root, string name)
        {
            if (root == null)
            {
                return null;
            }

            var childrenCount = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(root, i);
                if (child is FrameworkElement element && element.Name == name)
                {
                    return element;
                }

                var found = FindDescendantByName(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }
}
