/*
 * Builds a binding that validates numeric input against optional bounds. When the markup extension
 * is resolved, ProvideValue turns the bounds into rule objects, adds them to the wrapped binding's
 * rule list, and then lets the base produce the value. The bounds must therefore be set before
 * ProvideValue runs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Data;
using OneU3Prog.CustomBinding.Rules;
using System.Windows.Controls;

namespace OneU3Prog.CustomBinding
{
    public class RuleBinding : BindingDecoratorBase
    {
        /// <summary>
        /// The source updates on every change to the property, so the rules run on each keystroke.
        /// Exceptions thrown while writing the source also show up as validation errors.
        /// </summary>
        public RuleBinding()
        {
            ValidatesOnExceptions = true;
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
        }

        private int? _MinValueOverride;
        public int? MinValueOverride
        {
            get
            {
                return _MinValueOverride;
            }
            set
            {
                _MinValueOverride = value;
            }
        }

        private int? _MaxValueOverride;
        public int? MaxValueOverride
        {
            get
            {
                return _MaxValueOverride;
            }
            set
            {
                _MaxValueOverride = value;
            }
        }

        public override object ProvideValue(IServiceProvider provider)
        {
            var list = new List<ValidationRule>();

            // A minimum rule is added only when a minimum is given. A maximum rule is added either
            // way, and uses its own defaults when no override is set.
            if (MinValueOverride != null)
            {
                MinNumericRule minNumericRule = new MinNumericRule();
                minNumericRule.MinValue = (int)MinValueOverride;
                list.Add(minNumericRule);
            }

            if (MaxValueOverride != null)
            {
                var rule = new MaxNumericRule { MaxValue = (int)MaxValueOverride };
                list.Add(rule);
            }
            else
            {
                list.Add(new MaxNumericRule());
            }

            // The rules are added before base.ProvideValue is called so that the binding it
            // returns carries them. When a minimum rule exists, it comes first in the list.
            foreach (var ko in list)
                base.Binding.ValidationRules.Add(ko);
            return base.ProvideValue(provider);
        }
    }
}
