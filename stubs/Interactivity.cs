// Stand-in for System.Windows.Interactivity (the Blend behaviours), which no registry here serves.
// Only what the project calls: Behavior<T> with its AssociatedObject and the attach and detach hooks.
using System.Windows;

[assembly: System.Windows.Markup.XmlnsDefinition("http://schemas.microsoft.com/expression/2010/interactivity", "System.Windows.Interactivity")]

namespace System.Windows.Interactivity
{
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
