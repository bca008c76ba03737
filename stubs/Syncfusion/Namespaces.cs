// Stand-in for Syncfusion (not served here): the namespaces the app imports without using anything from them; each holds only a marker, so that the app's using directives resolve.

namespace Syncfusion.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.Data.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfListView.XForms
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.ListView.XForms.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.ListView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.Picker
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.ColorPicker
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.XForms.ComboBox
{
    internal static class NamespaceMarker
    {
    }
}

namespace Syncfusion.SfDataGrid.XForms.Renderers
{
    internal static class NamespaceMarker
    {
    }
}
