/*
 * Generates an inclusive arithmetic sequence of numbers that ends either at EndValue or after
 * Count steps. All arithmetic is done in double, and each item is converted to SequencyNumberType,
 * which defaults to double.
 */
namespace MVVMHelpers.XamlMarkupExtensions
{
    using System;
    using System.Collections;
    using System.Windows.Markup;

    public class SequencyProvider : MarkupExtension
    {
        public SequencyProvider()
        {
            
        }

        public SequencyProvider(object initialValue, object endValue, object step, Type sequencyNumberType)
        {
            InitialValue = initialValue;
            EndValue = endValue;
            Step = step;
            SequencyNumberType = sequencyNumberType;
        }

        public SequencyProvider(object initialValue, int count, object step, Type sequencyNumberType)
        {
            InitialValue = initialValue;
            Count = count;
            Step = step;
            SequencyNumberType = sequencyNumberType;
        }

        [ConstructorArgument("initialValue")]
        public object InitialValue { get; set; }

        [ConstructorArgument("endValue")]
        public object EndValue { get; set; }

        [ConstructorArgument("step")]
        public object Step { get; set; }

        [ConstructorArgument("count")]
        public int Count { get; set; }

        [ConstructorArgument("sequencyNumberType")]
        public Type SequencyNumberType { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            try
            {
                var res = new ArrayList();

                var cur = Convert.ToDouble(InitialValue);
                var dStep = Step != null ? Convert.ToDouble(Step) : 1.0;
                var type = SequencyNumberType != null ? SequencyNumberType : typeof(double);
                // EndValue wins when it is set. Otherwise the end is start plus Step times Count,
                // so InitialValue 0, Count 3 and the default step 1 give 0, 1, 2, 3, which is one
                // more item than Count.
                var end = EndValue != null ? Convert.ToDouble(EndValue) : cur + dStep*Count;
                while (cur <= end)
                {
                    // Converting to an integer type rounds half to even, so a double 2.5 becomes
                    // 2.
                    res.Add(Convert.ChangeType(cur, type));
                    cur += dStep;
                }

                return res;
            }
            catch (Exception)
            {
                // Any conversion error, such as a non-numeric string, makes the whole sequence
                // null.
                return null;
            }
        }
    }
}
