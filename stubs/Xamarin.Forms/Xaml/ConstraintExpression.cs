// Stand-in for Xamarin.Forms (not served here): {ConstraintExpression ...}, the XAML form of a RelativeLayout Constraint.
using System;
using System.Reflection;
using Xamarin.Forms.Xaml;

namespace Xamarin.Forms
{
    public enum ConstraintType
    {
        RelativeToParent,
        RelativeToView,
        Constant
    }

    public class ConstraintExpression : IMarkupExtension<Constraint>
    {
        public ConstraintType Type { get; set; }
        public string Property { get; set; }
        public double Factor { get; set; } = 1.0;
        public double Constant { get; set; }
        public string ElementName { get; set; }

        public Constraint ProvideValue(IServiceProvider serviceProvider)
        {
            double factor = Factor, constant = Constant;
            var property = Property;
            switch (Type)
            {
                case ConstraintType.Constant:
                    return Constraint.Constant(constant);
                case ConstraintType.RelativeToParent:
                    // An empty Property throws here, where Xamarin.Forms returns a null Constraint
                    // instead.
                    CheckProperty();
                    return Constraint.RelativeToParent(parent => Read(parent, property) * factor + constant);
                default:
                    CheckProperty();
                    var services = serviceProvider?.GetService(typeof(XamlServices)) as XamlServices;
                    if (services == null || string.IsNullOrEmpty(ElementName))
                    {
                        throw new XamlParseException("ConstraintExpression RelativeToView needs an ElementName");
                    }
                    var view = services.FindName(ElementName) as View;
                    if (view == null)
                    {
                        throw services.Error("ConstraintExpression: " + ElementName + " is not a View");
                    }
                    return Constraint.RelativeToView(view, (parent, other) => Read(other, property) * factor + constant);
            }
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);

        void CheckProperty()
        {
            if (string.IsNullOrEmpty(Property))
            {
                throw new XamlParseException("ConstraintExpression needs a Property");
            }
        }

        static double Read(object source, string property)
        {
            var p = source.GetType().GetProperty(property, BindingFlags.Public | BindingFlags.Instance);
            if (p == null)
            {
                throw new InvalidOperationException("ConstraintExpression: " + source.GetType().Name + " has no property " + property);
            }
            return Convert.ToDouble(p.GetValue(source));
        }
    }
}
