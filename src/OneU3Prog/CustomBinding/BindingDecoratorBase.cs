using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace OneU3Prog.CustomBinding
{
    /// <summary>
    /// A markup extension that wraps a Binding, so a subclass can adjust it (e.g. add validation
    /// rules) before the binding expression is built.
    /// </summary>
    [MarkupExtensionReturnType(typeof(object))]
    public abstract class BindingDecoratorBase : MarkupExtension
    {
        private Binding binding = new Binding();

        public Binding Binding
        {
            get { return binding; }
            set { binding = value; }
        }

        public bool ValidatesOnExceptions
        {
            get { return binding.ValidatesOnExceptions; }
            set { binding.ValidatesOnExceptions = value; }
        }

        public UpdateSourceTrigger UpdateSourceTrigger
        {
            get { return binding.UpdateSourceTrigger; }
            set { binding.UpdateSourceTrigger = value; }
        }

        public override object ProvideValue(IServiceProvider provider)
        {
            return binding.ProvideValue(provider);
        }
    }
}
