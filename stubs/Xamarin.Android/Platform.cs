// Stand-in for Xamarin.Forms.Platform.Android (the Android platform can't run here): renderer creation, which picks
// the renderer an [assembly: ExportRenderer] names for the element's type, else the platform's own.
using System;
using System.Linq;
using System.Reflection;
using Android.Content;

namespace Xamarin.Forms.Platform.Android
{
    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }

    public static class Platform
    {
        public static IVisualElementRenderer CreateRendererWithContext(VisualElement element, Context context)
        {
            var elementType = element.GetType();
            var export = AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => !a.IsDynamic)
                .SelectMany(a => a.GetCustomAttributes<ExportRendererAttribute>())
                .Where(e => e.TargetType.IsAssignableFrom(elementType))
                .OrderByDescending(e => Depth(e.TargetType))
                .FirstOrDefault();
            IVisualElementRenderer renderer;
            // Without an export, only a Shell gets a renderer here and any other element throws,
            // whereas Xamarin.Forms falls back to its built-in or default renderer.
            if (export != null)
                renderer = (IVisualElementRenderer)Activator.CreateInstance(export.HandlerType, context);
            else if (element is Shell)
                renderer = new ShellRenderer(context);
            else
                throw new NotSupportedException("the Android stand-in renders only a Shell, not " + elementType.Name);
            renderer.SetElement(element);
            return renderer;
        }

        static int Depth(Type type)
        {
            var depth = 0;
            for (var t = type; t != null; t = t.BaseType)
                depth++;
            return depth;
        }
    }
}
