namespace ForexStrategyBuilder.Infrastructure.Entities
{
    /// <summary> Whether a strategy has changes that are not saved </summary>
    public class DocStatus
    {
        /// <summary> True when there are unsaved changes </summary>
        public bool IsDirty { get; set; }

        /// <summary> A copy of this status </summary>
        public DocStatus Clone()
        {
            return new DocStatus { IsDirty = IsDirty };
        }
    }
}
