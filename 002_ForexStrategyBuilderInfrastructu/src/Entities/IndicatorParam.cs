/*
 * Holds an indicator's parameters in fixed slots: five list, six numeric and two check parameters.
 * The constructor fills every slot, so no slot is null. Clone builds an independent copy element
 * by element. ToString renders only the enabled slots as "caption - value" lines, translated
 * through the given translation manager when one is passed.
 */
using System.Text;
using ForexStrategyBuilder.Infrastructure.Enums;
using ForexStrategyBuilder.Infrastructure.Interfaces;

namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> The parameters of an indicator: five list, six numeric and two check parameters </summary>
    public class IndicatorParam : IIndicatorParam
    {
        public IndicatorParam()
        {
            IndicatorName = string.Empty;
            // The array sizes are fixed here and the setters are private, so every instance,
            // including a clone, has the same lengths. Clone depends on this when it indexes the
            // new object's arrays with the source's lengths.
            ListParam = new ListParam[5];
            NumParam = new NumericParam[6];
            CheckParam = new CheckParam[2];
            // With every slot filled, the loops below can read Enabled, Caption and the other
            // members without null checks; an indicator turns on only the slots it uses.
            for (int i = 0; i < ListParam.Length; i++)
                ListParam[i] = new ListParam();
            for (int i = 0; i < NumParam.Length; i++)
                NumParam[i] = new NumericParam();
            for (int i = 0; i < CheckParam.Length; i++)
                CheckParam[i] = new CheckParam();
        }

        public string IndicatorName { get; set; }
        public SlotTypes SlotType { get; set; }
        public ExecutionTime ExecutionTime { get; set; }
        public bool IsAllowLTF { get; set; }
        public ListParam[] ListParam { get; private set; }
        public NumericParam[] NumParam { get; private set; }
        public CheckParam[] CheckParam { get; private set; }

        public IIndicatorParam Clone()
        {
            // The object initializer runs the constructor first, so the clone already has fresh
            // arrays of the right size; the loops below replace each placeholder with a copy.
            var clone = new IndicatorParam
            {
                IndicatorName = IndicatorName,
                SlotType = SlotType,
                ExecutionTime = ExecutionTime,
                IsAllowLTF = IsAllowLTF
            };

            for (int i = 0; i < ListParam.Length; i++)
                clone.ListParam[i] = new ListParam
                {
                    Caption = ListParam[i].Caption,
                    ItemList = (string[]) ListParam[i].ItemList.Clone(),
                    Index = ListParam[i].Index,
                    Text = ListParam[i].Text,
                    Enabled = ListParam[i].Enabled,
                    ToolTip = ListParam[i].ToolTip
                };

            for (int i = 0; i < NumParam.Length; i++)
                clone.NumParam[i] = new NumericParam
                {
                    Caption = NumParam[i].Caption,
                    Value = NumParam[i].Value,
                    Min = NumParam[i].Min,
                    Max = NumParam[i].Max,
                    Point = NumParam[i].Point,
                    Enabled = NumParam[i].Enabled,
                    ToolTip = NumParam[i].ToolTip
                };

            for (int i = 0; i < CheckParam.Length; i++)
                clone.CheckParam[i] = new CheckParam
                {
                    Caption = CheckParam[i].Caption,
                    Checked = CheckParam[i].Checked,
                    Enabled = CheckParam[i].Enabled,
                    ToolTip = CheckParam[i].ToolTip
                };

            return clone;
        }

        /// <summary> The enabled parameters, one "caption - value" a line; a null tm leaves them untranslated. </summary>
        public string ToString(ITranslationManager tm)
        {
            var sb = new StringBuilder();
            // Disabled parameters are skipped, so an indicator with nothing enabled yields an
            // empty string.
            foreach (ListParam param in ListParam)
                if (param.Enabled)
                    sb.AppendLine(string.Format("{0} - {1}", Translate(tm, param.Caption), Translate(tm, param.Text)));

            foreach (NumericParam param in NumParam)
                if (param.Enabled)
                    sb.AppendLine(string.Format("{0} - {1}", Translate(tm, param.Caption), param.ValueToString));

            foreach (CheckParam param in CheckParam)
                if (param.Enabled)
                    sb.AppendLine(string.Format("{0} - {1}", Translate(tm, param.Caption),
                        tm == null ? (param.Checked ? "Yes" : "No") : tm.T("Indicator", param.Checked ? "Yes" : "No")));

            // TrimEnd drops the newline that AppendLine leaves after the last line.
            return sb.ToString().TrimEnd();
        }

        public override string ToString()
        {
            return ToString(null);
        }

        private string Translate(ITranslationManager tm, string text)
        {
            // The translation manager receives IndicatorName together with the text, so the lookup
            // can depend on the indicator.
            return tm == null ? text : tm.TranslateIndicatorParam(text, IndicatorName);
        }
    }
}
