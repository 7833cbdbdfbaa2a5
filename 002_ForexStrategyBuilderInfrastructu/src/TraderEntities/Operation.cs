using ForexStrategyBuilder.Infrastructure.TraderEnums;

namespace ForexStrategyBuilder.Infrastructure.TraderEntities
{
    /// <summary> A trade operation done on a bar, at a price </summary>
    public class Operation
    {
        public Operation(OperationType operationType, double operationPrice)
        {
            OperationType = operationType;
            OperationPrice = operationPrice;
        }

        /// <summary> Kind of operation </summary>
        public OperationType OperationType { get; private set; }

        /// <summary> Price of the operation </summary>
        public double OperationPrice { get; private set; }
    }
}
