/*
 * Pairs a description with any value; ToString shows only the description, while equality and
 * hashing compare both.
 */
using System;

namespace ObteDex.Utility
{
    public class DisplayItem
    {
        public string Description { get; set; }
        public object Value { get; set; }
        public DisplayItem(string pDescription, object pValue) 
        {
            Description = pDescription;
            Value = pValue;
        }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Types must match exactly, so a subclass never equals a DisplayItem; two null Values
            // count as equal.
            return ((obj.GetType() == typeof(DisplayItem))
                    && (Description == ((DisplayItem)obj).Description)
                    && (object.Equals(Value, ((DisplayItem)obj).Value)));
        }

        public override int GetHashCode()
        {
            return (Description == null ? 0 : Description.GetHashCode()) ^ (Value == null ? 0 : Value.GetHashCode());
        }

        public override string ToString()
        {
            return Description;
        }

        public TResult GetResult<TSource, TResult> (Func<TSource, TResult> pFunc)
        {
            // Casts Value to TSource, so a mismatched type throws InvalidCastException.
            return pFunc(((TSource)this.Value));
        }
    }
}
