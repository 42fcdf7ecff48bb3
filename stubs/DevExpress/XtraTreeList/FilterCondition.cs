// Stands in for DevExpress.XtraTreeList.FilterCondition: a node is hidden when its value in the column compares to the value as the condition says.
using System;
using System.Collections;

namespace DevExpress.XtraTreeList
{
    public class FilterCondition
    {
        public FilterCondition(FilterConditionEnum condition, object column, object value)
        {
            Condition = condition;
            Column = column;
            Value = value;
        }

        public FilterConditionEnum Condition { get; }
        public object Column { get; }
        public object Value { get; }

        public bool Fits(Nodes.TreeListNode node)
        {
            object v = node.GetValue(Column);
            if (v == null || v is DBNull || Value == null) return false;
            int c = v is IConvertible && Value is IConvertible && !(v is string) ? Convert.ToDecimal(v).CompareTo(Convert.ToDecimal(Value)) : Comparer.Default.Compare(v, Value);
            switch (Condition)
            {
                case FilterConditionEnum.Equal: return c == 0;
                case FilterConditionEnum.NotEqual: return c != 0;
                case FilterConditionEnum.Greater: return c > 0;
                case FilterConditionEnum.GreaterOrEqual: return c >= 0;
                case FilterConditionEnum.Less: return c < 0;
                default: return c <= 0;
            }
        }
    }
}
