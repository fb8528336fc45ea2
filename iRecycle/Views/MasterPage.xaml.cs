/*
 * Master-detail page with compiled XAML whose master pane cannot be swiped open.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace iRecycle.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        public MasterPage()
        {
            InitializeComponent();
			// Assigned after InitializeComponent, so it overrides any value the XAML sets.
			IsGestureEnabled = false;
        }
    }
}
