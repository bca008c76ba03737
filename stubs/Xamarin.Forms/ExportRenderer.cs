// Stand-in for Xamarin.Forms (not served here): ExportRendererAttribute, the assembly attribute that names the platform renderer for an element type.
using System;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed partial class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type target, Type handler)
        {
            TargetType = target;
            HandlerType = handler;
        }

        public Type TargetType { get; }
        public Type HandlerType { get; }
    }
}
