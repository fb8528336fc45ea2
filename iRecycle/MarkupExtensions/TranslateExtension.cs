using System;
using iRecycle.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.MarkupExtensions
{
    /// <summary>
    /// XAML's {i18n:Translate Key}: the text of that key in AppResources' culture.
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            return AppResources.ResourceManager.GetString(Text, AppResources.Culture);
        }
    }
}
