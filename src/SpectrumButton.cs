/*
 * A Button whose look is chosen by its Variant: each change of Variant swaps the whole Style for the
 * one of that variant from the shared Spectrum resources, as the search box does for IsQuiet.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace Adobe.SpectrumComponents.Controls
{
    /// <summary>
    /// The looks of a <see cref="SpectrumButton"/>.
    /// </summary>
    internal enum ButtonVariant
    {
        CallToAction,
        Primary,
        Warning
    }

    /// <summary>
    /// Represents a button with Spectrum styles.
    /// </summary>
    internal sealed class SpectrumButton : Button
    {
        /// <summary>
        /// Identifies the <see cref="Variant"/> dependency property.
        /// </summary>
        internal static readonly DependencyProperty VariantProperty
           = DependencyProperty.Register(nameof(Variant), typeof(ButtonVariant), typeof(SpectrumButton),
               new PropertyMetadata(ButtonVariant.Primary, (d, e) =>
               { ((SpectrumButton)d).OnVariantChanged(); }));

        /// <summary>
        /// Gets or sets the look of the button; the default is Primary.
        /// </summary>
        public ButtonVariant Variant
        {
            get { return (ButtonVariant)GetValue(VariantProperty); }
            set { SetValue(VariantProperty, value); }
        }

        /// <summary>
        /// Creates a new instance of the <see cref="SpectrumButton"/> class.
        /// </summary>
        public SpectrumButton()
        {
            this.DefaultStyleKey = typeof(SpectrumButton);
        }

        void OnVariantChanged()
        {
            switch (Variant)
            {
                case ButtonVariant.CallToAction:
                    this.Style = Utils.SpectrumResources.GetValue("SpectrumButtonCallToActionStyle") as Style;
                    break;
                case ButtonVariant.Primary:
                    this.Style = Utils.SpectrumResources.GetValue("SpectrumButtonPrimaryStyle") as Style;
                    break;
                case ButtonVariant.Warning:
                    this.Style = Utils.SpectrumResources.GetValue("SpectrumButtonWarningStyle") as Style;
                    break;
            }
        }
    }
}
